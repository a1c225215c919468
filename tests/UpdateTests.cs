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
		readonly string folder = Path.Combine(Path.GetTempPath(), "opt-update-" + Guid.NewGuid().ToString("N"));
		readonly string appDir = Path.GetDirectoryName(typeof(FOpt).Assembly.Location);
		readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;
		readonly global::UpdateServer.Server server;
		readonly FOpt frm = new FOpt();

		public UpdateTests()
		{
			Directory.CreateDirectory(folder);
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			server = new global::UpdateServer.Server(folder, port);
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
			frm.LoadDoc();
			frm.Show();
		}

		public override void Dispose()
		{
			WebRequest.DefaultWebProxy = oldProxy;
			server.Stop();
			frm.Dispose();
			Directory.Delete(folder, true);
			File.Delete(Path.Combine(appDir, "Pocket Seller STD.CAB"));
			base.Dispose();
		}

		void Zip(string version)
		{
			string cab = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, version)).FullName, "Pocket Seller STD.CAB");
			File.WriteAllText(cab, "CAB " + version);
			CZip.QuickZip(Path.Combine(folder, "update-" + version + ".zip"), cab, delegate { });
		}

		void PressUpdate()
		{
			frm.GetType().GetMethod("btnUpdate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
		}

		[Fact]
		public void NewerVersionIsDownloadedAndUnpacked()
		{
			Version current = new Version(COptions.GetProductVer());
			string newer = new Version(current.Major, current.Minor + 1, 0).ToString();
			Zip(COptions.GetProductVer());
			Zip(newer);
			Dialogs.Expect(DialogResult.Yes, DialogResult.Yes);
			PressUpdate();
			string cab = Path.Combine(appDir, "Pocket Seller STD.CAB");
			for (int i = 0; i < 600 && (!File.Exists(cab) || File.Exists(Path.Combine(appDir, "update.zip"))); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.Contains("Dostępne uaktualnienie do wersji " + newer + ". Aktualizować?", Dialogs.Seen);
			Assert.Equal("CAB " + newer, File.ReadAllText(cab));
			ProgressBar pb = (ProgressBar)frm.Controls.Find("pbUpdate", true)[0];
			Assert.Equal(new FileInfo(Path.Combine(folder, "update-" + newer + ".zip")).Length, pb.Value);
			Assert.Equal(pb.Maximum, pb.Value);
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
			server.Stop();
			Dialogs.Expect(DialogResult.OK);
			PressUpdate();
			Assert.Contains("Brak połączenia z internetem! Nie można sprawdzić dostępności aktualizacji.", Dialogs.Seen);
		}
	}
}
