// Stand-in for SQL Server Compact (System.Data.SqlServerCe): data reader over a SQLite statement,
// giving values the CLR types SQL CE gives (decimal, DateTime, int, short, byte, string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeDataReader : DbDataReader
	{
		SqlCeConnection cnn;
		SqliteCommand cmd;
		SqliteDataReader r;
		Type[] types;
		int[] scales;

		internal SqlCeDataReader(SqlCeConnection connection, SqliteCommand command, SqliteDataReader reader, List<string> select)
		{
			cnn = connection;
			cmd = command;
			r = reader;
			int n = r.FieldCount;
			types = new Type[n];
			scales = new int[n];
			for (int i = 0; i < n; i++)
			{
				string decl = r.GetDataTypeName(i);
				if (!string.IsNullOrEmpty(decl))
					types[i] = Dialect.TypeOf(decl, out scales[i]);
				else
				{
					// a computed column: typed from its expression (a leading '*' takes the first columns)
					scales[i] = -1;
					int e = select == null ? -1 : i - (n - select.Count);
					if (e >= 0 && select[e].Trim() != "*")
						types[i] = Dialect.Classify(select[e], cnn.Columns());
				}
			}
		}

		public override bool Read()
		{
			try
			{ return r.Read(); }
			catch (SqliteException e)
			{ throw SqlCeException.From(e); }
		}

		public override void Close()
		{
			if (r.IsClosed)
				return;
			r.Close();
			cmd.Dispose();
			cnn.Forget(this);
		}

		public override object GetValue(int i)
		{
			object v = r.GetValue(i);
			if (v == null || v is DBNull)
				return DBNull.Value;
			Type t = types[i];
			try
			{
				if (t == typeof(decimal) || t == null && (v is double || v is float))
				{
					// Numbers come back through double, so a value with more than about 15
					// significant digits is not exact, unlike SQL CE's numeric type, which keeps
					// up to 38 digits.
					decimal d = v is double ? (decimal)(double)v : Convert.ToDecimal(v, CultureInfo.InvariantCulture);
					int s = scales[i];
					// a column keeps its scale (12.50); a computed value shows at least 2 decimals
					if (s < 0)
						return d + 0.00m;
					return Math.Round(d, s, MidpointRounding.AwayFromZero) + new decimal(0, 0, 0, false, (byte)s);
				}
				if (t == null)
					return v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue ? (object)(int)(long)v : v;
				if (t == typeof(DateTime) && v is string)
					return DateTime.Parse((string)v, CultureInfo.InvariantCulture);
				return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{ return v; }
			catch (InvalidCastException)
			{ return v; }
			catch (OverflowException)
			{ return v; }
		}

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int FieldCount { get { return r.FieldCount; } }
		public override bool IsClosed { get { return r.IsClosed; } }
		public override bool HasRows { get { return r.HasRows; } }
		public override int RecordsAffected { get { return r.RecordsAffected; } }
		public override int Depth { get { return 0; } }
		public override string GetName(int ordinal) { return r.GetName(ordinal); }
		public override string GetDataTypeName(int ordinal) { return r.GetDataTypeName(ordinal); }
		/// <summary>
		/// Columns whose type could not be worked out report object, whereas SQL CE gives every
		/// result column a definite type.
		/// </summary>
		public override Type GetFieldType(int ordinal) { return types[ordinal] ?? typeof(object); }
		public override bool NextResult() { return false; }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		/// <summary>
		/// This throws NotSupportedException, where SQL CE's reader returns a schema table
		/// describing the columns.
		/// </summary>
		public override DataTable GetSchemaTable() { throw new NotSupportedException(); }

		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < r.FieldCount; i++)
				if (string.Equals(r.GetName(i), name, StringComparison.OrdinalIgnoreCase))
					return i;
			throw new IndexOutOfRangeException(name);
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++)
				values[i] = GetValue(i);
			return n;
		}

		public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }
		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override Guid GetGuid(int ordinal) { return r.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{ return r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{ return r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
	}
}
