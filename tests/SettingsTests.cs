/*
 * Checks the options form: saving and reloading settings, cancelling and rejecting bad input, the
 * entered licence, and the maintenance buttons for stock and balance repair, clearing documents,
 * compacting, backup and restore. Each test gets a new FOpt, loaded in the constructor and
 * disposed with the test. Handlers are invoked by reflection and then checked with
 * AssertNoSurprise. Doc and Pos write raw rows with only the columns these features read. Setting
 * tests set controls, save with toolbar button 0, overwrite COptions in memory and call
 * LoadOptions, so a passing value must have come from storage.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	public class SettingsTests : ProgramTest
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so each test gets its own form.
		/// </summary>
		readonly FOpt frm = new FOpt();

		public SettingsTests()
		{
			frm.LoadDoc();
		}

		/// <summary>
		/// The form is disposed before the base cleanup runs.
		/// </summary>
		public override void Dispose()
		{
			frm.Dispose();
			base.Dispose();
		}

		Control Ctl(string name)
		{
			// Searches nested controls, and asserts exactly one match so a missing or doubled name
			// fails with that name.
			Control[] found = frm.Controls.Find(name, true);
			Assert.True(found.Length == 1, name);
			return found[0];
		}

		void Click(string handler)
		{
			// The sender is null, so these handlers must not depend on it.
			frm.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
			AssertNoSurprise();
		}

		void Toolbar(int index)
		{
			ToolBar tbr = (ToolBar)Ctl("tbrMain");
			// The event args carry the button at the given index, which is how the handler tells
			// save (0) from cancel (1).
			frm.GetType().GetMethod("tbrMain_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(frm, new object[] { tbr, new ToolBarButtonClickEventArgs(tbr.Buttons[index]) });
			AssertNoSurprise();
		}

		static void Doc(string nr, int typ, int id, string cst, decimal brutto, decimal zaplata, string uwagi)
		{
			// The date, term and user are fixed. The note (Uwagi) is what ties a payment to its
			// invoice in the balance repair tests below.
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,PlTrm,Cst,Brutto,Zaplata,Uwagi) VALUES (@t,@n,2024,@i,'P01',@d,14,@c,@b,@z,@u)");
			cmd.Parameters.AddWithValue("@t", typ);
			cmd.Parameters.AddWithValue("@n", nr);
			cmd.Parameters.AddWithValue("@i", id);
			cmd.Parameters.AddWithValue("@d", new DateTime(2024, 3, 1));
			cmd.Parameters.AddWithValue("@c", cst);
			cmd.Parameters.AddWithValue("@b", brutto);
			cmd.Parameters.AddWithValue("@z", zaplata);
			cmd.Parameters.AddWithValue("@u", uwagi);
			cmd.ExecuteNonQuery();
		}

		static void Pos(string nr, string kod, decimal ilosc)
		{
			// Each line has net 1 and VAT 23; only the quantity matters to the stock repair.
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Pos (DocNr,DocId,Kod,Ilosc,Netto,Vat,Rabat) VALUES (@n,1,@k,@i,1,23,0)");
			cmd.Parameters.AddWithValue("@n", nr);
			cmd.Parameters.AddWithValue("@k", kod);
			cmd.Parameters.AddWithValue("@i", ilosc);
			cmd.ExecuteNonQuery();
		}

		[Fact]
		public void OptionsChangedAndOkAreBackAfterLoadOptions()
		{
			Ctl("Usr").Text = "P07";
			((CheckBox)Ctl("MagCtrl")).Checked = false;
			((ComboBox)Ctl("PrintPort")).SelectedIndex = 10;
			Ctl("NrFV").Text = "15";
			Toolbar(0);
			// Overwrites the values in memory so the assertions can only pass from what
			// LoadOptions reads back.
			COptions.Usr = "X"; COptions.MagCtrl = 1; COptions.PrintPort = 0; COptions.NrFV = 1;
			COptions.LoadOptions();
			Assert.Equal("P07", COptions.Usr);
			Assert.Equal(0, COptions.MagCtrl);
			Assert.Equal(10, COptions.PrintPort);
			Assert.Equal(15, COptions.NrFV);
		}

		[Fact]
		public void CancelAndAWrongNumberLeaveTheOptionsAsTheyWere()
		{
			COptions.NrWZ = 3;
			frm.LoadDoc();
			Ctl("NrWZ").Text = "7";
			// Button 1 cancels; reloading the form shows the old 3.
			Toolbar(1);
			frm.LoadDoc();
			Assert.Equal("3", Ctl("NrWZ").Text);

			Ctl("UsrName").Text = "Anna Nowak";
			Ctl("NrWZ").Text = "siedem";
			Dialogs.Expect(DialogResult.OK);
			// A non-numeric number is refused with a box. The whole save is abandoned, so the user
			// name is not stored either.
			Toolbar(0);
			Assert.Equal(3, COptions.NrWZ);
			Assert.NotEqual("Anna Nowak", COptions.UsrName);
		}

		[Fact]
		public void PrintLayoutRoundTrips()
		{
			foreach (int layout in new int[] { 1, 0 })
			{
				((CheckBox)Ctl("PrintLayout")).Checked = (layout == 1);
				Toolbar(0);
				// Sets the opposite value in memory before each reload.
				COptions.PrintLayout = 1 - layout;
				COptions.LoadOptions();
				Assert.Equal(layout, COptions.PrintLayout);
			}
		}

		[Fact]
		public void EnteredLicenceIsSavedAndStillRefused()
		{
			// The form shows the device serial from CLicense.GetSerial.
			Assert.Equal(CLicense.GetSerial(), Ctl("txtSerial").Text);
			Ctl("txtLic").Text = "1A2B-3C4D-5E6F-7A8B";
			Toolbar(0);
			COptions.Lic = "";
			COptions.LoadOptions();
			Assert.Equal("1A2B-3C4D-5E6F-7A8B", COptions.Lic);
			// The key is stored even though CLicense does not accept it.
			Assert.False(CLicense.Success(COptions.Lic));
		}

		[Fact]
		public void RepairStanyRecomputesStockFromPurchasesAndSales()
		{
			CBase.ExecuteSql("INSERT INTO Art (Img,Kod,Nazwa,Stan) VALUES (0,'A1','Mleko',99)");
			Doc("FZ/1", 4, 1, "K1", 0, 0, "");
			Pos("FZ/1", "A1", 10);
			Doc("FV/1", 0, 1, "K1", 0, 0, "");
			Pos("FV/1", "A1", 3);
			Doc("WZ/1", 1, 1, "K1", 0, 0, "");
			Pos("WZ/1", "A1", 2.5m);
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnStany_Click");
			// Stock is recomputed from the documents and the seeded 99 is ignored: 10 bought (type
			// 4) minus 3 and 2.5 sold (types 0 and 1) leaves 4.5.
			Assert.Equal(4.5m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void RepairSaldaCstRecomputesTheCustomersBalance()
		{
			CBase.ExecuteSql("INSERT INTO Cst (Kod,Nazwa,Saldo) VALUES ('K1','Klient',999)");
			Doc("FV/1", 0, 1, "K1", 100, 0, "");
			Doc("KP/1", 5, 1, "K1", 30, 30, "Zapłata za FV/1");
			// a KP added from Dokumenty, with no note, settles no document
			Doc("KP/2", 5, 2, "K1", 15, 15, "");
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnSalda_Click");
			Assert.Equal(30m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/1'"));
			// The note links KP/1 to FV/1, so 100 - 30 = 70. KP/2 has no note and does not reduce
			// the balance.
			Assert.Equal(70m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
			Assert.Equal(70m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/1'"));
		}

		[Fact]
		public void RepairSaldaCstCreditsEachPaymentToItsOwnInvoice()
		{
			CBase.ExecuteSql("INSERT INTO Cst (Kod,Nazwa,Saldo) VALUES ('K1','Klient',999)");
			// two payments of other years that share one number
			Doc("FV/7/24", 0, 7, "K1", 100, 0, "");
			Doc("FV/9/24", 0, 9, "K1", 200, 0, "");
			Doc("KP/1/24", 5, 1, "K1", 30, 30, "Zapłata za FV/7/24");
			Doc("KP/1/25", 5, 1, "K1", 50, 50, "Zapłata za FV/9/24");
			// two invoices of other years that share one number, one of them paid
			Doc("FV/1/24", 0, 1, "K1", 100, 0, "");
			Doc("FV/1/25", 0, 1, "K1", 200, 0, "");
			Doc("KP/5/25", 5, 5, "K1", 40, 40, "Zapłata za FV/1/24");
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnSalda_Click");
			// Each payment finds its invoice by the full number in its note, even where slips
			// share DocId 1 across years.
			Assert.Equal(30m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/7/24'"));
			Assert.Equal(50m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/9/24'"));
			Assert.Equal(40m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/1/24'"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/1/25'"));
			// The invoices total 100 + 200 + 100 + 200 = 600, the linked payments 30 + 50 + 40 =
			// 120, so the balance is 480.
			Assert.Equal(480m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void ClearDocRemovesExactlyTheRangeWithItsItems()
		{
			for (int i = 1; i <= 4; i++)
			{
				Doc("FV/" + i, 0, i, "K1", 0, 0, "");
				Pos("FV/" + i, "A1", 1);
			}
			Doc("WZ/2", 1, 2, "K1", 0, 0, "");
			Pos("WZ/2", "A1", 1);
			((ComboBox)Ctl("cmbClrTyp")).SelectedIndex = 0;
			Ctl("txtClrOd").Text = "2";
			Ctl("txtClrDo").Text = "3";
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnClear_Click");
			Assert.Equal(3, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc WHERE DocNr IN ('FV/1','FV/4','WZ/2')"));
			Assert.Equal(3, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc"));
			Assert.Equal(3, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos"));
			// FV/2 and FV/3 go with their lines. WZ/2 stays although it shares DocId 2, because
			// its type is outside the selection.
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr IN ('FV/2','FV/3')"));
		}

		[Fact]
		public void CompactKeepsTheData()
		{
			CBase.ExecuteSql("INSERT INTO Cst (Kod,Nazwa,Saldo) VALUES ('K1','Klient',12.5)");
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnCompact_Click");
			Assert.Equal(12.5m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void RestoredBackupBringsBackTheData()
		{
			// The backup goes to a folder under the temp directory.
			string zip = Path.Combine(Path.GetTempPath(), "opt-kopia", "Baza.zip");
			Ctl("PathBackup").Text = zip;
			CBase.ExecuteSql("INSERT INTO Cst (Kod,Nazwa,Saldo) VALUES ('K1','Klient',12.5)");
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnBackup_Click");
			CBase.ExecuteSql("DELETE FROM Cst");
			CBase.ExecuteSql("INSERT INTO Cst (Kod,Nazwa,Saldo) VALUES ('K2','Inny',1)");
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Click("btnRestore_Click");
			// Restore replaces the current rows: K2 is gone and only the backed-up K1 with 12.5
			// remains.
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Cst"));
			Assert.Equal(12.5m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}
	}
}
