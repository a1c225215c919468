/*
 * Drives single forms and helpers of Pocket_Seller against the test database: the article picker
 * FArt, the customer list FCst, the collective-invoice form FZbr and CTools.MailFile. Each test
 * seeds rows through the static Add helpers, takes the form's shared instance from XArt, XCst or
 * XZbr and loads it. It then reaches private handlers and fields by name through the base class's
 * Call and Field. The mail test puts back the export options it changes, and the FZbr test hides
 * the document form it ends up opening.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;
using Pocket_Seller;
using Resco.Controls.AdvancedList;
using Xunit;

namespace Pocket_Seller.Tests
{
	public class ControlsTests : ProgramTest
	{
		/// <summary>
		/// Inserts one article where only code, name, price, stock and EAN vary; the image is -1,
		/// the unit 'szt.', VAT 23 and purchase price 0, so price and stock checks see just the
		/// values passed here.
		/// </summary>
		internal static void AddArt(string kod, string nazwa, decimal cena, decimal stan, string ean)
		{
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Art (Img,Kod,Nazwa,Grupa,Sww,Cena,Zakup,Stan,Opa,Jm,Vat,Ean,Uwagi) VALUES (-1,@k,@n,'','',@c,0,@s,1,'szt.',23,@e,'')");
			cmd.Parameters.AddWithValue("@k", kod);
			cmd.Parameters.AddWithValue("@n", nazwa);
			cmd.Parameters.AddWithValue("@c", cena);
			cmd.Parameters.AddWithValue("@s", stan);
			cmd.Parameters.AddWithValue("@e", ean);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Inserts a customer with postal code, balance, discount and payment terms fixed at zero
		/// or blank; Nazwa and Nazwa2 are stored apart, and FCst joins them into one column.
		/// </summary>
		internal static void AddCst(string kod, string nazwa, string nazwa2, string miasto, string adres)
		{
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,PKod,Miasto,Nip,Saldo,Rabat,PlTyp,PlTrm,Email) VALUES (@k,@n,@n2,@a,'00-001',@m,'',0,0,0,0,'')");
			cmd.Parameters.AddWithValue("@k", kod);
			cmd.Parameters.AddWithValue("@n", nazwa);
			cmd.Parameters.AddWithValue("@n2", nazwa2);
			cmd.Parameters.AddWithValue("@a", adres);
			cmd.Parameters.AddWithValue("@m", miasto);
			cmd.ExecuteNonQuery();
		}

		// An invoice (DocTyp 0) of today for customer K1 with one line of article kod.
		internal static void AddDoc(int docId, string kod, decimal ilosc)
		{
			// The number is built from docId, so docId 3 gives FV/3/P01; the header and its one
			// Pos row share that number and DocId, RokId is the current year, and the header's
			// Brutto is a fixed 12.3 whatever the line holds.
			string nr = "FV/" + docId + "/P01";
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Pos,DocReal,DocNa,PlTyp,PlTrm,Rabat,Cst,CstName,Uwagi,Brutto,Zaplata,DocRef,Status) VALUES (0,@nr,@rok,@id,'P01',@d,1,0,0,0,0,0,'K1','Sklep',' ',12.3,0,'',0)");
			cmd.Parameters.AddWithValue("@nr", nr);
			cmd.Parameters.AddWithValue("@rok", DateTime.Today.Year);
			cmd.Parameters.AddWithValue("@id", docId);
			cmd.Parameters.AddWithValue("@d", DateTime.Now);
			cmd.ExecuteNonQuery();
			cmd = CBase.GetSqlCmd("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Vat,Netto,Rabat) VALUES (@nr,@id,@k,'Towar','','szt.',@i,23,10,0)");
			cmd.Parameters.AddWithValue("@nr", nr);
			cmd.Parameters.AddWithValue("@id", docId);
			cmd.Parameters.AddWithValue("@k", kod);
			cmd.Parameters.AddWithValue("@i", ilosc);
			cmd.ExecuteNonQuery();
		}

		[Fact]
		public void FArtListsArticlesAndAPickedRowFillsPriceAndStock()
		{
			AddArt("A1", "Młotek", 12.50m, 7, "");
			AddArt("A2", "Wiertarka", 199.99m, 3, "");
			FArt frm = XArt.frm;
			frm.LoadDoc();
			((TextBox)Field(frm, "txtSelect")).Text = "";
			// An empty filter followed by the OK handler fills advMain with every article, here
			// both.
			Call(frm, "btnOK_Click", null, EventArgs.Empty);
			AdvancedList adv = (AdvancedList)Field(frm, "advMain");
			Assert.Equal(2, adv.DataRows.Count);

			// Selecting a row is enough to load it: column 2 is the name, column 3 the stock, and
			// nudNetto takes the row's price, 199.99 for the second article.
			adv.SelectedRow = adv.DataRows[1];

			Assert.Equal("Wiertarka", adv.SelectedRow[2]);
			Assert.Equal(3m, adv.SelectedRow[3]);
			Assert.Equal(199.99m, ((Resco.Controls.NumericUpDown.NumericUpDown)Field(frm, "nudNetto")).Value);
			Assert.Equal("Dodaj", ((Resco.Controls.OutlookControls.ImageButton)Field(frm, "buttonAdd")).TextDefault);
		}

		[Fact]
		public void FArtDeleteFromTheContextMenuDoesNothingInPreview()
		{
			AddArt("A1", "Młotek", 12.50m, 7, "");
			FArt frm = XArt.frm;
			frm.LoadDoc();
			((TextBox)Field(frm, "txtSelect")).Text = "";
			Call(frm, "btnOK_Click", null, EventArgs.Empty);
			AdvancedList adv = (AdvancedList)Field(frm, "advMain");
			adv.SelectedRow = adv.DataRows[0];

			// No question is expected: a "Usunąć?" box here fails the test at Dispose.
			Call(frm, "cmnuItmDel_Click", null, EventArgs.Empty);

			// The article must still be there with its stock of 7.
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Art WHERE Kod='A1' AND Stan=7"));
		}

		[Fact]
		public void FCstListsCustomersWithNameAndAddress()
		{
			AddCst("K1", "Sklep ", "Pod Lipą", "Kraków", "Długa 5");
			AddCst("K2", "Hurtownia", "", "Gdańsk", "Morska 1");
			// RefreshCst is set before LoadDoc; the assertions expect a list built from the two
			// customers just added.
			COptions.RefreshCst = true;
			FCst frm = XCst.frm;
			frm.LoadDoc();
			AdvancedList adv = (AdvancedList)Field(frm, "advMain");

			Assert.Equal(2, adv.DataRows.Count);
			Assert.Equal("K1", adv.DataRows[0][1]);
			// Column 2 is Nazwa followed by Nazwa2, "Sklep " + "Pod Lipą"; column 3 is Miasto, a
			// comma and Adres.
			Assert.Equal("Sklep Pod Lipą", adv.DataRows[0][2]);
			Assert.Equal("Kraków, Długa 5", adv.DataRows[0][3]);
		}

		[Fact]
		public void FZbrMarksSeveralInvoicesAndMergesTheirLines()
		{
			AddArt("A1", "Młotek", 10, 50, "");
			AddDoc(1, "A1", 3);
			AddDoc(2, "A1", 2);
			AddDoc(3, "A1", 4);
			FZbr frm = XZbr.frm;
			frm.LoadDoc();
			AdvancedList adv = (AdvancedList)Field(frm, "advMain");
			Assert.Equal(3, adv.DataRows.Count);
			// Rows 0 and 2 are marked one at a time through the menu handler; selDoc keeps their
			// numbers in marking order and leaves FV/2 out.
			foreach (int i in new int[] { 0, 2 })
			{
				adv.SelectedRow = adv.DataRows[i];
				Call(frm, "menuSelect_Click", null, EventArgs.Empty);
			}
			ArrayList sel = (ArrayList)Field(frm, "selDoc");
			Assert.Equal(new object[] { "FV/1/P01", "FV/3/P01" }, sel.ToArray());

			// The Yes answers the confirmation raised by the press; the merged document then opens
			// in XDoc.
			Dialogs.Expect(DialogResult.Yes);
			Press(frm, 0);

			string nr = XDoc.frm.DocNr;
			// The merged lines sum FV/1 and FV/3 only: 3 + 4 = 7, without the 2 of FV/2.
			Assert.Equal(7m, CTools.GetDecimal(CBase.GetRecordStr("SELECT SUM(Ilosc) FROM Pos WHERE DocNr='" + nr + "'")));
			// XDoc.frm is a shared instance, so it is hidden before the next test uses it.
			XDoc.frm.Hide();
		}

		[Fact]
		public void MailFileWithZipOnPacksTheDocumentIntoARealZip()
		{
			AddCst("K1", "Sklep", "", "Kraków", "Długa 5");
			AddArt("A1", "Młotek", 10, 50, "");
			AddDoc(1, "A1", 3);
			// A fresh folder under the temp path keeps this zip apart from other runs; the export
			// path and Zip flag are saved so finally can put them back.
			string dir = Path.Combine(Path.GetTempPath(), "ps-mail-" + Guid.NewGuid().ToString("N"));
			string oldPath = COptions.PathExport;
			int oldZip = COptions.Zip;
			COptions.PathExport = dir;
			COptions.Zip = 1;
			int progress = 0;
			try
			{
				// Slashes in the document number become underscores in the file names; the
				// delegate counts the progress reports.
				CTools.MailFile("FV/1/P01", 0, "K1", delegate { progress++; });

				string zip = Path.Combine(dir, "FV_1_P01.zip");
				// With Zip set to 1 no loose RTF is left: the RTF exists only as the archive's
				// single entry and starts with the RTF header.
				Assert.False(File.Exists(Path.Combine(dir, "FV_1_P01.rtf")));
				using (ZipArchive z = ZipFile.OpenRead(zip))
				{
					Assert.Single(z.Entries);
					Assert.Equal("FV_1_P01.rtf", z.Entries[0].FullName);
					using (StreamReader r = new StreamReader(z.Entries[0].Open()))
						Assert.StartsWith("{\\rtf1", r.ReadToEnd());
				}
				Assert.True(progress > 0);
			}
			finally
			{
				COptions.PathExport = oldPath;
				COptions.Zip = oldZip;
				Directory.Delete(dir, true);
			}
		}
	}
}
