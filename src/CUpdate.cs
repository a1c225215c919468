/*
 * Checks a web service for a newer build, downloads it as update.zip next to the executable and,
 * if the user agrees, unpacks it, launches the unpacked CAB and exits. CheckVersion finds the
 * service address, asks the service and calls Download. Download starts an asynchronous chain.
 * ResponseReceived sizes the bar and opens the file, OnDataRead appends blocks until the stream
 * ends, and AllDone installs on the form's thread. The callbacks share the file stream, the
 * response, the buffer and the byte counter, and they update controls only through Invoke.
 */
using System;
using System.Reflection;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;

using Resco.IO.Zip;

namespace Pocket_Seller
{
	/// <summary>
	/// Summary description for CUpdate.
	/// </summary>
	internal class CUpdate
	{
		/// <summary>
		/// The structure is declared as a class, so it reaches the native call as a pointer. Its
		/// field order and types must match the native layout.
		/// </summary>
		[DllImport("coredll", EntryPoint="ShellExecuteEx")]
		private static extern int ShellExecuteEx(SHELLEXECUTEEX ex) ;
		[StructLayout(LayoutKind.Sequential)]
		private class SHELLEXECUTEEX
		{
			public uint cbSize;
			public uint fMask;
			public IntPtr hwnd = IntPtr.Zero;
			public IntPtr lpVerb = IntPtr.Zero;
			public IntPtr lpFile = IntPtr.Zero;
			public IntPtr lpParameters = IntPtr.Zero;
			public IntPtr lpDirectory = IntPtr.Zero;
			public int nShow;
			public IntPtr hInstApp = IntPtr.Zero;
			public IntPtr lpIDList = IntPtr.Zero;
			public IntPtr lpClass = IntPtr.Zero;
			public IntPtr hkeyClass = IntPtr.Zero;
			public uint dwHotKey;
			public IntPtr hIcon = IntPtr.Zero;
			public IntPtr hProcess = IntPtr.Zero;
		};

		[DllImport("coredll.dll", SetLastError=true)]
		static extern IntPtr LocalAlloc(int flags, int size);
		[DllImport("coredll.dll", SetLastError=true)]
		static extern void LocalFree(IntPtr ptr);

		[DllImport("coredll", EntryPoint="GetCapture")]
		public static extern IntPtr GetCapture();

		[DllImport("coredll", EntryPoint="MoveWindow")]
		public static extern IntPtr MoveWindow(IntPtr hWnd, int X, int Y, int Width, int Height, bool Repaint) ;

		public const int GWL_STYLE = -16;
		public const int GWL_EXSTYLE = -20;
		public const int GWL_USERDATA = -21;
		public const int GWL_ID = -12;

		public const int WS_BORDER               = 0x00800000;
		public const int WS_CAPTION              = 0x00C00000; 

		[DllImport("coredll", EntryPoint="GetWindowLong")]
		public static extern int GetWindowLong(IntPtr hWnd, int nItem);

		[DllImport("coredll", EntryPoint="SetWindowLong")]
		public static extern void SetWindowLong(IntPtr hWnd, int nItem, int nValue);

		/// <summary>
		/// Size of every read and of dataBuffer. One buffer serves all blocks because only one read
		/// is pending at a time.
		/// </summary>
		private const int DataBlockSize=65536;
		private byte[] dataBuffer;
		private System.IO.FileStream fileStream;

		private string updateUrl="";

		/// <summary>
		/// pbVal counts the bytes received and maxVal holds the announced length. Both are written
		/// on callback threads and read in the progress handlers on the UI thread.
		/// </summary>
		private int pbVal;
		private int maxVal;

		private ProgressBar pbarMain;
		private Form formMain;

		private HttpWebRequest wReq=null;
		private HttpWebResponse wRes=null;
	
	
		public CUpdate(Form formMain,ProgressBar pbarMain)
		{
			this.formMain=formMain;
			this.pbarMain=pbarMain;
		}

		public void Download() 
		{
			// updateUrl must already be set by CheckVersion. BeginGetResponse returns at once, and
			// ResponseReceived continues on another thread.
			wReq = (HttpWebRequest)WebRequest.Create(updateUrl);
			wReq.BeginGetResponse(new AsyncCallback(ResponseReceived),null);
		}

		public void CheckVersion()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.vendor.example/update/update.txt");
				System.Net.WebResponse response = request.GetResponse();
				StreamReader reader = new StreamReader(response.GetResponseStream());
				// The downloaded text is used, untrimmed, as the address of the update web
				// service.
				string urlString = reader.ReadToEnd();
				reader.Close();

				
				UpdateServer.ServiceMain service=new Pocket_Seller.UpdateServer.ServiceMain();
				service.PreAuthenticate=true;
				service.Credentials=new NetworkCredential("WebUpdate","<UPDATE_SERVICE_PASSWORD>");
				service.Url=urlString;
				
				// Sends the application name, the processor type, the version, the licence and
				// serial data, and the company name, address and tax number. Any failure up to
				// here ends in the error message below.
				UpdateServer.UpdateInfo info=service.GetUpdateInfoExt(COptions.AppName,"ARMV4",COptions.GetProductVer(),COptions.Lic,CLicense.GetSerial(),COptions.FrmNazwa,COptions.FrmAdres1,COptions.FrmAdres2,COptions.FrmNip);

