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
