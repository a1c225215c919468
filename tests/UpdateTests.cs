/*
 * Tests the settings form's update button from start to finish. Each test starts an update server
 * on a free loopback port over a temp folder and routes the default web proxy to it, so the
 * program's update requests reach that server. A test builds zips of a small CAB file per version
 * in the folder, queues answers for the message boxes it expects, presses the button, then pumps
 * the message loop until the CAB appears in the program's folder or a message is seen. ServeZip
 * swaps the proxy for an HttpListener that sends the zip chunked or cuts it off halfway. Dispose
 * restores the proxy, closes both listeners and removes what an update leaves behind.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// The update button of the settings against the update server stand-in, reached as the maker's
	/// host through the HTTP proxy setting.
	/// </summary>
	public class UpdateTests : ProgramTest
	{
		/// <summary>
		/// A new folder for each test instance, so zips from one test are never served to another;
		/// Dispose deletes it with its contents.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "opt-update-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The program's folder, where an update writes update.zip and unpacks the CAB; Dispose
		/// deletes both so a later test's file checks start from nothing.
		/// </summary>
		readonly string appDir = Path.GetDirectoryName(typeof(FOpt).Assembly.Location);
		readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;
		readonly global::UpdateServer.Server server;
		readonly FOpt frm = new FOpt();
		HttpListener http;

		public UpdateTests()
		{
			Directory.CreateDirectory(folder);
			// Port 0 makes the OS pick a free port; the listener is stopped at once so the server
			// can bind that port itself.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			server = new global::UpdateServer.Server(folder, port);
			// Requests that use the default proxy now go to the server, whatever host they name.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
			frm.LoadDoc();
			frm.Show();
		}

		public override void Dispose()
		{
			// Restored before anything that might throw, so later tests never keep a proxy to a
			// stopped server.
			WebRequest.DefaultWebProxy = oldProxy;
			server.Stop();
			if (http != null)
				http.Close();
			frm.Dispose();
			Directory.Delete(folder, true);
			// File.Delete does nothing when the file is absent, so tests that download nothing
			// still clean up without error.
			File.Delete(Path.Combine(appDir, "Pocket Seller STD.CAB"));
			File.Delete(Path.Combine(appDir, "update.zip"));
			base.Dispose();
		}

		void Zip(string version)
		{
			string cab = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, version)).FullName, "Pocket Seller STD.CAB");
			File.WriteAllText(cab, "CAB " + version);
			CZip.QuickZip(Path.Combine(folder, "update-" + version + ".zip"), cab, delegate { });
		}

		// The update one minor version up, as its zip name gives it.
		string Newer()
		{
			Version current = new Version(COptions.GetProductVer());
			return new Version(current.Major, current.Minor + 1, 0).ToString();
		}

		void WaitFor(Func<bool> done)
		{
			// At most 600 rounds of 50 ms, about 30 seconds; it returns without failing, so the
			// asserts that follow report a timeout. DoEvents lets the form run work posted to it
			// meanwhile.
			for (int i = 0; i < 600 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Answers as the update server does, for the update's zip given, but hands the zip out
		/// chunked, with no length, or breaks the connection halfway through it.
		/// </summary>
		void ServeZip(byte[] zip, bool chunked)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			http = new HttpListener();
			// The wildcard host lets requests routed here through the proxy match whatever host
			// name they carry.
			http.Prefixes.Add("http://*:" + port + "/");
			http.Start();
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
			string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ "<GetUpdateInfoExtResponse xmlns=\"http://tempuri.org/\"><GetUpdateInfoExtResult><Url>http://www.vendor.example/update/update-" + Newer() + ".zip</Url>"
				+ "<IsAvaible>true</IsAvaible><NewVersion>" + Newer() + "</NewVersion></GetUpdateInfoExtResult></GetUpdateInfoExtResponse></soap:Body></soap:Envelope>";
			Thread t = new Thread(delegate ()
			{
				while (true)
				{
					HttpListenerContext ctx;
					// GetContext throws once Dispose closes the listener, which ends this
					// background thread.
					try { ctx = http.GetContext(); } catch (Exception) { return; }
					string path = ctx.Request.Url.AbsolutePath;
					// Routed by path ending: .zip gets the zip bytes, .asmx the SOAP answer
					// offering Newer(), update.txt the service address, anything else "OK".
					byte[] body = path.EndsWith(".zip") ? zip : Encoding.UTF8.GetBytes(path.EndsWith(".asmx") ? soap : path.EndsWith("update.txt") ? "http://www.vendor.example/update/ServiceMain.asmx" : "OK");
					if (path.EndsWith(".asmx"))
						ctx.Response.ContentType = "text/xml; charset=utf-8";
					// SendChunked sends no Content-Length, so the client cannot know the size in
					// advance.
					if (path.EndsWith(".zip") && chunked)
						ctx.Response.SendChunked = true;
					else
						ctx.Response.ContentLength64 = body.Length;
					// The full length is announced but only half is sent before Abort drops the
					// connection, so the client sees a broken download.
					if (path.EndsWith(".zip") && !chunked)
					{
						ctx.Response.OutputStream.Write(body, 0, body.Length / 2);
						ctx.Response.OutputStream.Flush();
						Thread.Sleep(200);
						ctx.Response.Abort();
						continue;
					}
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		void PressUpdate()
		{
			// Invoked as the click handler with a null sender; unlike Call, a throw comes out
			// wrapped in TargetInvocationException.
			frm.GetType().GetMethod("btnUpdate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
		}

		[Fact]
		public void NewerVersionIsDownloadedAndUnpacked()
		{
			Version current = new Version(COptions.GetProductVer());
			string newer = new Version(current.Major, current.Minor + 1, 0).ToString();
			// The running version's zip sits beside the newer one; the CAB text checked below
			// shows which one got installed.
			Zip(COptions.GetProductVer());
			Zip(newer);
			// The first Yes takes the offered update, the second agrees to install it after the
			// download.
			Dialogs.Expect(DialogResult.Yes, DialogResult.Yes);
			PressUpdate();
			string cab = Path.Combine(appDir, "Pocket Seller STD.CAB");
			// Waits until the CAB is written and update.zip is gone, that is, unpacked and tidied
			// up.
			for (int i = 0; i < 600 && (!File.Exists(cab) || File.Exists(Path.Combine(appDir, "update.zip"))); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.Contains("Dostępne uaktualnienie do wersji " + newer + ". Aktualizować?", Dialogs.Seen);
			Assert.Equal("CAB " + newer, File.ReadAllText(cab));
			ProgressBar pb = (ProgressBar)frm.Controls.Find("pbUpdate", true)[0];
			// The bar ends at the zip's size in bytes, so it counts bytes downloaded.
			Assert.Equal(new FileInfo(Path.Combine(folder, "update-" + newer + ".zip")).Length, pb.Value);
			Assert.Equal(pb.Maximum, pb.Value);
			AssertNoSurprise();
		}

		// An entry whose path leads out of the program's folder is not written; the rest is.
		[Fact]
		public void ArchiveEntryLeadingOutOfTheFolderIsLeftOut()
		{
			Zip(COptions.GetProductVer());
			string outside = Path.Combine(Path.GetDirectoryName(appDir), "update-outside.txt");
			// Built by hand because Zip adds one file only; the "../" entry would land in the
			// parent of appDir.
			using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.Open(Path.Combine(folder, "update-" + Newer() + ".zip"), System.IO.Compression.ZipArchiveMode.Create))
			{
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("../update-outside.txt").Open()))
					w.Write("poza folderem");
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("Pocket Seller STD.CAB").Open()))
					w.Write("CAB");
			}
			try
			{
				string cab = Path.Combine(appDir, "Pocket Seller STD.CAB");
				Dialogs.Expect(DialogResult.Yes, DialogResult.Yes);
				PressUpdate();
				WaitFor(delegate { return File.Exists(cab) && !File.Exists(Path.Combine(appDir, "update.zip")); });
				Assert.Equal("CAB", File.ReadAllText(cab));
				Assert.False(File.Exists(outside));
			}
			finally
			{
				// Deleted even when an assert fails, since the file lies outside every folder
				// Dispose cleans.
				File.Delete(outside);
			}
		}

		// An answer with no length (chunked) is downloaded and installed; one that breaks off
		// ends the update with a message.
		[Theory]
		[InlineData(true, "Aktualizacja pobrana. Czy instalować nową wersję?")]
		[InlineData(false, "Błąd podczas pobierania aktualizacji!")]
		public void ZipWithoutLengthInstallsAndBrokenDownloadFails(bool chunked, string last)
		{
			Zip(Newer());
			byte[] zip = File.ReadAllBytes(Path.Combine(folder, "update-" + Newer() + ".zip"));
			ServeZip(zip, chunked);
			// A broken download ends in an error box, answered with OK instead of the install Yes.
			Dialogs.Expect(DialogResult.Yes, chunked ? DialogResult.Yes : DialogResult.OK);
			PressUpdate();
			string cab = Path.Combine(appDir, "Pocket Seller STD.CAB");
			// The chunked case also waits for the CAB, since the message alone does not show the
			// file was unpacked.
			WaitFor(delegate { return Dialogs.Seen.Contains(last) && (!chunked || File.Exists(cab)); });
			Assert.Contains(last, Dialogs.Seen);
			Assert.Equal(chunked, File.Exists(cab));
			AssertNoSurprise();
		}

		[Fact]
		public void SameVersionReportsNoUpdate()
		{
			Zip(COptions.GetProductVer());
			Dialogs.Expect(DialogResult.OK);
			PressUpdate();
			Assert.Contains("Brak dostępnej aktualizacji!", Dialogs.Seen);
			Assert.False(File.Exists(Path.Combine(appDir, "update.zip")));
		}

		[Fact]
		public void WithoutTheServerTheCheckFails()
		{
			// The proxy still names the now closed port, so the check's request fails.
			server.Stop();
			Dialogs.Expect(DialogResult.OK);
			PressUpdate();
			Assert.Contains("Brak połączenia z internetem! Nie można sprawdzić dostępności aktualizacji.", Dialogs.Seen);
		}
	}
}