				if(info.IsAvaible)
				{
					updateUrl=info.Url;
					Cursor.Current = Cursors.Default; 

					if(CMessages.MessageYesNo("Dostępne uaktualnienie do wersji "+info.NewVersion+". Aktualizować?")==DialogResult.Yes)
						Download();
				}
				else
				{
					Cursor.Current = Cursors.Default; 
					CMessages.MessageOk("Brak dostępnej aktualizacji!");
				}
			}
			catch
			{
				Cursor.Current = Cursors.Default; 
				CMessages.MessageError("Nie można sprawdzić dostępności aktualizacji!");
			}

		}

		private void ResponseReceived(IAsyncResult res)
		{
			try
			{
				// This runs off the UI thread, so the progress bar is reached only through Invoke.
				wRes = (HttpWebResponse)wReq.EndGetResponse(res);
				dataBuffer=new byte[DataBlockSize];
				
				// Without a length (a chunked answer) the bar stays empty.
				maxVal=(int)Math.Max(wRes.ContentLength,0);
				pbarMain.Invoke(new EventHandler(SetProgressMax));

				fileStream=new FileStream(GetCurrentDirectory()+"\\update.zip",FileMode.Create);
				wRes.GetResponseStream().BeginRead(dataBuffer,0,DataBlockSize,new AsyncCallback(OnDataRead),this);
			}
			catch(WebException)
			{
				CMessages.MessageError("Błąd podczas pobierania aktualizacji!");
				Cursor.Current = Cursors.Default; 
			}
		}

		private void OnDataRead(IAsyncResult res)
		{
			Cursor.Current = Cursors.WaitCursor;

			// A broken connection (also one that ends before the length it gave), a full disk or an
			// archive that cannot be unpacked ends the update with a message; the file and the
			// response are closed.
			try
			{
				int read=wRes.GetResponseStream().EndRead(res);
				fileStream.Write(dataBuffer,0,read);
			
				// Example: an announced length of 150000 gives reads of 65536, 65536 and 18928
				// bytes, then 0. pbVal reaches 150000, which is not below maxVal, so the download
				// completes.
				pbVal+=read;
				pbarMain.Invoke(new EventHandler(UpdateProgressValue));
			
				if(read>0)
					wRes.GetResponseStream().BeginRead(dataBuffer,0,DataBlockSize,new AsyncCallback(OnDataRead),this);
				else if(pbVal<maxVal)
					throw new IOException("Przerwane pobieranie aktualizacji");
				else
				{
					fileStream.Close();
					fileStream=null;
					// The file must be closed before AllDone unpacks it. AllDone runs on the
					// form's thread because it shows dialogs and exits the application.
					formMain.Invoke(new EventHandler(AllDone));
				}
			}
			catch(Exception)
			{
				if(fileStream!=null)
					fileStream.Close();
				fileStream=null;
				wRes.Close();
				CMessages.MessageError("Błąd podczas pobierania aktualizacji!");
			}

			Cursor.Current = Cursors.Default; 
		}

		private void AllDone(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.Default; 
			
			// Resets the counter so that a later download starts from zero.
			pbVal=0;

			if(CMessages.MessageYesNo("Aktualizacja pobrana. Czy instalować nową wersję?")==DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;

				string zipFile=GetCurrentDirectory()+"\\update.zip";
				String s=GetCurrentDirectory()+"\\Pocket Seller STD.CAB";

				CZip.QuickUnZip(zipFile,GetCurrentDirectory(),new ProgressDelegate(ZipProgressDelegate));
				File.Delete(zipFile);

				// UTF-16 takes two bytes per character plus two for the terminator. A 30-character
				// path gives 62 bytes, of which 60 are copied. The last two stay zero because flag
				// 64 zero-fills the block.
				int SizeCommandLine=s.Length*2+2 ;
				IntPtr Ret=LocalAlloc(64,SizeCommandLine);
				System.Runtime.InteropServices.Marshal.Copy(System.Text.Encoding.Unicode.GetBytes(s),0,Ret,SizeCommandLine-2);
				

				SHELLEXECUTEEX ex=new SHELLEXECUTEEX();
				// Fifteen four-byte fields on the 32-bit target give 60.
				ex.cbSize=60u;
				ex.dwHotKey=0;
				ex.fMask=0;
				ex.hIcon=IntPtr.Zero;
				ex.hInstApp=IntPtr.Zero;
				ex.hProcess=IntPtr.Zero;
				ex.lpClass=IntPtr.Zero;
				ex.lpDirectory=IntPtr.Zero;
				ex.lpIDList=IntPtr.Zero;
				ex.lpParameters=IntPtr.Zero;
				ex.lpVerb=IntPtr.Zero;
				ex.nShow=1;
				ex.lpFile=Ret;

				// The path memory is freed as soon as the call returns, and the application exits
				// without waiting for the installer.
				ShellExecuteEx(ex);
				LocalFree(Ret);

				Application.Exit();
			}
		}

		public void UpdateProgressValue(object sender, EventArgs e)
		{
			// Clamped because a server may send more bytes than it announced, and
			// ProgressBar.Value rejects values above Maximum.
			pbarMain.Value=Math.Min(pbVal,pbarMain.Maximum);
			Application.DoEvents();
		}

		public void SetProgressMax(object sender, EventArgs e)
		{
			pbarMain.Maximum=maxVal;
			Application.DoEvents();
		}

		private void ZipProgressDelegate(object sender, string name, int percent)
		{
			Application.DoEvents();
		}

		private string GetCurrentDirectory()
		{
			// The directory of the first module of the executing assembly.
			return(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName));
		}
	}
}
