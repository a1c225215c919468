// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the connection, engine and exception,
// kept in a SQLite file through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeException : DbException
	{
		int native;
		public SqlCeException(int nativeError, string message) : base(message)
		{ native = nativeError; }
		public int NativeError
		{ get { return native; } }

		/// <summary>SQLite error with the SQL CE number the program looks for.</summary>
		internal static SqlCeException From(SqliteException e)
		{
			string m = e.Message;
			int n = 25500;
			if (e.ErrorCode == SQLiteErrorCode.Constraint)
				n = m.Contains("UNIQUE") || m.Contains("PRIMARY KEY") ? 25016 : m.Contains("FOREIGN KEY") ? 25025 : m.Contains("NOT NULL") ? 25005 : 25500;
			else if (e.ErrorCode == SQLiteErrorCode.Busy || e.ErrorCode == SQLiteErrorCode.Locked)
				n = 25035;
			else if (e.ErrorCode == SQLiteErrorCode.Corrupt || e.ErrorCode == SQLiteErrorCode.NotADatabase)
				n = 25017;
			else if (m.Contains("syntax error") || m.Contains("unrecognized token") || m.Contains("incomplete input"))
				n = 25501;
			return new SqlCeException(n, m);
		}
	}

	/// <summary>Text order of SQL CE: Polish, ignoring case.</summary>
	[SqliteFunction(Name = "PLCI", FuncType = FunctionType.Collation)]
	internal class PlCollation : SqliteFunction
	{
		static CompareInfo ci = CultureInfo.GetCultureInfo("pl-PL").CompareInfo;
		public override int Compare(string a, string b)
		{
			int c = ci.Compare(a, b, CompareOptions.IgnoreCase);
			return c != 0 ? c : string.CompareOrdinal(a.ToUpperInvariant(), b.ToUpperInvariant());
		}
	}

	/// <summary>LIKE ignoring case also for Polish letters.</summary>
	[SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal class LikeFunction : SqliteFunction
	{
		public override object Invoke(object[] a)
		{
			if (a[0] == null || a[1] == null || a[0] is DBNull || a[1] is DBNull)
				return null;
			string p = "^" + Regex.Escape(Convert.ToString(a[0], CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
			return Regex.IsMatch(Convert.ToString(a[1], CultureInfo.InvariantCulture), p, RegexOptions.IgnoreCase | RegexOptions.Singleline) ? 1 : 0;
		}
	}

	public class SqlCeConnection : DbConnection
	{
		string cs = "";
		internal SqliteConnection db;
		Dictionary<string, Type> cols;
		List<WeakReference> readers = new List<WeakReference>();

		static SqlCeConnection()
		{
			SqliteFunction.RegisterFunction(typeof(PlCollation));
			SqliteFunction.RegisterFunction(typeof(LikeFunction));
		}
		public SqlCeConnection() { }
		public SqlCeConnection(string connectionString)
		{ cs = connectionString; }

		public override string ConnectionString { get { return cs; } set { cs = value; } }
		public override string Database { get { return ""; } }
		public override string DataSource { get { return Dialect.PathOf(cs); } }
		public override string ServerVersion { get { return "3.5 (SQLite " + SqliteConnection.SQLiteVersion + ")"; } }
		public override ConnectionState State { get { return db != null ? ConnectionState.Open : ConnectionState.Closed; } }

		public override void Open()
		{
			if (db != null)
				throw new InvalidOperationException("The connection is already open.");
			string path = Dialect.PathOf(cs);
			if (!File.Exists(path))
				throw new SqlCeException(25046, "The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]");
			// Only the file path from the connection string reaches SQLite. Other SQL CE settings
			// in it, such as a password, have no effect here.
			SqliteConnection c = new SqliteConnection("Data Source=" + path);
			try
			{
				c.Open();
				Raw(c, "PRAGMA foreign_keys=ON");
				Raw(c, "SELECT COUNT(*) FROM sqlite_master");
			}
			catch (SqliteException e)
			{
				c.Dispose();
				throw SqlCeException.From(e);
			}
			db = c;
			cols = null;
		}

		public override void Close()
		{
			if (db == null)
				return;
			foreach (WeakReference w in readers.ToArray())
			{
				SqlCeDataReader r = w.Target as SqlCeDataReader;
				if (r != null) r.Close();
			}
			readers.Clear();
			db.Close();
			db.Dispose();
			db = null;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing) Close();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Transactions are not available here and this always throws NotSupportedException, while
		/// SQL CE's connection begins a transaction.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{ throw new NotSupportedException(); }
		public override void ChangeDatabase(string databaseName)
		{ throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand()
		{ return new SqlCeCommand(null, this); }

		static int Raw(SqliteConnection c, string sql, SqlCeParameterCollection ps = null)
		{
			using (SqliteCommand k = Bind(new SqliteCommand(sql, c), ps))
				return k.ExecuteNonQuery();
		}

		static SqliteCommand Bind(SqliteCommand k, SqlCeParameterCollection ps)
		{
			if (ps != null)
				foreach (SqlCeParameter p in ps)
					k.Parameters.Add(new SqliteParameter(p.ParameterName, p.SqliteValue));
			return k;
		}

		internal void Forget(SqlCeDataReader r)
		{ readers.RemoveAll(delegate (WeakReference w) { return !w.IsAlive || w.Target == r; }); }

		/// <summary>Name of every column of every table, with the CLR type SQL CE gives it.</summary>
		internal Dictionary<string, Type> Columns()
		{
			if (cols != null)
				return cols;
			Dictionary<string, Type> d = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
			foreach (string t in Strings("SELECT name FROM sqlite_master WHERE type='table'", 0))
			{
				List<string> names = Strings("PRAGMA table_info(\"" + t + "\")", 1), types = Strings("PRAGMA table_info(\"" + t + "\")", 2);
				for (int i = 0; i < names.Count; i++)
				{
					int s;
					Type k = Dialect.TypeOf(types[i], out s), old;
					if (k != null && (!d.TryGetValue(names[i], out old) || k == typeof(decimal)))
						d[names[i]] = k;
				}
			}
			return cols = d;
		}

		List<string> Strings(string sql, int col)
		{
			List<string> l = new List<string>();
			using (SqliteCommand k = new SqliteCommand(sql, db))
			using (SqliteDataReader r = k.ExecuteReader())
				while (r.Read())
					l.Add(Convert.ToString(r.GetValue(col)));
			return l;
		}

		void CheckOpen()
		{
			if (db == null)
				throw new InvalidOperationException("The connection is not open.");
		}

		internal SqlCeDataReader Query(string sql, SqlCeParameterCollection ps = null)
		{
			CheckOpen();
			List<string> select;
			SqliteCommand k = Bind(new SqliteCommand(Dialect.Rewrite(sql, Columns(), out select), db), ps);
			try
			{
				SqlCeDataReader r = new SqlCeDataReader(this, k, k.ExecuteReader(), select);
				readers.Add(new WeakReference(r));
				return r;
			}
			catch (SqliteException e)
			{
				k.Dispose();
				throw SqlCeException.From(e);
			}
		}

		internal int Execute(string sql, SqlCeParameterCollection ps = null)
		{
			CheckOpen();
			try
			{
				Match m = Regex.Match(sql, @"^\s*ALTER\s+TABLE\s+\[?(\w+)\]?\s+ADD\s+(CONSTRAINT\s+\w+\s+.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (m.Success)
				{
					AddConstraint(m.Groups[1].Value, m.Groups[2].Value);
					return 0;
				}
				List<string> select;
				int n = Raw(db, Dialect.Rewrite(sql, Columns(), out select), ps);
				m = Regex.Match(sql, @"^\s*(CREATE|ALTER|DROP)\s+TABLE\s+\[?(\w+)", RegexOptions.IgnoreCase);
				if (m.Success)
				{
					cols = null;
					if (m.Groups[1].Value.ToUpperInvariant() != "DROP")
						RoundTriggers(m.Groups[2].Value);
				}
				return n;
			}
			catch (SqliteException e)
			{ throw SqlCeException.From(e); }
		}

		/// <summary>
		/// SQLite cannot add a key to a table: the table is made again with the constraint and the
		/// rows are copied (foreign keys off meanwhile, so nothing cascades).
		/// </summary>
		void AddConstraint(string table, string constraint)
		{
			List<string> create = Strings("SELECT sql FROM sqlite_master WHERE type='table' AND name='" + table + "' COLLATE NOCASE", 0);
			if (create.Count == 0)
				throw new SqlCeException(25500, "no such table: " + table);
			List<string> indexes = Strings("SELECT sql FROM sqlite_master WHERE type='index' AND sql IS NOT NULL AND tbl_name='" + table + "' COLLATE NOCASE", 0);
			string sql = create[0], tmp = table + "__new";
			sql = Regex.Replace(sql, @"^\s*CREATE\s+TABLE\s+(""[^""]*""|\[[^\]]*\]|\w+)", "CREATE TABLE \"" + tmp + "\"", RegexOptions.IgnoreCase);
			sql = sql.Substring(0, sql.LastIndexOf(')')) + ", " + constraint + ")";
			Raw(db, "PRAGMA foreign_keys=OFF");
			Raw(db, "BEGIN");
			try
			{
				Raw(db, sql);
				Raw(db, "INSERT INTO \"" + tmp + "\" SELECT * FROM \"" + table + "\"");
				Raw(db, "DROP TABLE \"" + table + "\"");
				Raw(db, "ALTER TABLE \"" + tmp + "\" RENAME TO \"" + table + "\"");
				foreach (string i in indexes)
					Raw(db, i);
				Raw(db, "COMMIT");
			}
			catch
			{
				Raw(db, "ROLLBACK");
				throw;
			}
			finally
			{ Raw(db, "PRAGMA foreign_keys=ON"); }
			cols = null;
			RoundTriggers(table);
		}

		/// <summary>
		/// NUMERIC(p,s) keeps s decimals in SQL CE: triggers round what is stored, so sums of
		/// REAL values leave no residue (Saldo&lt;&gt;0 stays exact).
		/// </summary>
		void RoundTriggers(string table)
		{
			List<string> names = Strings("PRAGMA table_info(\"" + table + "\")", 1), types = Strings("PRAGMA table_info(\"" + table + "\")", 2);
			List<string> set = new List<string>(), when = new List<string>(), of = new List<string>();
			for (int i = 0; i < names.Count; i++)
			{
				int s;
				if (Dialect.TypeOf(types[i], out s) != typeof(decimal))
					continue;
				string c = "\"" + names[i] + "\"", r = "round(" + c + "," + s + ")";
				set.Add(c + "=" + r);
				when.Add("NEW." + c + " IS NOT " + r.Replace("(" + c, "(NEW." + c));
				of.Add(c);
			}
			string t = "\"" + table + "\"", body = " WHEN " + string.Join(" OR ", when.ToArray()) + " BEGIN UPDATE " + t + " SET " + string.Join(",", set.ToArray()) + " WHERE rowid=NEW.rowid; END";
			Raw(db, "DROP TRIGGER IF EXISTS \"" + table + "_rnd_i\"");
			Raw(db, "DROP TRIGGER IF EXISTS \"" + table + "_rnd_u\"");
			if (set.Count == 0)
				return;
			Raw(db, "CREATE TRIGGER \"" + table + "_rnd_i\" AFTER INSERT ON " + t + body);
			Raw(db, "CREATE TRIGGER \"" + table + "_rnd_u\" AFTER UPDATE OF " + string.Join(",", of.ToArray()) + " ON " + t + body);
		}
	}

	public class SqlCeEngine : IDisposable
	{
		string cs;
		public SqlCeEngine() { }
		public SqlCeEngine(string connectionString)
		{ cs = connectionString; }

		public void CreateDatabase()
		{
			string path = Dialect.PathOf(cs);
			if (File.Exists(path))
				throw new SqlCeException(28558, "The database file already exists. [ Data Source = " + path + " ]");
			// an empty file is an empty SQLite database
			File.WriteAllBytes(path, new byte[0]);
		}

		/// <summary>Writes a compacted copy to the destination, or compacts in place.</summary>
		public void Compact(string destConnectionString)
		{
			string dest = Dialect.PathOf(destConnectionString);
			if (dest.Length > 0 && File.Exists(dest))
				throw new SqlCeException(28558, "The database file already exists. [ Data Source = " + dest + " ]");
			using (SqlCeConnection c = new SqlCeConnection(cs))
			{
				c.Open();
				try
				{ Raw(c, dest.Length > 0 ? "VACUUM INTO '" + dest.Replace("'", "''") + "'" : "VACUUM"); }
				catch (SqliteException e)
				{ throw SqlCeException.From(e); }
			}
		}

		/// <summary>The file is already current: the upgrade is a copy.</summary>
		public void Upgrade(string destConnectionString)
		{
			string path = Dialect.PathOf(cs);
			if (!File.Exists(path))
				throw new SqlCeException(25046, "The database file cannot be found. [ Data Source = " + path + " ]");
			File.Copy(path, Dialect.PathOf(destConnectionString));
		}

		static void Raw(SqlCeConnection c, string sql)
		{
			using (SqliteCommand k = new SqliteCommand(sql, c.db))
				k.ExecuteNonQuery();
		}

		public void Dispose() { }
	}
}
