// Stand-in for SQL Server Compact (System.Data.SqlServerCe): command and data adapter. Each run
// gets its own SQLite statement, so readers of earlier runs stay open and usable.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
	public class SqlCeCommand : DbCommand
	{
		string text;
		SqlCeConnection cnn;

		public SqlCeCommand() { }
		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			text = commandText;
			cnn = connection;
		}

		public override string CommandText { get { return text; } set { text = value; } }
		public new SqlCeConnection Connection { get { return cnn; } set { cnn = value; } }
		protected override DbConnection DbConnection { get { return cnn; } set { cnn = (SqlCeConnection)value; } }
		public override int CommandTimeout { get { return 0; } set { } }
		public override CommandType CommandType { get { return CommandType.Text; } set { } }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();
		public new SqlCeParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbTransaction DbTransaction { get; set; }

		SqlCeConnection Cnn
		{
			get
			{
				if (cnn == null)
					throw new InvalidOperationException("Connection property has not been initialized.");
				return cnn;
			}
		}

		public override int ExecuteNonQuery()
		{ return Cnn.Execute(text, parameters); }

		public override object ExecuteScalar()
		{
			using (SqlCeDataReader r = ExecuteReader())
				return r.Read() && r.FieldCount > 0 ? r.GetValue(0) : null;
		}

		public new SqlCeDataReader ExecuteReader()
		{ return Cnn.Query(text, parameters); }
		/// <summary>
		/// The behavior argument is ignored, so flags such as CloseConnection have no effect here,
		/// unlike SQL CE.
		/// </summary>
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{ return Cnn.Query(text, parameters); }

		public override void Cancel() { }
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter()
		{ return new SqlCeParameter(); }
	}

	public class SqlCeDataAdapter
	{
		public SqlCeDataAdapter() { }
		public SqlCeCommand SelectCommand { get; set; }

		/// <summary>Adds the result rows (and missing columns, typed as the reader types them).</summary>
		public int Fill(DataTable dataTable)
		{
			int n = 0;
			using (SqlCeDataReader r = SelectCommand.ExecuteReader())
			{
				for (int i = 0; i < r.FieldCount; i++)
					if (!dataTable.Columns.Contains(r.GetName(i)))
						dataTable.Columns.Add(r.GetName(i), r.GetFieldType(i));
				dataTable.BeginLoadData();
				for (; r.Read(); n++)
				{
					DataRow row = dataTable.NewRow();
					for (int i = 0; i < r.FieldCount; i++)
						row[r.GetName(i)] = r.GetValue(i);
					// Rows stay in the Added state, whereas the SQL CE adapter accepts changes
					// during fill. The connection must already be open, because this Fill neither
					// opens nor closes it.
					dataTable.Rows.Add(row);
				}
				dataTable.EndLoadData();
			}
			return n;
		}
	}
}
