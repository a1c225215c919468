// Stand-in for the third-party SmartGrid control: a read-only grid whose columns come from a
// database query, with named styles (format, alignment, colour) given to columns afterwards.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.SmartGrid
{
	public enum Alignment { Left, Center, Right, MiddleLeft, MiddleCenter, MiddleRight }

	public class DataConnector
	{
		public IDbCommand Command { get; set; }
	}

	public class Style
	{
		public string Name { get; set; }
		public string FormatString { get; set; }
		public Alignment TextAlignment { get; set; }
		public Color BackColor { get; set; }
	}

	public class StyleCollection : Collection<Style>
	{
		internal Style Find(string name)
		{
			foreach (Style s in this)
				if (s.Name == name)
					return s;
			return null;
		}
	}

	public class Column
	{
		SmartGrid grid;
		internal ColumnHeader header = new ColumnHeader();
		string style, alternating, selection;

		internal Column(SmartGrid grid, string name)
		{
			this.grid = grid;
			header.Text = name;
			header.Width = 60;
		}

		public string Style { get { return style; } set { style = value; grid.Apply(this); } }
		public string AlternatingStyle { get { return alternating; } set { alternating = value; grid.Apply(this); } }
		// The list marks the selected row itself; the name is kept.
		public string SelectionStyle { get { return selection; } set { selection = value; } }
		public int Width { get { return header.Width; } set { header.Width = value; } }
	}

	public class ColumnCollection : Collection<Column>
	{
		SmartGrid grid;

		internal ColumnCollection(SmartGrid grid) { this.grid = grid; }

		protected override void ClearItems()
		{
			base.ClearItems();
			grid.view.Items.Clear();
			grid.view.Columns.Clear();
		}
	}

	public class GridRowCollection
	{
		SmartGrid grid;

		internal GridRowCollection(SmartGrid grid) { this.grid = grid; }

		public void Clear()
		{
			grid.data.Clear();
			grid.view.Items.Clear();
		}
	}

	public class SmartGrid : UserControl
	{
		internal ListView view = new ListView();
		internal List<object[]> data = new List<object[]>();
		ColumnCollection columns;
		GridRowCollection rows;
		StyleCollection styles = new StyleCollection();
		DataConnector connector = new DataConnector();

		public SmartGrid()
		{
			columns = new ColumnCollection(this);
			rows = new GridRowCollection(this);
			view.View = View.Details;
			view.FullRowSelect = true;
			view.GridLines = true;
			view.MultiSelect = false;
			view.HideSelection = false;
			view.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			view.BorderStyle = BorderStyle.None;
			view.Dock = DockStyle.Fill;
			Controls.Add(view);
		}

		public ColumnCollection Columns { get { return columns; } }
		public GridRowCollection Rows { get { return rows; } }
		public StyleCollection Styles { get { return styles; } }
		public DataConnector DbConnector { get { return connector; } }
		public object DataSource { get; set; }
		// The list draws its column headers in the system colours; the colour is kept.
		public Color HeaderForeColor { get; set; }

		// Runs DbConnector.Command: one column per result column (named as in the query), one row per record.
		public void LoadData(bool createColumns)
		{
			IDbCommand cmd = connector.Command;
			if (cmd.Connection != null && cmd.Connection.State != ConnectionState.Open)
				cmd.Connection.Open();
			data.Clear();
			using (IDataReader rd = cmd.ExecuteReader())
			{
				if (createColumns)
				{
					columns.Clear();
					for (int i = 0; i < rd.FieldCount; i++)
						columns.Add(new Column(this, rd.GetName(i)));
				}
				while (rd.Read())
				{
					object[] v = new object[rd.FieldCount];
					for (int i = 0; i < v.Length; i++)
						v[i] = rd.GetValue(i);
					data.Add(v);
				}
			}
			view.BeginUpdate();
			view.Items.Clear();
			view.Columns.Clear();
			foreach (Column c in columns)
				view.Columns.Add(c.header);
			foreach (object[] v in data)
			{
				ListViewItem item = new ListViewItem();
				item.UseItemStyleForSubItems = false;
				for (int i = 1; i < columns.Count; i++)
					item.SubItems.Add("");
				view.Items.Add(item);
			}
			foreach (Column c in columns)
				Apply(c);
			view.EndUpdate();
		}

		// Writes a column's texts and colours from its styles: Style on even rows, AlternatingStyle on odd ones.
		internal void Apply(Column c)
		{
			int col = columns.IndexOf(c);
			if (col < 0 || view.Items.Count != data.Count)
				return;
			Style even = styles.Find(c.Style), odd = styles.Find(c.AlternatingStyle) ?? even;
			if (even != null)
				c.header.TextAlign = even.TextAlignment == Alignment.Right || even.TextAlignment == Alignment.MiddleRight ? HorizontalAlignment.Right : HorizontalAlignment.Left;
			view.BeginUpdate();
			for (int i = 0; i < data.Count; i++)
			{
				Style s = i % 2 == 0 ? even : odd;
				ListViewItem.ListViewSubItem sub = view.Items[i].SubItems[col];
				sub.Text = Format(data[i][col], s);
				sub.BackColor = s != null && !s.BackColor.IsEmpty ? s.BackColor : view.BackColor;
			}
			view.EndUpdate();
		}

		static string Format(object value, Style s)
		{
			if (value == null || value is DBNull)
				return "";
			if (s == null || string.IsNullOrEmpty(s.FormatString))
				return value.ToString();
			try
			{
				return string.Format(s.FormatString, value);
			}
			catch (FormatException)
			{
				return value.ToString();
			}
		}
	}
}
