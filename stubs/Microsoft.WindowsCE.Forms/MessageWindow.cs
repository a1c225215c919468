// Stands in for the device's MessageWindow and Message: a window handle to which native code (the
// scanner stand-in) posts messages through libcoredll; a Windows Forms timer on the UI thread takes
// them off the queue and hands each one to WndProc.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		public IntPtr HWnd;
		public int Msg;
		public IntPtr WParam;
		public IntPtr LParam;
	}

	public class MessageWindow : IDisposable
	{
		private static int lastHandle;
		private IntPtr hwnd;
		private System.Windows.Forms.Timer timer;

		[DllImport("coredll.dll")]
		private static extern int CePeekMessage(IntPtr hwnd, uint min, uint max, out int msg, out IntPtr wParam, out IntPtr lParam);

		public MessageWindow()
		{
			// The handle only has to be unique: it names this window in the native queue.
			hwnd = new IntPtr(0x4D570000 + Interlocked.Increment(ref lastHandle));
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += new EventHandler(Poll);
			timer.Enabled = true;
		}

		public IntPtr Hwnd
		{
			get { return hwnd; }
		}

		private void Poll(object sender, EventArgs e)
		{
			Message m = new Message();
			m.HWnd = hwnd;
			try
			{
				while (timer.Enabled && CePeekMessage(hwnd, 0, 0, out m.Msg, out m.WParam, out m.LParam) != 0)
				{
					WndProc(ref m);
				}
			}
			catch (DllNotFoundException)
			{
				// Without the native library no message can come.
				timer.Enabled = false;
			}
		}

		protected virtual void WndProc(ref Message m)
		{
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}
}
