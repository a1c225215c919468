// Stand-in for SQL Server Compact (System.Data.SqlServerCe): command parameters, handed on to
// SQLite as they are, dates in the text form the database keeps them in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
	public class SqlCeParameter : DbParameter
	{
		public SqlCeParameter() { }
		public SqlCeParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		/// <summary>
		/// DbType is only stored. It is not inferred from Value, and nothing sent to SQLite reads
		/// it, whereas SQL CE derives it from the value.
		/// </summary>
		public override DbType DbType { get; set; }
		public override ParameterDirection Direction { get { return ParameterDirection.Input; } set { } }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override object Value { get; set; }
		public override void ResetDbType() { }

		/// <summary>The value as SQLite compares it with what the database holds.</summary>
		internal object SqliteValue
		{
			get
			{
				if (Value is DateTime)
					return ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss");
				if (Value is decimal)
					return (double)(decimal)Value;
				return Value ?? DBNull.Value;
			}
		}
	}

	public class SqlCeParameterCollection : DbParameterCollection
	{
		readonly List<SqlCeParameter> list = new List<SqlCeParameter>();

		public SqlCeParameter AddWithValue(string parameterName, object value)
		{
			SqlCeParameter p = new SqlCeParameter(parameterName, value);
			list.Add(p);
			return p;
		}

		public override int Add(object value) { list.Add((SqlCeParameter)value); return list.Count - 1; }
		public override void AddRange(Array values) { foreach (object o in values) Add(o); }
		public override void Clear() { list.Clear(); }
		public override bool Contains(object value) { return list.Contains(value as SqlCeParameter); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
		public override int Count { get { return list.Count; } }
		public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
		protected override DbParameter GetParameter(int index) { return list[index]; }
		protected override DbParameter GetParameter(string parameterName) { return list[IndexOf(parameterName)]; }
		public override int IndexOf(object value) { return list.IndexOf(value as SqlCeParameter); }
		public override int IndexOf(string parameterName) { return list.FindIndex(delegate (SqlCeParameter p) { return p.ParameterName == parameterName; }); }
		public override void Insert(int index, object value) { list.Insert(index, (SqlCeParameter)value); }
		public override void Remove(object value) { list.Remove(value as SqlCeParameter); }
		public override void RemoveAt(int index) { list.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { list.RemoveAt(IndexOf(parameterName)); }
		protected override void SetParameter(int index, DbParameter value) { list[index] = (SqlCeParameter)value; }
		protected override void SetParameter(string parameterName, DbParameter value) { list[IndexOf(parameterName)] = (SqlCeParameter)value; }
		public override object SyncRoot { get { return list; } }
	}
}
