// Stands in for the device's Notification bubble: Visible = true shows the caption and the text
// (its HTML tags removed) in a small window on top, which closes by itself after InitialDuration
// seconds (0: stays) or when clicked; Visible = false closes it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public class Notification : Component
	{
		private string caption = "";
		private string text = "";
		private int initialDuration;
		private Form bubble;
		private System.Windows.Forms.Timer timer;

		public string Caption
		{
			get { return caption; }
			set { caption = value ?? ""; }
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; }
		}

		public int InitialDuration
		{
			get { return initialDuration; }
			set { initialDuration = value; }
		}

		public bool Visible
		{
			get { return bubble != null; }
			set
			{
				Hide();
				if (value)
				{
					Show();
				}
			}
		}

		// HTML to plain text: line breaks for <br>, <hr>, ends of paragraphs; other tags dropped.
		private static string PlainText(string html)
		{
			string s = Regex.Replace(html, @"\s*<\s*(br|hr|/p|/div|/h\d|/tr)\b[^>]*>\s*", "\n", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, "<[^>]*>", "");
			return WebUtility.HtmlDecode(s).Trim();
		}

		private void Show()
		{
			bubble = new Bubble();
			bubble.Text = caption;
			Label label = new Label();
			label.Text = PlainText(text);
			Size size = TextRenderer.MeasureText(label.Text, label.Font, new Size(220, 0), TextFormatFlags.WordBreak);
			label.SetBounds(6, 6, 228, size.Height + 4);
			bubble.ClientSize = new Size(240, size.Height + 16);
			bubble.Controls.Add(label);
			label.Click += new EventHandler(Clicked);
			bubble.Click += new EventHandler(Clicked);
			bubble.FormClosed += new FormClosedEventHandler(Closed);
			if (initialDuration > 0)
			{
				timer = new System.Windows.Forms.Timer();
				timer.Interval = initialDuration * 1000;
				timer.Tick += new EventHandler(Clicked);
				timer.Enabled = true;
			}
			bubble.Show();
		}

		private void Clicked(object sender, EventArgs e)
		{
			Hide();
		}

		// Closed by its own close box.
		private void Closed(object sender, FormClosedEventArgs e)
		{
			if (sender == bubble)
			{
				bubble = null;
				Hide();
			}
		}

		private void Hide()
		{
			Form f = bubble;
			bubble = null;
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
			if (f != null)
			{
				f.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Hide();
			}
			base.Dispose(disposing);
		}

		// A small window on top that does not take the focus from the program's form.
		private class Bubble : Form
		{
			public Bubble()
			{
				FormBorderStyle = FormBorderStyle.FixedToolWindow;
				ShowInTaskbar = false;
				TopMost = true;
				StartPosition = FormStartPosition.Manual;
				Rectangle area = Screen.PrimaryScreen.WorkingArea;
				Location = new Point(area.Left + (area.Width - 250) / 2, area.Top + 30);
			}

			protected override bool ShowWithoutActivation
			{
				get { return true; }
			}
		}
	}
}
