/*
 * Tests startup and the main window, the barcode scanner in the article forms, and sending and
 * receiving data in the sync form. Asynchronous effects are awaited with Pump, which polls a
 * condition for up to five seconds. ScanFile and ScannerOff wrap the scanner tests, and ScannerOff
 * runs in finally so later tests start with the scanner off.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	public class StartTests : ProgramTest
	{
		// Lets the forms' message windows take the scanner's messages until done() holds or 5 s pass.
		static void Pump(Func<bool> done)
		{
			// Polls every 20 ms, letting queued window messages run between checks. It returns
			// quietly on timeout, so the assertions that follow report the failure.
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// The stand-in scanner reads the barcodes of the file named by BARCODE_SCAN_FILE.
		static string ScanFile(string code)
		{
			// Writes the code followed by a newline into a new temp file. It also turns on the
			// scanner option, and returns the path so ScannerOff can delete it.
			string file = Path.GetTempFileName();
			File.WriteAllText(file, code + "\n");
			Environment.SetEnvironmentVariable("BARCODE_SCAN_FILE", file);
			COptions.BarCodeScanner = 1;
			return file;
		}

		static void ScannerOff(string file)
		{
			// Resets both scanner options and clears the variable as well as deleting the file.
			COptions.BarCodeScanner = 0;
			COptions.BarCodeAdd = 0;
			Environment.SetEnvironmentVariable("BARCODE_SCAN_FILE", null);
			File.Delete(file);
		}

		[Fact]
		public void FirstStartCreatesTheDatabaseAndTheMainWindowLoads()
		{
			// Closes and deletes the database so that Open finds none.
			CBase.Close();
			File.Delete(CBase.dbPath);
			int seen = Dialogs.Seen.Count;
			// Answers the creation questions. One more OK is queued when no options are stored,
			// for the box that raises.
			Dialogs.Expect(DialogResult.Yes, DialogResult.Yes, DialogResult.OK);
			if (!COptions.IsPopulated())
				Dialogs.Expect(DialogResult.OK);

			// As FMain.Main: open the database, then build and load the main window.
			CBase.Open();
			FMain main = new FMain();
			Call(main, "FMain_Load", main, EventArgs.Empty);

			// The first new box is the question whether to create the database.
			Assert.Equal("Brak bazy danych! Utworzyć bazę danych?", Dialogs.Seen[seen]);
			Assert.Equal(ConnectionState.Open, CBase.cnn.State);
			Assert.True(CBase.CheckDataBase());
			// The new database is seeded with five VAT rates.
			Assert.Equal(5, CBase.GetRecordInt("SELECT COUNT(*) FROM Vat"));
			Assert.Equal(COptions.AppName, main.Text);
			main.Dispose();
		}

		// The process started from the program named, as coredll's CreateProcess passes it.
		static System.Diagnostics.Process Started(string program)
		{
			// Reads each /proc entry's command line and compares the first NUL-separated argument
			// with the program path. Returns null if no process matches.
			foreach (string dir in Directory.GetDirectories("/proc"))
				if (File.Exists(dir + "/cmdline") && File.ReadAllText(dir + "/cmdline").Split('\0')[0] == program)
					return System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(dir)));
			return null;
		}

		[Fact]
		public void KalkulatorStartsTheCalculatorAsANewProcess()
		{
			// .ci/run puts the stand-in where the device keeps its calculator.
			Assert.True(File.Exists("\\windows\\calc.exe"));
			if (!COptions.IsPopulated())
				Dialogs.Expect(DialogResult.OK);
			FMain main = new FMain();
			Call(main, "FMain_Load", main, EventArgs.Empty);
			Call(main, "buttonKalkulator_Click", main, EventArgs.Empty);
			System.Diagnostics.Process calc = null;
			// Waits until the calculator process appears.
			Pump(delegate { calc = Started("/windows/calc.exe"); return calc != null; });
			try
			{
				Assert.NotNull(calc);
				Assert.False(calc.HasExited);
				Assert.False(main.IsDisposed);
			}
			finally
			{
				// The process is killed and the window disposed even when an assertion fails.
				if (calc != null) calc.Kill();
				main.Dispose();
			}
		}

		[Fact]
		public void FArtScannerFindsTheArticleByEanAndAddsOneUnit()
		{
			ControlsTests.AddArt("A1", "Młotek", 10, 5, "5901234123457");
			ControlsTests.AddArt("A2", "Wiertarka", 20, 5, "5909876543210");
			// The existing document already has one line, so the count waits below for a second
			// line.
			ControlsTests.AddDoc(9, "A1", 2);
			string file = ScanFile("5909876543210");
			COptions.BarCodeAdd = 1;
			FArt frm = XArt.frm;
			frm.LoadDoc("FV/9/P01", 9, 0, false, true);
			try
			{
				Call(frm, "FArt_Activated", frm, EventArgs.Empty);
				// Waits until the activated form holds a nonzero scanner handle.
				Pump(delegate { return (uint)Field(frm, "hScaner") != 0; });
				Call(frm, "FArt_KeyDown", frm, new KeyEventArgs(Keys.Enter));
				// Waits for the scanned article's line to appear.
				Pump(delegate { return CBase.GetRecordInt("SELECT COUNT(*) FROM Pos") > 1; });

				Assert.Equal(1m, CTools.GetDecimal(CBase.GetRecordStr("SELECT Ilosc FROM Pos WHERE DocNr='FV/9/P01' AND Kod='A2'")));
				// A2 was seeded with stock 5, and adding one unit leaves 4.
				Assert.Equal(4m, CTools.GetDecimal(CBase.GetRecordStr("SELECT Stan FROM Art WHERE Kod='A2'")));
			}
			finally
			{
				Call(frm, "FArt_Deactivate", frm, EventArgs.Empty);
				ScannerOff(file);
			}
		}

		[Fact]
		public void FArtAddScannerFillsTheEanField()
		{
			string file = ScanFile("5901111222333");
			// "Nowy" on the article list opens the article card.
			XArt.frm.LoadDoc();
			Press(XArt.frm, 2);
			FArtAdd frm = XArtAdd.frm;
			((TextBox)Field(frm, "txtKod")).Text = "A9";
			((TextBox)Field(frm, "txtNazwa")).Text = "Piła";
			TextBox txtEan = (TextBox)Field(frm, "txtEan");
			try
			{
				Call(frm, "FArtAdd_Activated", frm, EventArgs.Empty);
				// Waits for the scanner handle, then starts the EAN read with the button's
				// handler.
				Pump(delegate { return (uint)Field(frm, "hScaner") != 0; });
				Call(frm, "buttonEan_Click", null, EventArgs.Empty);
				// Waits until the scanned code reaches the EAN box, then saves the card.
				Pump(delegate { return txtEan.Text.Length > 0; });
				Press(frm, 0);

				Assert.Equal("5901111222333", CBase.GetRecordStr("SELECT Ean FROM Art WHERE Kod='A9'"));
			}
			finally
			{
				// The scanner is released and the shared card hidden even if the test fails.
				Call(frm, "FArtAdd_Deactivate", frm, EventArgs.Empty);
				ScannerOff(file);
				frm.Hide();
			}
		}

		[Fact]
		public void FSynReceivesArticlesAndCustomersFromXml()
		{
			ControlsTests.AddArt("OLD", "Stary", 1, 1, "");
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<Baza><Art><Kod>T1</Kod><Nazwa>Śruba M6</Nazwa><Sww>25.94</Sww><Grupa>Złącza</Grupa><Opa>100</Opa><Cena>0.25</Cena><Zakup>0.10</Zakup><Stan>1000</Stan><Jm>szt.</Jm><Uwagi>-</Uwagi><Ean>5900000000017</Ean><Vat>23</Vat></Art>"
				+ "<Cst><Kod>K7</Kod><Nazwa>Hurtownia</Nazwa><Nazwa2>Żak</Nazwa2><Adres>Polna 2</Adres><PKod>30-001</PKod><Miasto>Kraków</Miasto><Nip>123</Nip><Tel>1</Tel><Fax>2</Fax><Email>a@b.pl</Email><Uwagi>-</Uwagi><Saldo>15.50</Saldo><Rabat>5</Rabat><PlTyp>1</PlTyp><PlTrm>14</PlTrm><LimitKredytu>1000</LimitKredytu></Cst></Baza>");
			XSyn.frm.LoadDoc();
			Dialogs.Expect(DialogResult.Yes);

			Call(XSyn.frm, "ReceiveData", file);
			File.Delete(file);

			// Receiving replaces the articles: OLD is gone and only T1 remains.
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Art"));
			// Checks several received fields in one query; a mismatch in any of them returns no
			// name.
			Assert.Equal("Śruba M6", CBase.GetRecordStr("SELECT Nazwa FROM Art WHERE Kod='T1' AND Cena=0.25 AND Stan=1000 AND Ean='5900000000017'"));
			Assert.Equal("Żak", CBase.GetRecordStr("SELECT Nazwa2 FROM Cst WHERE Kod='K7' AND Saldo=15.5 AND PlTrm=14"));
		}

		// A file without the customers, or one that is no XML at all, leaves the articles and the
		// customers as they are.
		[Theory]
		[InlineData("<Baza><Art><Kod>T1</Kod><Nazwa>Śruba M6</Nazwa><Sww>25.94</Sww><Grupa>Złącza</Grupa><Opa>100</Opa><Cena>0.25</Cena><Zakup>0.10</Zakup><Stan>1000</Stan><Jm>szt.</Jm><Uwagi>-</Uwagi><Ean>5900000000017</Ean><Vat>23</Vat></Art></Baza>")]
		[InlineData("Kod;Nazwa\nT1;Śruba M6\n")]
		public void FSynKeepsTheDataWhenTheFileLacksIt(string text)
		{
			ControlsTests.AddArt("OLD", "Stary", 1, 1, "");
			ControlsTests.AddCst("K1", "Sklep", "", "Kraków", "Długa 5");
			string file = Path.GetTempFileName();
			File.WriteAllText(file, text);
			XSyn.frm.LoadDoc();
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);

			Call(XSyn.frm, "ReceiveData", file);
			File.Delete(file);

			// The file is refused with this message, and the existing article and customer are
			// kept.
			Assert.Contains("Plik nie zawiera danych o towarach i klientach!", Dialogs.Seen);
			Assert.Equal("OLD", CBase.GetRecordStr("SELECT Kod FROM Art"));
			Assert.Equal("K1", CBase.GetRecordStr("SELECT Kod FROM Cst"));
		}

		[Fact]
		public void FSynSendsTheBaseAndTheRepsDocuments()
		{
			ControlsTests.AddArt("A1", "Młotek", 10, 5, "");
			ControlsTests.AddCst("K1", "Sklep", "", "Kraków", "Długa 5");
			ControlsTests.AddDoc(1, "A1", 3);
			XSyn.frm.LoadDoc();
			Dialogs.Expect(DialogResult.Yes);

			Call(XSyn.frm, "btnSnd_Click", null, EventArgs.Empty);

			DataSet baza = new DataSet();
			baza.ReadXml(Path.Combine(COptions.ApplicationPath, "BAZA.XML"));
			Assert.Equal("A1", baza.Tables["Art"].Rows[0]["Kod"]);
			Assert.Equal("K1", baza.Tables["Cst"].Rows[0]["Kod"]);
			DataSet docs = new DataSet();
			// Documents go to a file named after the user with the XMR extension, next to
			// BAZA.XML.
			docs.ReadXml(Path.Combine(COptions.ApplicationPath, COptions.Usr + ".XMR"));
			Assert.Equal("FV/1/P01", docs.Tables["Doc"].Rows[0]["DocNr"]);
			Assert.Equal("A1", docs.Tables["Pos"].Rows[0]["Kod"]);
			// After sending, no document is left with Status 0.
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc WHERE Status=0"));
		}
	}
}
