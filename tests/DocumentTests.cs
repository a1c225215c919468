/*
 * Runs whole document workflows through the forms as a user would, then checks the rows left in
 * Doc, Pos, Roz, Cst and Art. The forms involved are the list XLst.frm, the editor XDoc.frm, the
 * pickers XCst.frm and XArt.frm, the collective invoice XZbr.frm, the cash slip XKpw.frm and the
 * history XHis.frm. The constructor fixes the options and seeds customer K1 and articles A1 and
 * A2. The helpers NewDoc, PickCustomer, Line and Invoice chain button presses in the order the
 * forms need them. Buttons are reached by index through Press, controls by name through Field, and
 * questions are answered in advance with Dialogs.Expect.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Pocket_Seller;
using Resco.Controls.AdvancedList;
using Xunit;

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// Documents (FLst, FDoc, FZbr, FHis) run through their own handlers, behind the trial check:
	/// each test opens XLst.frm directly, as FMain does after CheckValid.
	/// </summary>
	public class DocumentTests : ProgramTest
	{

		/// <summary>
		/// Starting options: user P01, which ends every document number; stock control on; orders
		/// moving stock (MagZK 0); numbering per year; no number editing. K1 pays with type 1 on a
		/// 14-day term with credit limit 0; A1 sells at 10.00 (bought at 8.00, 23% VAT, 10 in
		/// stock) and A2 at 3.33 (2.00, 8%, 5 in stock).
		/// </summary>
		public DocumentTests()
		{
			COptions.Usr = "P01";
			COptions.MagCtrl = 1;
			COptions.MagZK = 0;
			COptions.NrMonth = 0;
			COptions.DocNrChange = 0;
			COptions.RefreshCst = true;
			Sql("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,Miasto,Nip,Saldo,Rabat,PlTyp,PlTrm,LimitKredytu) VALUES ('K1','Sklep','','Polna 1','Opole','',0,0,1,14,0)");
			Sql("INSERT INTO Art (Img,Kod,Nazwa,Grupa,Cena,Zakup,Stan,Jm,Vat,Ean) VALUES (-1,'A1','Mleko','',10.00,8.00,10,'szt',23,'')");
			Sql("INSERT INTO Art (Img,Kod,Nazwa,Grupa,Cena,Zakup,Stan,Jm,Vat,Ean) VALUES (-1,'A2','Chleb','',3.33,2.00,5,'szt',8,'')");
			OpenList();
		}

		// Kept out of the constructor: Mono runs the singletons' type initializers when it
		// compiles a method that names them, which would be before the base creates the database.
		static void OpenList()
		{
			XLst.frm.LoadDoc();
			XLst.frm.Show();
		}

		public override void Dispose()
		{
			// Loops over a copy of OpenForms, so hiding forms cannot disturb the loop; the shared
			// form instances are hidden before the base cleans up.
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
				f.Hide();
			base.Dispose();
		}

		/// <summary>
		/// A MenuItem is clicked through PerformClick; any other control has its protected OnClick
		/// invoked by reflection, which raises its Click event.
		/// </summary>
		static void Click(Form f, string control)
		{
			object c = Field(f, control);
			if (c is MenuItem)
				((MenuItem)c).PerformClick();
			else
				typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
		}

		static AdvancedList List(Form f, string name)
		{
			return (AdvancedList)Field(f, name);
		}

		/// <summary>FLst "Dodaj" and the menu entry of the type; returns the new document's number.</summary>
		static string NewDoc(string menu)
		{
			// The "new" menu runs its own loop until it closes, as a tap on an entry closes it.
			ContextMenu m = (ContextMenu)Field(XLst.frm, "cmnuNew");
			// The hide is posted before button 6 is pressed, because the press shows the menu and
			// returns only once it closes; the posted call runs inside the menu's loop, and the
			// entry is clicked afterwards.
			XLst.frm.BeginInvoke(new MethodInvoker(delegate { typeof(ContextMenu).GetMethod("Hide", Any).Invoke(m, null); }));
			Press(XLst.frm, 6);
			Click(XLst.frm, menu);
			// The number is read right after the entry is chosen; the numbering and
			// leave-without-saving tests show the new document already exists unsaved.
			return XDoc.frm.DocNr;
		}

		static void PickCustomer(string kod)
		{
			// Button 11 on the document brings up XCst; the row with the code is selected and
			// button 0 there confirms it.
			Press(XDoc.frm, 11);
			Pick(XCst.frm, "advMain", "Kod", kod);
			Press(XCst.frm, 0);
		}

		/// <summary>Opens item picker through "Dodaj" (7) or "Edytuj" (8) and adds or changes the line.</summary>
		static void Line(int button, string kod, decimal qty)
		{
			Press(XDoc.frm, button);
			// Only for Dodaj is the search run first, so the picker lists the articles before Pick
			// looks for the code.
			if (button == 7)
				Click(XArt.frm, "buttonSearch");
			Pick(XArt.frm, "advMain", "Kod", kod);
			((Resco.Controls.NumericUpDown.NumericUpDown)Field(XArt.frm, "nudIlosc")).Value = qty;
			Click(XArt.frm, "buttonAdd");
			Press(XArt.frm, 0);
		}

		/// <summary>A whole invoice for K1 through the forms: 3 x A1 (10.00, 23%) and 2 x A2 (3.33, 8%).</summary>
		static string Invoice()
		{
			string nr = NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 3);
			Line(7, "A2", 2);
			// Button 0 saves the document; the tests expect the form hidden afterwards.
			Press(XDoc.frm, 0);
			return nr;
		}

		static string Yy
		{
			// Two-digit year used in document numbers, e.g. 2024 gives "24".
			get { return (DateTime.Today.Year - 2000).ToString("00"); }
		}

		[Fact]
		public void InvoiceAddedWithCustomerAndItemsTakesStockAndOpensSettlement()
		{
			string nr = Invoice();

			// The first invoice of the year gets 00001, five digits, followed by the year and the
			// user.
			Assert.Equal("FV/00001/" + Yy + "/P01", nr);
			Assert.False(XDoc.frm.Visible);
			Assert.Equal("K1", CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='" + nr + "'"));
			Assert.Equal(2, CBase.GetRecordInt("SELECT Pos FROM Doc WHERE DocNr='" + nr + "'"));
			// 3 x 10.00 at 23% = 36.90; 2 x 3.33 at 8% = 7.19
			Assert.Equal(44.09m, CBase.ExecuteDecimal("SELECT Brutto FROM Doc WHERE DocNr='" + nr + "'"));
			Assert.Equal(44.09m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='" + nr + "'"));
			Assert.Equal(44.09m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
			// Selling takes stock off: A1 10 - 3 = 7, A2 5 - 2 = 3.
			Assert.Equal(7m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
			Assert.Equal(3m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A2'"));
		}

		/// <summary>
		/// Each row gives the menu entry, the number symbol, the DocTyp stored, A1's stock after 2
		/// pieces and the line price: WZ, ZK, SP and WW take 10 - 2 = 8 at the Cena of 10.00, FZ
		/// and PW add 10 + 2 = 12 at the Zakup of 8.00, and with MagZK 0 the order ZK moves stock
		/// too.
		/// </summary>
		[Theory]
		[InlineData("cmnuWZ", "WZ", 1, 8, 10.00)]
		[InlineData("cmnuZK", "ZK", 2, 8, 10.00)]
		[InlineData("cmnuSP", "SP", 3, 8, 10.00)]
		[InlineData("cmnuFZ", "FZ", 4, 12, 8.00)]
		[InlineData("cmnuPW", "PW", 7, 12, 8.00)]
		[InlineData("cmnuWW", "WW", 8, 8, 10.00)]
		public void EachDocumentTypeIsSavedWithItsNumberAndMovesStockItsWay(string menu, string symbol, int type, int stock, double price)
		{
			string nr = NewDoc(menu);
			PickCustomer("K1");
			Line(7, "A1", 2);
			Press(XDoc.frm, 0);

			Assert.Equal(symbol + "/00001/" + Yy + "/P01", nr);
			Assert.Equal(type, CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='" + nr + "' AND Cst='K1'"));
			Assert.Equal((decimal)price, CBase.ExecuteDecimal("SELECT Netto FROM Pos WHERE DocNr='" + nr + "'"));
			Assert.Equal(stock, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void ListShowsTheChosenDaysWithTurnoverInTheFooter()
		{
			// These rows are written directly with fixed DocIds, outside numbering; PW/1 is DocTyp
			// 7.
			Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status) VALUES ('FV/1',2000,1,0,'P01'," + CTools.GetDate(DateTime.Today) + ",0)");
			Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status) VALUES ('FV/2',2000,2,0,'P01'," + CTools.GetDate(DateTime.Today.AddDays(-3)) + ",0)");
			Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status) VALUES ('PW/1',2000,1,7,'P01'," + CTools.GetDate(DateTime.Today) + ",0)");
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Ilosc,Vat,Netto,Rabat) VALUES ('FV/1',1,'A1',3,23,10.00,10)");
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Ilosc,Vat,Netto,Rabat) VALUES ('FV/2',2,'A1',1,23,10.00,0)");
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Ilosc,Vat,Netto,Rabat) VALUES ('PW/1',1,'A1',5,23,10.00,0)");
			AdvancedList adv = List(XLst.frm, "advMain");

			((NumericUpDown)Field(XLst.frm, "numericDay")).Value = 0;
			((DateTimePicker)Field(XLst.frm, "dateTimeMain")).Value = DateTime.Today.AddDays(-1);
			// With numericDay 0 only the chosen date is listed, and yesterday has nothing.
			Assert.Empty(adv.DataRows);
			((DateTimePicker)Field(XLst.frm, "dateTimeMain")).Value = DateTime.Today;
			// Today lists FV/1 and PW/1, but the footer turnover counts FV/1 alone: 3 x 10.00 less
			// 10% = 27.00 net, x 1.23 = 33.21 gross; PW/1's 50.00 stays out.
			Assert.Equal(2, adv.DataRows.Count);
			Assert.Equal("Obrót po rabacie: 27.00 / 33.21 zł", adv.FooterRow[0]);

			((NumericUpDown)Field(XLst.frm, "numericDay")).Value = 3;
			// Three days back brings FV/2 in: 27.00 + 10.00 = 37.00 net and 33.21 + 12.30 = 45.51
			// gross.
			Assert.Equal(3, adv.DataRows.Count);
			Assert.Equal("Obrót po rabacie: 37.00 / 45.51 zł", adv.FooterRow[0]);
		}

		[Fact]
		public void EditedDocumentChangesAndDropsLinesWithStockAndBalance()
		{
			string nr = Invoice();
			Pick(XLst.frm, "advMain", "DocNr", nr);
			// Button 7 on the list opens the selected document for editing.
			Press(XLst.frm, 7);
			Assert.True(XDoc.frm.Visible);

			// Edytuj changes A1 from 3 to 5; then button 9 deletes the selected A2 line after the
			// Yes.
			Line(8, "A1", 5);
			Pick(XDoc.frm, "advMain", "Kod", "A2");
			Dialogs.Expect(DialogResult.Yes);
			Press(XDoc.frm, 9);
			Press(XDoc.frm, 0);

			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Ilosc FROM Pos WHERE DocNr='" + nr + "' AND Kod='A1'"));
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='" + nr + "'"));
			// Stock follows the edit: A1 10 - 5 = 5 and A2 gets its 2 back, 5; document,
			// receivable and balance become 5 x 10.00 x 1.23 = 61.50.
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A2'"));
			Assert.Equal(61.50m, CBase.ExecuteDecimal("SELECT Brutto FROM Doc WHERE DocNr='" + nr + "'"));
			Assert.Equal(61.50m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='" + nr + "'"));
			Assert.Equal(61.50m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void DeletingAPaidDocumentRemovesItsCashSlipAndGivesStockBack()
		{
			string nr = Invoice();
			Pick(XLst.frm, "advMain", "DocNr", nr);
			Press(XLst.frm, 7);
			Dialogs.Expect(DialogResult.Yes);
			// Button 12, after a Yes, opens the cash slip XKpw; saving it brings the receivable
			// and balance to 0.
			Press(XDoc.frm, 12);
			Assert.True(XKpw.frm.Visible);
			Press(XKpw.frm, 0);
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='" + nr + "'"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));

			Pick(XLst.frm, "advMain", "DocNr", nr);
			Dialogs.Expect(DialogResult.Yes);
			// Button 8 on the list deletes the selected document after a Yes; nothing is left in
			// Doc, Roz or Pos and both articles are back at their starting stock.
			Press(XLst.frm, 8);

			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc"));
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Roz"));
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A2'"));
		}

		[Fact]
		public void DeletingAnInternalReceiptTakesItsStockBackOut()
		{
			string nr = NewDoc("cmnuPW");
			PickCustomer("K1");
			Line(7, "A1", 4);
			Press(XDoc.frm, 0);
			// A PW adds stock, 10 + 4 = 14, and deleting it takes the 4 back out.
			Assert.Equal(14m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));

			Pick(XLst.frm, "advMain", "DocNr", nr);
			Dialogs.Expect(DialogResult.Yes);
			Press(XLst.frm, 8);

			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc"));
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void TextPrintoutToTheFilePortLandsInTheExportFolder()
		{
			string nr = Invoice();
			// With PrintType 0 and PrintPort 9, the text printout is written as a file in
			// PathExport, named after the number with slashes replaced.
			string dir = Path.Combine(Path.GetTempPath(), "print-port9");
			Directory.CreateDirectory(dir);
			COptions.PathExport = dir;
			COptions.PrintType = 0;
			COptions.PrintPort = 9;
			COptions.PrtFast = 1;
			Pick(XLst.frm, "advMain", "DocNr", nr);
			Dialogs.Expect(DialogResult.Yes);
			Press(XLst.frm, 3);

			string file = Path.Combine(dir, nr.Replace('/', '_') + ".txt");
			// The file is read in code page 1250 and removed afterwards.
			Assert.Contains("FAKTURA VAT", File.ReadAllText(file, System.Text.Encoding.GetEncoding(1250)));
			File.Delete(file);
		}

		[Fact]
		public void StatusButtonTogglesTheSentFlag()
		{
			string nr = Invoice();
			Pick(XLst.frm, "advMain", "DocNr", nr);
			Dialogs.Expect(DialogResult.Yes);
			// Button 10 flips Status between 0 and 1, asking each time.
			Press(XLst.frm, 10);
			Assert.Equal(1, CBase.GetRecordInt("SELECT Status FROM Doc WHERE DocNr='" + nr + "'"));
			Pick(XLst.frm, "advMain", "DocNr", nr);
			Dialogs.Expect(DialogResult.Yes);
			Press(XLst.frm, 10);
			Assert.Equal(0, CBase.GetRecordInt("SELECT Status FROM Doc WHERE DocNr='" + nr + "'"));
		}

		/// <summary>
		/// The line moves stock before the document is saved (WZ 10 - 4 = 6, PW 10 + 4 = 14);
		/// leaving with button 1 and a Yes deletes the document and puts A1 back to 10.
		/// </summary>
		[Theory]
		[InlineData("cmnuWZ", 6)]
		[InlineData("cmnuPW", 14)]
		public void LeavingANewDocumentWithoutSavingRemovesItAndItsStock(string menu, int stock)
		{
			NewDoc(menu);
			PickCustomer("K1");
			Line(7, "A1", 4);
			Assert.Equal(stock, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
			Dialogs.Expect(DialogResult.Yes);
			Press(XDoc.frm, 1);

			Assert.False(XDoc.frm.Visible);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc"));
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Roz"));
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void GrossButtonShowsLinePricesWithVat()
		{
			NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 1);
			AdvancedList adv = List(XDoc.frm, "advMain");
			// Button 14 switches the price column between gross and net: 10.00 x 1.23 = 12.30, and
			// pressed again back to 10.00.
			Press(XDoc.frm, 14);
			Assert.Equal(12.30m, Convert.ToDecimal(adv.DataRows[0][3]));
			Press(XDoc.frm, 14);
			Assert.Equal(10.00m, Convert.ToDecimal(adv.DataRows[0][3]));
		}

		[Fact]
		public void HistoryShowsWhatTheCustomerBought()
		{
			Invoice();
			NewDoc("cmnuFV");
			PickCustomer("K1");
			// Button 15 opens the history of the document's customer, whose name fills
			// labelKlient.
			Press(XDoc.frm, 15);

			Assert.True(XHis.frm.Visible);
			Assert.Equal("Sklep", ((Label)Field(XHis.frm, "labelKlient")).Text);
			((ComboBox)Field(XHis.frm, "cmbMain")).SelectedIndex = 0;
			((TextBox)Field(XHis.frm, "txtSelect")).Text = "A1";
			// FHis keeps its rows in the private data list of smartMain; the A1 filter finds the
			// one line of the saved invoice, quantity 3, while the new empty document adds none.
			typeof(FHis).GetMethod("btnOK_Click", Any).Invoke(XHis.frm, new object[] { null, EventArgs.Empty });
			System.Collections.Generic.List<object[]> rows = (System.Collections.Generic.List<object[]>)Field(Field(XHis.frm, "smartMain"), "data");
			Assert.Single(rows);
			Assert.Equal(3m, Convert.ToDecimal(rows[0][3]));
		}

		[Fact]
		public void DocumentNumberCanBeChangedWhenAllowed()
		{
			// DocNrChange 1 lets buttonDocNr rename the open document; after the Yes the lines,
			// receivable and balance all move to FV/77/X and the old number is gone.
			COptions.DocNrChange = 1;
			string nr = NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 1);
			((TextBox)Field(XDoc.frm, "txtDocNr")).Text = "FV/77/X";
			Dialogs.Expect(DialogResult.Yes);
			Click(XDoc.frm, "buttonDocNr");
			Press(XDoc.frm, 0);

			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc WHERE DocNr='" + nr + "'"));
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='FV/77/X'"));
			// 1 x 10.00 at 23% = 12.30.
			Assert.Equal(12.30m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/77/X'"));
			Assert.Equal(12.30m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void HeaderDiscountRoundsTheUnitPriceBeforeQuantityAndVat()
		{
			NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 3);
			Line(7, "A2", 3);
			((Resco.Controls.NumericUpDown.NumericUpDown)Field(XDoc.frm, "nudDocRabat")).Value = 10;
			Dialogs.Expect(DialogResult.Yes);
			// buttonRabat, after the Yes, writes the header discount of 10 into the Rabat of both
			// lines.
			Click(XDoc.frm, "buttonRabat");
			string nr = XDoc.frm.DocNr;
			Press(XDoc.frm, 0);

			Assert.Equal(2, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE Rabat=10 AND DocNr='" + nr + "'"));
			// A1: 9.00 x 3 = 27.00, +23% = 33.21; A2: 3.33 less 10% is 3.00 (not 2.997), x 3 = 9.00, +8% = 9.72
			Assert.Equal(42.93m, CBase.ExecuteDecimal("SELECT Brutto FROM Doc WHERE DocNr='" + nr + "'"));
			// Before discount: 30.00 + 9.99 = 39.99 net and 36.90 + 10.79 = 47.69 gross; after it
			// 27.00 + 9.00 = 36.00 net.
			Assert.Equal("Netto/Brutto: 39.99/47.69 zł\nPo rabacie: 36.00/42.93 zł", CBase.RecordSumDoc(nr));
		}

		[Fact]
		public void CollectiveInvoiceSumsTheMarkedInvoices()
		{
			Invoice();
			Invoice();
			// A WZ has the same running number (DocId 1) as the first invoice; its lines stay out.
			NewDoc("cmnuWZ");
			PickCustomer("K1");
			Line(7, "A1", 1);
			Press(XDoc.frm, 0);
			NewDoc("cmnuFF");
			// Only the two invoices are listed; the WZ is not.
			Assert.Equal(2, List(XZbr.frm, "advMain").DataRows.Count);
			Click(XZbr.frm, "menuSelectAll");
			Dialogs.Expect(DialogResult.Yes);
			Press(XZbr.frm, 0);

			string nr = XDoc.frm.DocNr;
			Assert.True(XDoc.frm.Visible);
			// The merged document takes the next FV number, 00003, and sums each article: A1 3 + 3
			// = 6, A2 2 + 2 = 4.
			Assert.Equal("FV/00003/" + Yy + "/P01", nr);
			Assert.Equal(6m, CBase.ExecuteDecimal("SELECT Ilosc FROM Pos WHERE DocNr='" + nr + "' AND Kod='A1'"));
			Assert.Equal(4m, CBase.ExecuteDecimal("SELECT Ilosc FROM Pos WHERE DocNr='" + nr + "' AND Kod='A2'"));
		}

		[Fact]
		public void CollectiveInvoiceOpenedAgainStartsWithNoInvoiceMarked()
		{
			Invoice();
			NewDoc("cmnuFF");
			Pick(XZbr.frm, "advMain", "DocNr", "FV/00001/" + Yy + "/P01");
			Click(XZbr.frm, "menuSelect");
			// Button 1 leaves the form with one invoice marked before it is opened again through
			// the menu.
			Press(XZbr.frm, 1);
			NewDoc("cmnuFF");

			Assert.Equal(2, ((ComboBox)Field(XZbr.frm, "comboCst")).Items.Count);
			// With nothing marked, the Yes is followed by the message checked below, answered with
			// OK, and no document is added beside the invoice.
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Press(XZbr.frm, 0);
			Assert.Contains("Wybierz faktury!", Dialogs.Seen);
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc"));
		}

		[Fact]
		public void CollectiveInvoiceListsTheInvoicesOfACustomerWithASecondName()
		{
			// With its trailing space, K2's Nazwa joined to Nazwa2 reads "Sklep Pod Lipą", apart
			// from K1's "Sklep".
			Sql("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,Miasto,Nip,Saldo,Rabat,PlTyp,PlTrm,LimitKredytu) VALUES ('K2','Sklep ','Pod Lipą','Polna 2','Opole','',0,0,1,14,0)");
			Invoice();
			string nr = NewDoc("cmnuFV");
			PickCustomer("K2");
			Line(7, "A1", 1);
			Press(XDoc.frm, 0);
			// LoadDoc is called directly, without the menu.
			XZbr.frm.LoadDoc();

			((ComboBox)Field(XZbr.frm, "comboCst")).SelectedItem = "Sklep Pod Lipą";

			// Filtering on the joined name leaves K2's invoice alone.
			AdvancedList adv = List(XZbr.frm, "advMain");
			Assert.Single(adv.DataRows);
			Assert.Equal(nr, adv.DataRows[0]["DocNr"]);
		}

		[Fact]
		public void CollectiveInvoiceMergesOnlyTheInvoicesMarkedInTheListShown()
		{
			Sql("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,Miasto,Nip,Saldo,Rabat,PlTyp,PlTrm,LimitKredytu) VALUES ('K2','Nowak','','Polna 2','Opole','',0,0,1,14,0)");
			Invoice();
			NewDoc("cmnuFV");
			PickCustomer("K2");
			Line(7, "A1", 1);
			Press(XDoc.frm, 0);
			NewDoc("cmnuFF");
			Click(XZbr.frm, "menuSelectAll");
			// The filter leaves only Nowak's invoice listed; K1's, marked before, is not merged.
			((ComboBox)Field(XZbr.frm, "comboCst")).SelectedItem = "Nowak";
			Assert.Single(List(XZbr.frm, "advMain").DataRows);
			Click(XZbr.frm, "menuSelectAll");
			Dialogs.Expect(DialogResult.Yes);
			Press(XZbr.frm, 0);

			string nr = XDoc.frm.DocNr;
			// Only Nowak's single A1 is merged; K1's A2 never appears.
			Assert.Equal(1m, CBase.ExecuteDecimal("SELECT Ilosc FROM Pos WHERE DocNr='" + nr + "' AND Kod='A1'"));
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='" + nr + "' AND Kod='A2'"));
		}

		[Fact]
		public void StockControlAsksBeforeSellingBelowStockAndSkipsOrdersWithMagZK()
		{
			NewDoc("cmnuFV");
			PickCustomer("K1");
			// A2 has 5 in stock; selling 7 asks first, and the No drops the line without touching
			// stock.
			Dialogs.Expect(DialogResult.No);
			Line(7, "A2", 7);
			Assert.Contains("Sprzedaż poniżej stanu. Kontynuować?", Dialogs.Seen);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos"));
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A2'"));

			// With MagZK 1 the order takes the line while A2's stock stays at 5.
			COptions.MagZK = 1;
			NewDoc("cmnuZK");
			PickCustomer("K1");
			Dialogs.Expect(DialogResult.Yes);
			Line(7, "A2", 7);
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos"));
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A2'"));
		}

		[Fact]
		public void CreditLimitCountsOpenDocumentsOnceAndAsksBeforeGoingOver()
		{
			// K1 may owe 40: the first invoice of 36.90 fits, the second adds 12.30 for 49.20, so
			// saving asks and the No keeps the document open.
			Sql("UPDATE Cst SET LimitKredytu=40 WHERE Kod='K1'");
			NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 3);
			Press(XDoc.frm, 0);
			Assert.False(XDoc.frm.Visible);
			Assert.Equal(36.90m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));

			NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 1);
			Dialogs.Expect(DialogResult.No);
			Press(XDoc.frm, 0);
			Assert.True(XDoc.frm.Visible);
			Assert.StartsWith("Klient przekroczył limit kredytu.", Dialogs.Seen[Dialogs.Seen.Count - 1]);
		}

		[Fact]
		public void NumbersRunPerTypeAndYearOrPerMonth()
		{
			// A date in another month of the same year: February when today is in January,
			// otherwise the month before.
			DateTime other = DateTime.Today.Month == 1 ? DateTime.Today.AddMonths(1) : DateTime.Today.AddMonths(-1);
			Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status) VALUES ('FV/X',2000,4,0,'P01'," + CTools.GetDate(other) + ",0)");
			// Per-year numbering counts FV/X's DocId 4, giving 00005; WZ runs on its own from
			// 00001.
			Assert.Equal("FV/00005/" + Yy + "/P01", NewDoc("cmnuFV"));
			Assert.Equal("WZ/00001/" + Yy + "/P01", NewDoc("cmnuWZ"));

			COptions.NrMonth = 1;
			string month = DateTime.Today.ToString("MM") + "/" + DateTime.Today.Year;
			// Per-month numbering puts month and year in the number; this month already holds FV
			// 00005, giving 00006.
			Assert.Equal("FV/00006/" + month + "/P01", NewDoc("cmnuFV"));
			Sql("DELETE FROM Doc WHERE DocNr<>'FV/X'");
			// With only FV/X left, from another month, the current month starts again at 00001.
			Assert.Equal("FV/00001/" + month + "/P01", NewDoc("cmnuFV"));
		}

		[Fact]
		public void DeletingALineGivesBackTheStockOfAllTheDocumentsLinesOfItsArticle()
		{
			// One article on two lines (different prices), as a collective invoice holds it; the
			// 3 + 2 sold are off the stock. Usuń on the document and in the item picker alike.
			Sql("UPDATE Art SET Stan=5");
			foreach (string nr in new string[] { "FV/1", "FV/2", "ZK/1" })
			{
				// All three documents use DocId 1; FV/1 and ZK/1 (DocTyp 2) hold A1 and FV/2 holds
				// A2, each article starting at 5 in stock.
				Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status,Cst,PlTyp,PlTrm) VALUES (@p0,2000,1,@p1,'P01',@p2,0,'K1',1,14)", nr, nr == "ZK/1" ? 2 : 0, DateTime.Today);
				Sql("INSERT INTO Roz (Kod,DocNr,DtaWyst,DtaTerm,Saldo,Rozl,PlTyp,NrOdw) VALUES ('K1',@p0,@p1,@p1,0,0,1,'')", nr, DateTime.Today);
				Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Rabat,Vat,Netto) VALUES (@p0,1,@p1,'','','szt',3,0,23,10.00)", nr, nr == "FV/2" ? "A2" : "A1");
				Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Rabat,Vat,Netto) VALUES (@p0,1,@p1,'','','szt',2,0,23,9.00)", nr, nr == "FV/2" ? "A2" : "A1");
			}

			XDoc.frm.LoadDoc(0, "FV/1", CEnums.EnumOpStatus.EDIT);
			Pick(XDoc.frm, "advMain", "Kod", "A1");
			Dialogs.Expect(DialogResult.Yes);
			Press(XDoc.frm, 9);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='FV/1'"));
			// Deleting one A1 line removed both lines of the article and gave back 3 + 2: 5 + 5 =
			// 10.
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));

			XDoc.frm.LoadDoc(0, "FV/2", CEnums.EnumOpStatus.EDIT);
			Press(XDoc.frm, 8);
			Pick(XArt.frm, "advMain", "Kod", "A2");
			Dialogs.Expect(DialogResult.Yes);
			// The picker's delete does the same for A2 on FV/2.
			Call(XArt.frm, "cmnuItmDel_Click", null, EventArgs.Empty);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='FV/2'"));
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A2'"));

			// With MagZK an order moves no stock, so deleting its line gives none back.
			COptions.MagZK = 1;
			XDoc.frm.LoadDoc(2, "ZK/1", CEnums.EnumOpStatus.EDIT);
			Pick(XDoc.frm, "advMain", "Kod", "A1");
			Dialogs.Expect(DialogResult.Yes);
			Press(XDoc.frm, 9);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='ZK/1'"));
			// A1 stays at 10 though both ZK/1 lines are gone.
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void HistoryOpensOnTheWholeCurrentMonth()
		{
			DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			// One document on the last day of this month and one on the first day of the next;
			// only the first falls in the opening range.
			Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status,Cst) VALUES ('FV/1',2000,1,0,'P01',@p0,0,'K1')", first.AddMonths(1).AddDays(-1));
			Sql("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Status,Cst) VALUES ('FV/2',2000,2,0,'P01',@p0,0,'K1')", first.AddMonths(1));
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Ilosc,Vat,Netto,Rabat) VALUES ('FV/1',1,'A1',3,23,10.00,0)");
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Ilosc,Vat,Netto,Rabat) VALUES ('FV/2',2,'A1',1,23,10.00,0)");

			XHis.frm.LoadDoc("K1");
			((ComboBox)Field(XHis.frm, "cmbMain")).SelectedIndex = 0;
			((TextBox)Field(XHis.frm, "txtSelect")).Text = "A1";
			Call(XHis.frm, "btnOK_Click", null, EventArgs.Empty);
			System.Collections.Generic.List<object[]> rows = (System.Collections.Generic.List<object[]>)Field(Field(XHis.frm, "smartMain"), "data");
			Assert.Single(rows);
			Assert.Equal("FV/1", rows[0][1]);
		}

		[Fact]
		public void PurchaseSwitchedToCashClearsItsPayableFromTheBalance()
		{
			string nr = NewDoc("cmnuFZ");
			PickCustomer("K1");
			Line(7, "A1", 2);
			Press(XDoc.frm, 0);
			// 2 x 8.00 at 23% = 19.68 owed to the customer
			Assert.Equal(19.68m, CBase.ExecuteDecimal("SELECT Rozl FROM Roz WHERE DocNr='" + nr + "'"));
			// The customer's balance goes below zero by the same amount.
			Assert.Equal(-19.68m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));

			Pick(XLst.frm, "advMain", "DocNr", nr);
			Press(XLst.frm, 7);
			((ComboBox)Field(XDoc.frm, "cmbDocPay")).SelectedIndex = 0;
			((Resco.Controls.NumericUpDown.NumericUpDown)Field(XDoc.frm, "nudDocTerm")).Value = 0;
			// The first payment type with a 0-day term, saved, clears Rozl and brings the balance
			// back to 0.
			Press(XDoc.frm, 0);

			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Rozl FROM Roz WHERE DocNr='" + nr + "'"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void ItemPickerTakesTheVatOfTheSelectedLineForGross()
		{
			NewDoc("cmnuFV");
			PickCustomer("K1");
			Line(7, "A1", 1);
			Press(XDoc.frm, 7);
			Click(XArt.frm, "buttonSearch");
			Press(XArt.frm, 8);
			Pick(XArt.frm, "advMain", "Kod", "A2");
			// A2 is picked before A1, so txtBrutto must use A1's 23% rather than A2's 8%: 10.00 x
			// 1.23 = 12.30, not 10.80.
			Pick(XArt.frm, "advMain", "Kod", "A1");
			TextBox brutto = (TextBox)Field(XArt.frm, "txtBrutto");
			Assert.Equal(12.30m, CTools.GetDecimal(brutto.Text));
			brutto.Text = "24.60";
			// Leaving txtBrutto turns the typed gross back into net: 24.60 / 1.23 = 20.00.
			Call(XArt.frm, "txtBrutto_LostFocus", null, EventArgs.Empty);
			Click(XArt.frm, "buttonAdd");
			Press(XArt.frm, 0);

			Assert.Equal(20.00m, CBase.ExecuteDecimal("SELECT Netto FROM Pos WHERE Kod='A1'"));
		}

		[Fact]
		public void ChangedNumberKeepsTheCashSlipsThatSettleTheDocument()
		{
			string nr = Invoice();
			Pick(XLst.frm, "advMain", "DocNr", nr);
			Press(XLst.frm, 7);
			Dialogs.Expect(DialogResult.Yes);
			Press(XDoc.frm, 12);
			Press(XKpw.frm, 0);
			// The cash slip has settled the invoice before the number changes.
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));

			COptions.DocNrChange = 1;
			Pick(XLst.frm, "advMain", "DocNr", nr);
			Press(XLst.frm, 7);
			((TextBox)Field(XDoc.frm, "txtDocNr")).Text = "FV/77/X";
			Dialogs.Expect(DialogResult.Yes);
			Click(XDoc.frm, "buttonDocNr");
			Press(XDoc.frm, 0);
			// The settlement follows the renamed document, so its Roz row and the balance stay at
			// 0.
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/77/X'"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));

			Pick(XLst.frm, "advMain", "DocNr", "FV/77/X");
			Dialogs.Expect(DialogResult.Yes);
			// Deleting under the new number leaves no Roz row at all and the balance at 0.
			Press(XLst.frm, 8);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc"));
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Roz"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}
	}
}
