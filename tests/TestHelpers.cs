using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// Answers the program's message boxes: a watcher thread finds each open message box and closes
	/// it with the next expected answer. A box nobody expected is closed too, and the test fails
	/// with its text.
	/// </summary>
	public static class Dialogs
	{
		static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
		public static readonly List<string> Seen = new List<string>();
		public static readonly List<string> Unexpected = new List<string>();
		static Thread watcher;

		public static void Expect(params DialogResult[] results)
		{
			lock (answers)
				foreach (DialogResult r in results)
					answers.Enqueue(r);
			Start();
		}

		public static void Reset()
		{
			lock (answers) { answers.Clear(); Seen.Clear(); Unexpected.Clear(); }
			Start();
		}

		static void Start()
		{
			if (watcher != null) return;
			watcher = new Thread(Watch);
			watcher.IsBackground = true;
			watcher.Start();
		}

		static string TextOf(Form f)
		{
			FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return fi != null ? (string)fi.GetValue(f) : f.Text;
		}

		static void Watch()
		{
			List<Form> done = new List<Form>();
			while (true)
			{
				Thread.Sleep(40);
				Form box = null;
				try
				{
					foreach (Form f in Application.OpenForms)
						if (f.GetType().Name == "MessageBoxForm" && f.Visible && !done.Contains(f))
							box = f;
				}
				catch (InvalidOperationException) { continue; }
				if (box == null) continue;
				done.Add(box);
				string text = TextOf(box);
				DialogResult answer;
				lock (answers)
				{
					Seen.Add(text);
					if (answers.Count > 0)
						answer = answers.Dequeue();
					else
					{
						Unexpected.Add(text);
						answer = DialogResult.Cancel;
					}
				}
				Form target = box;
				DialogResult result = answer;
				target.BeginInvoke(new MethodInvoker(delegate { target.DialogResult = result; }));
			}
		}
	}

	/// <summary>
	/// Every test starts on a database that it creates itself in the app folder, and on the
	/// program's default options: none kept in the registry, the COptions fields as at start.
	/// </summary>
	public abstract class ProgramTest : IDisposable
	{
		static Dictionary<FieldInfo, object> defaults;

		protected ProgramTest()
		{
			FieldInfo[] fields = typeof(COptions).GetFields(BindingFlags.Public | BindingFlags.Static);
			if (defaults == null)
			{
				defaults = new Dictionary<FieldInfo, object>();
				foreach (FieldInfo fi in fields)
					if (!fi.IsLiteral && !fi.IsInitOnly)
						defaults[fi] = fi.GetValue(null);
			}
			foreach (KeyValuePair<FieldInfo, object> d in defaults)
				d.Key.SetValue(null, d.Value);
			string key = (string)typeof(COptions).GetField("DefRegKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
			Dialogs.Reset();
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			CBase.CreateBase();
			// The program keeps one instance of each form (XArt.frm, XLst.frm, ...): every test
			// gets them new, so no form carries a filter or a mode over from another test.
			foreach (Type t in typeof(CBase).Assembly.GetTypes())
			{
				FieldInfo frm = t.GetField("frm", BindingFlags.Public | BindingFlags.Static);
				if (frm == null || !typeof(Form).IsAssignableFrom(frm.FieldType))
					continue;
				Form old = (Form)frm.GetValue(null);
				frm.SetValue(null, Activator.CreateInstance(frm.FieldType));
				old.Dispose();
			}
			AssertNoSurprise();
		}

		protected const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		protected static object Field(object o, string name)
		{
			return Field<object>(o, name);
		}

		protected static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		/// <summary>
		/// Runs a form's own method, such as a handler; what it throws comes out as it is.
		/// </summary>
		protected static object Call(object o, string method, params object[] args)
		{
			try
			{
				return o.GetType().GetMethod(method, Any).Invoke(o, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Presses button i (separators counted) of the form's toolbar tbrMain, as a tap raises
		/// ButtonClick.
		/// </summary>
		protected static void Press(Form f, int i)
		{
			ToolBar bar = Field<ToolBar>(f, "tbrMain");
			typeof(ToolBar).GetMethod("OnButtonClick", Any).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons[i]) });
		}

		/// <summary>
		/// Selects the row of the list whose column (by index or by name) holds the text, as a tap
		/// on it does.
		/// </summary>
		protected static void Pick(Form f, string list, object column, string text)
		{
			Resco.Controls.AdvancedList.AdvancedList l = Field<Resco.Controls.AdvancedList.AdvancedList>(f, list);
			foreach (Resco.Controls.AdvancedList.Row r in l.DataRows)
				if ((column is int ? r[(int)column] : r[(string)column]).ToString() == text)
				{
					l.SelectedRow = r;
					return;
				}
			Assert.Fail("Brak wiersza " + text + " w " + list);
		}

		/// <summary>
		/// Runs a test's own SQL with its values as the parameters @p0, @p1, ...
		/// </summary>
		protected static void Sql(string sql, params object[] values)
		{
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd(sql);
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, values[i]);
			cmd.ExecuteNonQuery();
		}

		protected static void AssertNoSurprise()
		{
			Assert.True(Dialogs.Unexpected.Count == 0, "Nieoczekiwany komunikat: " + string.Join(" | ", Dialogs.Unexpected.ToArray()));
		}

		public virtual void Dispose()
		{
			AssertNoSurprise();
		}
	}
}
