/*
 * Minimizes a form and starts the calculator through native Windows CE calls. RunCalculator checks
 * two fixed paths in order, takes the first one that exists and hands it to RunProcess. RunProcess
 * starts it with CreateProcess and then releases both returned handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace Pocket_Seller
{
	internal class CApi
	{
		private const int SW_MINIMIZE = 6;

		[DllImport("coredll.dll")]
		private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
		[DllImport("coredll.dll")]
		public static extern int CreateProcess(
			string imageName, string cmdLine,
			IntPtr lpProcessAttributes, 
			IntPtr lpThreadAttributes, 
			int boolInheritHandles, 
			int dwCreationFlags,
			IntPtr lpEnvironment, 
			IntPtr lpszCurrentDir,
			byte[] si, 
			ProcessInfo pi);
		[DllImport("coredll.dll")]
		private static extern int CloseHandle(IntPtr hObject);

		/// <summary>
		/// Sequential layout maps the four fields, in order, onto the native process-information
		/// structure that CreateProcess fills in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class ProcessInfo
		{
			public IntPtr hProcess = IntPtr.Zero;
			public IntPtr hThread = IntPtr.Zero;
			public IntPtr ProcessID = IntPtr.Zero;
			public IntPtr ThreadID = IntPtr.Zero;
		}

		public static void Minimize( Form frm)
		{
			frm.FormBorderStyle = FormBorderStyle.FixedDialog;
			frm.WindowState = FormWindowState.Normal;
			frm.ControlBox = true;
			frm.MinimizeBox = true;
			frm.MaximizeBox = true;
			ShowWindow( frm.Handle , SW_MINIMIZE);
		}

		private static void RunProcess( string str)
		{
			ProcessInfo pi = new ProcessInfo();
			// A zeroed 128-byte buffer is passed as the startup-info argument.
			byte[] si = new byte[128];
			CreateProcess( str, "", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, si, pi);
			// Closing the handles releases only this side's references; the started program keeps
			// running.
			CloseHandle( pi.hThread);
			CloseHandle( pi.hProcess);
		}

		public static void RunCalculator()
		{
			string sAppPath = "";
			string[] arrExe = {"\\windows\\calc.exe","\\windows\\MobileCalculator.exe"};
			foreach( string sExe in arrExe)
			{
				if( File.Exists( sExe))
				{
					sAppPath = sExe;
					break;
				}
			}
			// An empty path means neither file exists, and nothing is launched.
			if( sAppPath.Length > 0)
			{
				RunProcess( sAppPath);
			}
		}
	}
}
