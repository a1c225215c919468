// Stand-in for SQL Server Compact (System.Data.SqlServerCe): turns the T-SQL the program sends
// into SQLite SQL and types result columns the way SQL CE types them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
	internal static class Dialect
	{
		const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
		const string Opnd = @"(\x01\d+\x01|[\w.\[\]]+)";

		static Dialect()
		{ Regex.CacheSize = 64; }

		/// <summary>File of "Data Source=..."; native SQLite needs '/' on Unix.</summary>
		public static string PathOf(string cs)
		{
			Match m = Regex.Match(cs ?? "", @"data\s*source\s*=\s*([^;]*)", I);
			string p = m.Success ? m.Groups[1].Value.Trim().Trim('"') : "";
			return Path.DirectorySeparatorChar == '/' ? p.Replace('\\', '/') : p;
		}

		/// <summary>
		/// Rewrites one statement. String literals are set aside first, so nothing inside them
		/// changes. select gets the expressions of the first SELECT list (null if no SELECT).
		/// </summary>
		public static string Rewrite(string sql, Dictionary<string, Type> cols, out List<string> select)
		{
			List<string> lits = new List<string>();
			string s = Regex.Replace(sql, "'(?:[^']|'')*'", delegate (Match m) { lits.Add(m.Value); return "\x01" + (lits.Count - 1) + "\x01"; });
			// "DocTyp =0AND" - a number glued to a keyword
			s = Regex.Replace(s, @"(?<![\w.\x01])(\d+(?:\.\d+)?)(?=[A-Za-z_])", "$1 ");
			// dates are stored as 'yyyy-MM-dd HH:mm:ss' text, so style 120 is a prefix of it
			s = Regex.Replace(s, @"\bCONVERT\s*\(\s*N?VARCHAR\s*\(\s*(\d+)\s*\)\s*,\s*(.+?)\s*,\s*\d+\s*\)", "substr($2,1,$1)", I);
			s = Regex.Replace(s, @"\bCONVERT\s*\(\s*DATETIME\s*,\s*(\x01\d+\x01)\s*,\s*\d+\s*\)", "$1", I);
			s = Regex.Replace(s, @"\bDATEPART\s*\(\s*(YEAR|MONTH|DAY)\s*,\s*([^()]+?)\s*\)", delegate (Match m)
			{
				string p = m.Groups[1].Value.ToUpperInvariant();
				return "CAST(strftime('" + (p == "YEAR" ? "%Y" : p == "MONTH" ? "%m" : "%d") + "'," + m.Groups[2].Value + ") AS INTEGER)";
			}, I);
			s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", I);
			s = Regex.Replace(s, @"\bDATALENGTH\s*\(", "length(", I);
			s = Regex.Replace(s, @"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b", "(SELECT name COLLATE NOCASE AS TABLE_NAME FROM sqlite_master WHERE type='table')", I);
			s = Regex.Replace(s, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", I);
			Match u = Regex.Match(s, @"^\s*UPDATE\s+\S+\s+SET\b", I);
			if (u.Success)
			{
				// UPDATE Art SET Art.Zakup=... : SQLite takes no table name in SET
				Match w = Regex.Match(s.Substring(u.Length), @"\bWHERE\b", I);
				int end = w.Success ? u.Length + w.Index : s.Length;
				s = s.Substring(0, u.Length) + Regex.Replace(s.Substring(u.Length, end - u.Length), @"(?<=(^|,)\s*)\w+\.(?=\w+\s*=)", "") + s.Substring(end);
			}
			// index names are per table in SQL CE, per database in SQLite
			s = Regex.Replace(s, @"^\s*CREATE\s+(UNIQUE\s+)?INDEX\s+(\w+)\s+ON\s+(\w+)", "CREATE $1INDEX $3_$2 ON $3", I);
			if (Regex.IsMatch(s, @"^\s*(CREATE|ALTER)\s+TABLE\b", I))
			{
				// text compares ignoring case; NUMERIC is stored as REAL so that 23/100 is 0.23
				s = Regex.Replace(s, @"\b(N?VARCHAR|N?CHAR)\s*\(\s*\d+\s*\)|\bNTEXT\b", "$0 COLLATE PLCI", I);
				s = Regex.Replace(s, @"\b(NUMERIC|DECIMAL)\b", "NUMERIC_REAL", I);
			}
			// text '+' is '||' in SQLite: an operand is a string literal or a text column
			s = Regex.Replace(s, Opnd + @"(\s*)\+(?=\s*" + Opnd + ")", delegate (Match m)
			{
				return IsText(m.Groups[1].Value, cols) || IsText(m.Groups[3].Value, cols) ? m.Groups[1].Value + m.Groups[2].Value + "||" : m.Value;
			});
			select = SelectList(s);
			return Regex.Replace(s, @"\x01(\d+)\x01", delegate (Match m) { return lits[int.Parse(m.Groups[1].Value)]; });
		}

		static bool IsText(string t, Dictionary<string, Type> cols)
		{
			Type k;
			return t[0] == '\x01' || cols.TryGetValue(t.Substring(t.LastIndexOf('.') + 1).Trim('[', ']'), out k) && k == typeof(string);
		}

		static bool IsW(char c)
		{ return char.IsLetterOrDigit(c) || c == '_'; }

		static List<string> SelectList(string s)
		{
			Match m = Regex.Match(s, @"^\s*SELECT\s+((DISTINCT|ALL)\s+)?", I);
			if (!m.Success)
				return null;
			List<string> l = new List<string>();
			int depth = 0, start = m.Length, i = start;
			for (; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (depth == 0 && c == ',') { l.Add(s.Substring(start, i - start)); start = i + 1; }
				else if (depth == 0 && string.Compare(s, i, "FROM", 0, 4, StringComparison.OrdinalIgnoreCase) == 0
					&& !IsW(s[i - 1]) && (i + 4 == s.Length || !IsW(s[i + 4])))
					break;
			}
			l.Add(s.Substring(start, i - start));
			return l;
		}

		/// <summary>CLR type of a declared column type; scale of NUMERIC(p,s), else -1.</summary>
		public static Type TypeOf(string decl, out int scale)
		{
			string d = (decl ?? "").ToUpperInvariant();
			scale = -1;
			if (d.Contains("CHAR") || d.Contains("TEXT")) return typeof(string);
			if (d.StartsWith("NUMERIC") || d.StartsWith("DECIMAL"))
			{
				Match m = Regex.Match(d, @",\s*(\d+)");
				scale = m.Success ? int.Parse(m.Groups[1].Value) : 0;
				return typeof(decimal);
			}
			if (d.StartsWith("DATETIME")) return typeof(DateTime);
			if (d.StartsWith("TINYINT")) return typeof(byte);
			if (d.StartsWith("SMALLINT")) return typeof(short);
			if (d.StartsWith("BIGINT")) return typeof(long);
			if (d.Contains("INT")) return typeof(int);
			return null;
		}

		/// <summary>
		/// Type of a computed column as SQL CE gives it: COUNT, DATALENGTH are int; a NUMERIC column or a
		/// decimal literal in a result makes decimal (CASE conditions do not count); text and
		/// literals make string; else the type of the columns used (null: by value).
		/// </summary>
		public static Type Classify(string e, Dictionary<string, Type> cols)
		{
			e = Regex.Replace(e, @"\s+AS\s+(\[[^\]]*\]|\w+)\s*$", "", I);
			if (Regex.IsMatch(e, @"^\s*\(?\s*(COUNT|length)\s*\(", I)) return typeof(int);
			e = Regex.Replace(e, @"\bCASE\b.*?\bWHEN\b", "WHEN", I | RegexOptions.Singleline);
			e = Regex.Replace(e, @"\bWHEN\b.*?\bTHEN\b", " ", I | RegexOptions.Singleline);
			if (Regex.IsMatch(e, @"(?<![\w.])\d+\.\d+")) return typeof(decimal);
			Type t = null, k;
			foreach (Match m in Regex.Matches(e, @"(?<![\w.])(?:\w+\.)?\[?(\w+)\b\]?(?!\s*\()"))
				if (cols.TryGetValue(m.Groups[1].Value, out k))
				{
					if (k == typeof(decimal)) return k;
					if (t == null || k == typeof(string)) t = k;
				}
			if (e.Contains("\x01") || e.Contains("||") || Regex.IsMatch(e, @"\bsubstr\s*\(", I)) return typeof(string);
			return t;
		}
	}
}
