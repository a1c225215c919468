/*
 * Drives the sales forms end to end: customers, open items, cash slips (KP for sales, KW for
 * purchases) and articles. Each test seeds rows with SQL through AddCst, AddArt and AddCreditDoc,
 * then runs the shared form instances (XCst.frm, XRoz.frm, XKpw.frm, XDoc.frm, XArt.frm and
 * others) by calling their handlers and pressing their toolbar buttons. It checks the outcome in
 * the database and in the lists. Answers to message boxes are queued in Dialogs before the step
 * that raises them, and Dialogs.Seen records the texts shown. The forms persist across tests, so a
 * test that changes a view or filter sets it back before it ends.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Resco.Controls.AdvancedList;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// Cash, customers and articles, run through the forms as the main screen opens them.
	/// </summary>
	public class SalesTests : ProgramTest
	{

		/// <summary>
		/// Passes the form itself as the sender with empty event args, so a handler that reads or
		/// casts its sender sees the form.
		/// </summary>
		static void Click(Form f, string handler)
		{
			Call(f, handler, f, EventArgs.Empty);
		}

		/// <summary>
		/// Counts the data rows the named AdvancedList field holds after its last load, which is
		/// what the list shows.
		/// </summary>
		static int Rows(Form f, string list)
		{
			return Field<AdvancedList>(f, list).DataRows.Count;
		}

		static void AddCst(string kod, string nazwa)
		{
			// Only the code and name vary; @p0 and @p1 bind to them in that order. Balance,
			// discount, payment type, term and credit limit start at zero, and the address fields
			// are fixed.
			Sql("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,PKod,Miasto,Nip,Saldo,Rabat,PlTyp,PlTrm,Tel,Fax,Email,Uwagi,LimitKredytu) VALUES (@p0,@p1,'','Polna 1','00-001','Kraków','123',0,0,0,0,'','','','',0)", kod, nazwa);
		}

		static void AddArt(string kod, string nazwa, string grupa, decimal cena, decimal zakup, string ean)
		{
			// Stock is always seeded as 10, VAT as 23 and unit as 'szt.'. ArticlePreviewAddsNoLine
			// relies on the stock of 10 being unchanged.
			Sql("INSERT INTO Art (Img,Kod,Nazwa,Grupa,Sww,Cena,Zakup,Stan,Opa,Jm,Vat,Ean,Uwagi) VALUES (-1,@p0,@p1,@p2,'',@p3,@p4,10,1,'szt.',23,@p5,'')", kod, nazwa, grupa, cena, zakup, ean);
		}

		// A credit document as the document form leaves it: one line, its Roz row open for the
		// gross and the customer's balance (FZ, type 4, is open in Rozl and counts against it).
		static void AddCreditDoc(int typ, string nr, string cst, decimal netto)
		{
			// For example, netto 100 gives brutto 123.00. Rounding to two places keeps Doc.Brutto,
			// the Roz row and the customer balance equal to the cent.
			decimal brutto = Math.Round(netto * 1.23m, 2);
			// Zaplata starts at 0, so any payment later shows up as a change. DocId is always 1,
			// and payment type 2 with a 14-day term is fixed.
			Sql("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Pos,DocReal,DocNa,PlTyp,PlTrm,Rabat,Cst,CstName,Uwagi,Brutto,Zaplata,DocRef,Status) VALUES (@p0,@p1,2024,1,'JK',@p2,0,0,0,2,14,0,@p3,'',  '',@p4,0,'',0)", typ, nr, DateTime.Today, cst, brutto);
			// The line always uses article code 'A1', which is why
			// ArticleDeleteIsRefusedWhileDocumentsUseIt finds A1 in use.
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Vat,Netto,Rabat) VALUES (@p0,1,'A1','Art','','szt.',1,23,@p1,0)", nr, netto);
			// For a sale (type 0), netto 100 gives Saldo 123 and Rozl 0. For type 4 it gives Saldo
			// 0 and Rozl 123. The issue and due dates are both today.
			Sql("INSERT INTO Roz (Kod,DocNr,DtaWyst,DtaTerm,Saldo,Rozl,PlTyp,NrOdw) VALUES (@p0,@p1,@p2,@p2,@p3,@p4,2,'')", cst, nr, DateTime.Today, typ == 4 ? 0 : brutto, typ == 4 ? brutto : 0);
			// Moves the balance by +123 for a sale and by -123 for type 4. AddCst must run first,
			// or the UPDATE matches no customer and the balance assertions fail.
			Sql("UPDATE Cst SET Saldo=Saldo+@p0 WHERE Kod=@p1", typ == 4 ? -brutto : brutto, cst);
		}

		// Klienci -> Rozliczenia -> KP/KW for the open item, with the amount typed in, then OK.
		static void PayOpenItem(string cst, string doc, decimal amount, params DialogResult[] answers)
		{
			// The list is loaded and shown, then the search runs with an empty filter so advMain
			// holds the customers before Pick looks for the code.
			XCst.frm.LoadDoc();
			XCst.frm.Show();
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, cst);
			// The Yes queued before the button on XRoz answers the first box shown when the slip
			// is started for the picked item.
			Press(XCst.frm, 7);
			Pick(XRoz.frm, "advMain", 1, doc);
			Dialogs.Expect(DialogResult.Yes);
			Press(XRoz.frm, 2);
			// The amount is set straight on the numeric control, so no keystrokes or validation on
			// entry are involved.
			Field<Resco.Controls.NumericUpDown.NumericUpDown>(XKpw.frm, "nudKwota").Value = amount;
			// Any extra answers are queued for boxes the OK press may raise, such as the
			// over-payment question in PartialPaymentsSettleTheItemOnlyUpToWhatIsOpen.
			Dialogs.Expect(answers);
			Press(XKpw.frm, 0);
		}

		/// <summary>
		/// Paying 50 of the 123 gross leaves 73 open on the invoice. The KP's own Roz row (NrOdw
		/// 'FV/1') carries the 50, both documents record Zaplata 50, and the customer owes 73.
		/// </summary>
		[Fact]
		public void KpForAnOpenInvoiceSettlesItInRozAndTheBalance()
		{
			AddCst("K1", "Kowalski");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			PayOpenItem("K1", "FV/1", 50m);
			AssertNoSurprise();
			// The slip form closes only when the save went through.
			Assert.False(XKpw.frm.Visible);
			Assert.Equal(73m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/1'"));
			Assert.Equal(50m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE NrOdw='FV/1'"));
			Assert.Equal(50m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/1'"));
			Assert.Equal(50m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocTyp=5 AND Cst='K1'"));
			Assert.Equal(73m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
			// The footer of the settlements list shows the remaining 73 after the list reloads.
			Assert.Equal(73m, Field<AdvancedList>(XRoz.frm, "advMain").FooterRow[0]);
		}

		/// <summary>
		/// Sets the Text of the named control directly, without the keyboard events that TypeKeys
		/// sends.
		/// </summary>
		static void Type(Form f, string box, string text)
		{
			Field<Control>(f, box).Text = text;
		}

		// Types text as the keyboard does: a WM_CHAR a character, to the control's window procedure.
		static void TypeKeys(Control c, string text)
		{
			// Sends one message 0x0102 per character with the character code as wParam, through
			// Control.WndProc found by reflection with the base class's Any flags. Reading
			// c.Handle creates the window if it does not exist yet.
			foreach (char ch in text)
				typeof(Control).GetMethod("WndProc", Any).Invoke(c, new object[] { Message.Create(c.Handle, 0x0102, (IntPtr)ch, IntPtr.Zero) });
		}

		/// <summary>
		/// Sets the Value of the named NumericUpDown directly.
		/// </summary>
		static void SetNud(Form f, string nud, decimal v)
		{
			Field<Resco.Controls.NumericUpDown.NumericUpDown>(f, nud).Value = v;
		}

		/// <summary>
		/// The first payment of 50 leaves 73 open, and the second payment of 80 would overpay the
		/// invoice.
		/// </summary>
		[Fact]
		public void PartialPaymentsSettleTheItemOnlyUpToWhatIsOpen()
		{
			AddCst("K1", "Kowalski");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			PayOpenItem("K1", "FV/1", 50m);
			// 80 exceeds the 73 still open: refused, and on Yes the amount is cut to 73.
			PayOpenItem("K1", "FV/1", 80m, DialogResult.Yes);
			// After the refusal the slip stays open and nothing is written; the invoice is still
			// 73 open.
			Assert.True(XKpw.frm.Visible);
			Assert.Equal(73m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/1'"));
			// No box is expected now: the amount was cut to 73, so the second OK saves it.
			Dialogs.Expect();
			Press(XKpw.frm, 0);
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/1'"));
			// The two KP rows sum to 50 + 73 = 123, which is the full gross, so the invoice is
			// paid and the customer is at 0.
			Assert.Equal(123m, CBase.ExecuteDecimal("SELECT SUM(Saldo) FROM Roz WHERE NrOdw='FV/1'"));
			Assert.Equal(123m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocNr='FV/1'"));
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
			// With nothing open, the settlements list reloads empty.
			Assert.Equal(0, Rows(XRoz.frm, "advMain"));
		}

		/// <summary>
		/// A purchase is settled by a KW, which is stored as DocTyp 6. Its open amount lives in
		/// Rozl, not Saldo.
		/// </summary>
		[Fact]
		public void KwForAnOpenPurchaseSettlesItInRozAndTheBalance()
		{
			AddCst("K1", "Kowalski");
			AddCreditDoc(4, "FZ/1", "K1", 100m);
			PayOpenItem("K1", "FZ/1", 23m);
			Assert.Equal(6, CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr LIKE 'KW%'"));
			// Rozl 123 - 23 = 100 on the purchase, and the KW's Roz row holds the 23 in Rozl.
			Assert.Equal(100m, CBase.ExecuteDecimal("SELECT Rozl FROM Roz WHERE DocNr='FZ/1'"));
			Assert.Equal(23m, CBase.ExecuteDecimal("SELECT Rozl FROM Roz WHERE NrOdw='FZ/1'"));
			// The customer balance was -123 and the payment of 23 brings it to -100.
			Assert.Equal(-100m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void KpForTheOpenDocumentFromItsForm()
		{
			AddCst("K1", "Kowalski");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			XDoc.frm.LoadDoc(0, "FV/1", CEnums.EnumOpStatus.EDIT);
			Dialogs.Expect(DialogResult.Yes);
			// Button 12 on the document form, after a Yes, opens the slip form for the open
			// document.
			Press(XDoc.frm, 12);
			Assert.True(XKpw.frm.Visible);
			SetNud(XKpw.frm, "nudKwota", 23m);
			Press(XKpw.frm, 0);
			// 123 - 23 = 100 stays open on the invoice and on the customer.
			Assert.Equal(100m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='FV/1'"));
			Assert.Equal(100m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void KpSaveStaysBehindTheLicenceAndCancelDropsTheNewSlip()
		{
			AddCst("K1", "Kowalski");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			// An amount of 0 is refused. The queued OK acknowledges the message and the slip form
			// stays open.
			PayOpenItem("K1", "FV/1", 0m, DialogResult.OK);
			Assert.Contains("Wprowadź wartość > 0 dla pola Kwota!", Dialogs.Seen);
			// The type-5 row reads an empty customer and note at this point.
			Assert.Equal("", CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocTyp=5"));
			Assert.Equal("", CBase.GetRecordStr("SELECT Uwagi FROM Doc WHERE DocTyp=5"));
			SetNud(XKpw.frm, "nudKwota", 10m);
			Dialogs.Expect(DialogResult.OK);
			// Button 1 saves. The save is blocked by the message below, so no KP settlement row
			// appears.
			Press(XKpw.frm, 1);
			Assert.Contains("Wersja demonstracyjna!\nBrak możliwości zapisu dokumentu.", Dialogs.Seen);
			Assert.Equal(0m, CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE NrOdw='FV/1'"));
			Dialogs.Expect(DialogResult.Yes);
			// Button 2 cancels. The queued Yes confirms, and the new slip is removed with no Doc
			// or Roz row left behind.
			Press(XKpw.frm, 2);
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Doc WHERE DocTyp=5"));
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Roz WHERE NrOdw='FV/1'"));
			// The customer balance stays at the full 123.
			Assert.Equal(123m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void UnlinkedKpTakesTheCustomerPickedInKlienci()
		{
			AddCst("K1", "Kowalski");
			AddCst("K2", "Nowak");
			AddCreditDoc(0, "FV/1", "K2", 100m);
			// The invoice's customer list was opened and left without a pick.
			XDoc.frm.LoadDoc(0, "FV/1", CEnums.EnumOpStatus.EDIT);
			// Opens and leaves the invoice's customer list, so that pick state belongs to FV/1.
			// The test then checks that this state does not leak into the KP.
			Press(XDoc.frm, 11);
			Press(XCst.frm, 1);
			XLst.frm.LoadDoc();
			// Starts a KP from the document list's context menu, so it is not linked to any
			// invoice.
			Click(XLst.frm, "cmnuKP_Click");
			// Button 6 on the slip form opens the customer list for the slip.
			Press(XKpw.frm, 6);
			Assert.True(XCst.frm.Visible);
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			Press(XCst.frm, 0);
			SetNud(XKpw.frm, "nudKwota", 15m);
			Press(XKpw.frm, 0);
			Assert.Equal("K1", CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocTyp=5"));
			Assert.Equal(15m, CBase.ExecuteDecimal("SELECT Zaplata FROM Doc WHERE DocTyp=5"));
			// The slip's Roz row is marked with NrOdw 'Niepowiazany' instead of an invoice number.
			Assert.Equal("Niepowiazany", CBase.GetRecordStr("SELECT NrOdw FROM Roz WHERE DocNr LIKE 'KP%'"));
			Assert.Equal("K2", CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='FV/1'"));
			// The earlier invoice keeps customer K2 in both Doc and Roz: the pick for the slip did
			// not reach it.
			Assert.Equal("K2", CBase.GetRecordStr("SELECT Kod FROM Roz WHERE DocNr='FV/1'"));
		}

		[Fact]
		public void CustomerPickedForADocumentIsStoredWithItsOwnName()
		{
			AddCst("K1", "Kowalski");
			AddCst("K2", "Nowak");
			AddCreditDoc(0, "FV/1", "K2", 100m);
			// CstName is set to the old customer's name first, so the assertion below proves the
			// name is rewritten from the newly picked customer.
			Sql("UPDATE Doc SET CstName='Nowak'");
			XDoc.frm.LoadDoc(0, "FV/1", CEnums.EnumOpStatus.EDIT);
			Press(XDoc.frm, 11);
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			Press(XCst.frm, 0);
			Assert.Equal("K1", CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='FV/1'"));
			Assert.Equal("Kowalski", CBase.GetRecordStr("SELECT CstName FROM Doc WHERE DocNr='FV/1'"));
		}

		[Fact]
		public void CustomerPickedForADocumentWithoutOneLeavesTheDocumentPickedForEarlier()
		{
			AddCst("K1", "Kowalski");
			AddCst("K2", "Nowak");
			AddCreditDoc(0, "FV/1", "K2", 100m);
			// FV/2 is created with an empty customer code.
			AddCreditDoc(0, "FV/2", "", 100m);
			// FV/1's customer list was opened and left without a pick.
			XDoc.frm.LoadDoc(0, "FV/1", CEnums.EnumOpStatus.EDIT);
			Press(XDoc.frm, 11);
			Press(XCst.frm, 1);
			// FV/2 has no customer, so opening it opens Klienci.
			XDoc.frm.LoadDoc(0, "FV/2", CEnums.EnumOpStatus.EDIT);
			Assert.True(XCst.frm.Visible);
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			Press(XCst.frm, 0);
			// The pick fills the open document's customer list with K1.
			Assert.Equal("K1", Field<AdvancedList>(XDoc.frm, "advCst").DataRows[0][0]);
			// FV/1, whose customer list was left earlier, keeps K2.
			Assert.Equal("K2", CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='FV/1'"));
			Assert.Equal("K2", CBase.GetRecordStr("SELECT Kod FROM Roz WHERE DocNr='FV/1'"));
		}

		[Fact]
		public void CustomerAndCashFormsKeepSmallIconsOnALowResolutionScreen()
		{
			// Covers these four form types.
			foreach (Type t in new Type[] { typeof(FCst), typeof(FKpw), typeof(FRoz), typeof(FZbr) })
			{
				// The scale is set to 2 before each constructor because constructing a form leaves
				// it at 1.
				COptions.AppScale = 2;
				Form f = (Form)Activator.CreateInstance(t);
				Assert.Equal(1, COptions.AppScale);
				// Each form's toolbar uses 16-pixel images after that construction.
				Assert.Equal(16, Field<ToolBar>(f, "tbrMain").ImageList.ImageSize.Width);
				f.Dispose();
			}
		}

		[Fact]
		public void CustomerSearchFindsByPrefixOrInsideWords()
		{
			AddCst("K1", "Hurtownia Kowalski");
			AddCst("K2", "Sklep Nowak");
			XCst.frm.LoadDoc();
			// Index 1 picks the search column; the typed characters below must not change that
			// choice.
			Field<ComboBox>(XCst.frm, "cmbMain").SelectedIndex = 1;
			// Text typed into the search-field combo leaves the picked column, as on the device.
			TypeKeys(Field<ComboBox>(XCst.frm, "cmbMain"), "del");
			Type(XCst.frm, "txtSelect", "Kowal");
			Click(XCst.frm, "btnOK_Click");
			// A prefix search for "Kowal" misses the customer whose name starts with another word,
			// so the list is empty.
			Assert.Equal(0, Rows(XCst.frm, "advMain"));
			// After mnuInStr the search matches inside the name, and the same text finds one row.
			Click(XCst.frm, "mnuInStr_Click");
			Click(XCst.frm, "btnOK_Click");
			Assert.Equal(1, Rows(XCst.frm, "advMain"));
			Pick(XCst.frm, "advMain", 1, "K1");
		}

		static void FillCst(string kod, string nazwa)
		{
			// Every card gets the same address data, so two calls differ only in code and name.
			Type(XCstAdd.frm, "txtKod", kod);
			Type(XCstAdd.frm, "txtNazwa", nazwa);
			Type(XCstAdd.frm, "txtAdres", "Polna 1");
			Type(XCstAdd.frm, "txtPKod", "00-001");
			Type(XCstAdd.frm, "txtMiasto", "Kraków");
			Type(XCstAdd.frm, "txtNip", "123");
		}

		[Fact]
		public void CustomerAddRefusesADuplicateCode()
		{
			XCst.frm.LoadDoc();
			Press(XCst.frm, 3);
			FillCst("K1", "Kowalski");
			// The choices "5%", "14 dni" and index 2 are stored as Rabat 5, PlTrm 14 and PlTyp 2.
			Field<ComboBox>(XCstAdd.frm, "cmbRabat").SelectedItem = "5%";
			Field<ComboBox>(XCstAdd.frm, "cmbDocTerm").SelectedItem = "14 dni";
			Field<ComboBox>(XCstAdd.frm, "cmbDocPay").SelectedIndex = 2;
			Press(XCstAdd.frm, 0);
			Assert.False(XCstAdd.frm.Visible);
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Rabat FROM Cst WHERE Kod='K1'"));
			Assert.Equal(14, CBase.GetRecordInt("SELECT PlTrm FROM Cst WHERE Kod='K1'"));
			Assert.Equal(2, CBase.GetRecordInt("SELECT PlTyp FROM Cst WHERE Kod='K1'"));
			// Tries a second card with the same code K1.
			Press(XCst.frm, 3);
			FillCst("K1", "Nowak");
			Dialogs.Expect(DialogResult.OK);
			Press(XCstAdd.frm, 0);
			Assert.Contains("Powtórzony kod klienta!", Dialogs.Seen);
			// The card stays open with its data after the refusal, and the first customer's name
			// is kept. Button 1 then closes the card.
			Assert.True(XCstAdd.frm.Visible);
			Assert.Equal("Kowalski", CBase.GetRecordStr("SELECT Nazwa FROM Cst WHERE Kod='K1'"));
			Press(XCstAdd.frm, 1);
		}

		[Fact]
		public void CardsStayOpenWhenTheSaveFails()
		{
			// The database refuses any new row, as a full disk would.
			Sql("CREATE TRIGGER Full27 BEFORE INSERT ON Cst BEGIN SELECT RAISE(ABORT,'database or disk is full'); END");
			// Same refusal for articles, so both card types are tested against a failing insert.
			Sql("CREATE TRIGGER Full27a BEFORE INSERT ON Art BEGIN SELECT RAISE(ABORT,'database or disk is full'); END");
			XCst.frm.LoadDoc();
			Press(XCst.frm, 3);
			FillCst("K1", "Kowalski");
			Dialogs.Expect(DialogResult.OK);
			Press(XCstAdd.frm, 0);
			// The card stays open and keeps the typed name after the failed save.
			Assert.True(XCstAdd.frm.Visible);
			Assert.Equal("Kowalski", Field<Control>(XCstAdd.frm, "txtNazwa").Text);
			Press(XCstAdd.frm, 1);

			XArt.frm.LoadDoc();
			Press(XArt.frm, 2);
			Type(XArtAdd.frm, "txtKod", "A1");
			Type(XArtAdd.frm, "txtNazwa", "Mleko");
			Dialogs.Expect(DialogResult.OK);
			Press(XArtAdd.frm, 0);
			Assert.True(XArtAdd.frm.Visible);
			// The error text appears twice in total over the two failed saves.
			Assert.Equal(2, Dialogs.Seen.FindAll(delegate (string t) { return t.Contains("database or disk is full"); }).Count);
			Press(XArtAdd.frm, 1);
		}

		[Fact]
		public void CustomerEditSavesTheCard()
		{
			AddCst("K1", "Kowalski");
			XCst.frm.LoadDoc();
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			// Button 4 opens the picked customer's card filled from the database.
			Press(XCst.frm, 4);
			Assert.Equal("Kowalski", Field<Control>(XCstAdd.frm, "txtNazwa").Text);
			Type(XCstAdd.frm, "txtNazwa", "Kowalski i S-ka");
			// The credit limit is saved from nudLimitKredytowy.
			SetNud(XCstAdd.frm, "nudLimitKredytowy", 500m);
			Press(XCstAdd.frm, 0);
			Assert.Equal("Kowalski i S-ka", CBase.GetRecordStr("SELECT Nazwa FROM Cst WHERE Kod='K1'"));
			Assert.Equal(500m, CBase.ExecuteDecimal("SELECT LimitKredytu FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void CustomerDeleteIsRefusedWhileDocumentsUseIt()
		{
			AddCst("K1", "Kowalski");
			AddCst("K2", "Nowak");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			XCst.frm.LoadDoc();
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			// Yes confirms the delete and OK acknowledges the refusal, because FV/1 uses K1.
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			Press(XCst.frm, 5);
			Assert.Contains("Nie można usunąć! Klient występuje w wystawionych dokumentach.", Dialogs.Seen);
			Pick(XCst.frm, "advMain", 1, "K2");
			Dialogs.Expect(DialogResult.Yes);
			Press(XCst.frm, 5);
			// K2 has no documents, so it is deleted. Only K1 remains, and the list reloads with
			// one row.
			Assert.Equal("K1", CBase.GetRecordStr("SELECT Kod FROM Cst"));
			Assert.Equal(1, Rows(XCst.frm, "advMain"));
		}

		[Fact]
		public void CustomerGroupDiscountIsKeptInRab()
		{
			AddCst("K1", "Kowalski");
			AddArt("A1", "Mleko", "NABIAL", 2m, 1m, "");
			XCst.frm.LoadDoc();
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			Press(XCst.frm, 4);
			// Picks the NABIAL group row in the card's discount list by its first column.
			Pick(XCstAdd.frm, "advMain", 0, "NABIAL");
			SetNud(XCstAdd.frm, "nudRabCst", 7m);
			Click(XCstAdd.frm, "buttonChange_Click");
			Pick(XCstAdd.frm, "advMain", 0, "NABIAL");
			SetNud(XCstAdd.frm, "nudRabCst", 8m);
			// The second change overwrites the first: one Rab row with 8, not two rows.
			Click(XCstAdd.frm, "buttonChange_Click");
			Assert.Equal(8m, CBase.ExecuteDecimal("SELECT Rabat FROM Rab WHERE Kod='NABIAL' AND Cst='K1'"));
			Assert.Equal(1, CBase.GetRecordInt("SELECT COUNT(*) FROM Rab"));
			Assert.Equal(8m, (decimal)Field<AdvancedList>(XCstAdd.frm, "advMain").DataRows[0][1]);
			Press(XCstAdd.frm, 1);
		}

		[Fact]
		public void CustomerDocumentsAreListedInMore()
		{
			AddCst("K1", "Kowalski");
			AddCst("K2", "Nowak");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			AddCreditDoc(0, "FV/2", "K2", 100m);
			XCst.frm.LoadDoc();
			Click(XCst.frm, "btnOK_Click");
			Pick(XCst.frm, "advMain", 1, "K1");
			// Button 8 shows only the documents of the picked customer.
			Press(XCst.frm, 8);
			Assert.True(XCstMore.frm.Visible);
			Assert.Equal(1, Rows(XCstMore.frm, "advMain"));
			Assert.Equal("FV/1", Field<AdvancedList>(XCstMore.frm, "advMain").DataRows[0][0]);
			Press(XCstMore.frm, 0);
		}

		[Fact]
		public void ArticleSearchByNameCodeEanAndGroup()
		{
			AddArt("A1", "Mleko", "NABIAL", 2m, 1m, "590001");
			AddArt("B2", "Chleb", "PIECZYWO", 3m, 2m, "590002");
			AddArt("C3", "Ser mleczny", "NABIAL", 9m, 6m, "590003");
			XArt.frm.LoadDoc();
			ComboBox by = Field<ComboBox>(XArt.frm, "cmbMain");
			by.SelectedIndex = 1;
			Type(XArt.frm, "txtSelect", "mle");
			Click(XArt.frm, "btnOK_Click");
			// Prefix "mle" matches one of the three names, and the match ignores case.
			Assert.Equal(1, Rows(XArt.frm, "advMain"));
			Click(XArt.frm, "mnuInStr_Click");
			Click(XArt.frm, "btnOK_Click");
			// Searching inside names adds the second article whose name contains "mle".
			Assert.Equal(2, Rows(XArt.frm, "advMain"));
			// The in-string mode is toggled back so the code and EAN searches below run as prefix
			// searches.
			Click(XArt.frm, "mnuInStr_Click");
			by.SelectedIndex = 2;
			Type(XArt.frm, "txtSelect", "590002");
			Click(XArt.frm, "btnOK_Click");
			// Index 2 searches by EAN, and "590002" leaves B2 in the list.
			Pick(XArt.frm, "advMain", 1, "B2");
			by.SelectedIndex = 0;
			Type(XArt.frm, "txtSelect", "");
			Field<ComboBox>(XArt.frm, "cmbGrp").SelectedItem = "NABIAL";
			// An empty text with group NABIAL lists both articles of that group.
			Click(XArt.frm, "btnOK_Click");
			Assert.Equal(2, Rows(XArt.frm, "advMain"));
			// The group filter is reset because the form is shared with later tests.
			Field<ComboBox>(XArt.frm, "cmbGrp").SelectedIndex = 0;
		}

		[Fact]
		public void ArticleAddTakesNetAndGrossByVat()
		{
			XArt.frm.LoadDoc();
			Press(XArt.frm, 2);
			Type(XArtAdd.frm, "txtKod", "A1");
			Type(XArtAdd.frm, "txtNazwa", "Mleko");
			Field<ComboBox>(XArtAdd.frm, "cmbVat").SelectedItem = "8%";
			// With VAT 8%, a gross of 5.40 is stored as a net price of 5.40 / 1.08 = 5.00.
			SetNud(XArtAdd.frm, "nudBrutto", 5.40m);
			SetNud(XArtAdd.frm, "nudZakNetto", 4m);
			Type(XArtAdd.frm, "txtEan", "590001");
			Press(XArtAdd.frm, 0);
			Assert.False(XArtAdd.frm.Visible);
			Assert.Equal(5m, CBase.ExecuteDecimal("SELECT Cena FROM Art WHERE Kod='A1'"));
			Assert.Equal(8m, CBase.ExecuteDecimal("SELECT Vat FROM Art WHERE Kod='A1'"));
			Assert.Equal(4m, CBase.ExecuteDecimal("SELECT Zakup FROM Art WHERE Kod='A1'"));
			Assert.Equal("590001", CBase.GetRecordStr("SELECT Ean FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void ArticleEditSavesTheCard()
		{
			AddArt("A1", "Mleko", "NABIAL", 2m, 1m, "");
			XArt.frm.LoadDoc();
			Click(XArt.frm, "btnOK_Click");
			Pick(XArt.frm, "advMain", 1, "A1");
			Press(XArt.frm, 3);
			// A net price of 2 at 23% shows 2.46 gross on the card.
			Assert.Equal(2.46m, Field<Resco.Controls.NumericUpDown.NumericUpDown>(XArtAdd.frm, "nudBrutto").Value);
			Type(XArtAdd.frm, "txtNazwa", "Mleko 2%");
			SetNud(XArtAdd.frm, "nudNetto", 2.5m);
			Press(XArtAdd.frm, 0);
			Assert.Equal("Mleko 2%", CBase.GetRecordStr("SELECT Nazwa FROM Art WHERE Kod='A1'"));
			// Changing the net price to 2.5 keeps the VAT at 23.
			Assert.Equal(2.5m, CBase.ExecuteDecimal("SELECT Cena FROM Art WHERE Kod='A1'"));
			Assert.Equal(23m, CBase.ExecuteDecimal("SELECT Vat FROM Art WHERE Kod='A1'"));
		}

		[Fact]
		public void ArticleDeleteIsRefusedWhileDocumentsUseIt()
		{
			AddArt("A1", "Mleko", "", 2m, 1m, "");
			AddArt("B2", "Chleb", "", 3m, 2m, "");
			AddCst("K1", "Kowalski");
			AddCreditDoc(0, "FV/1", "K1", 100m);
			XArt.frm.LoadDoc();
			Click(XArt.frm, "btnOK_Click");
			Pick(XArt.frm, "advMain", 1, "A1");
			Dialogs.Expect(DialogResult.Yes, DialogResult.OK);
			// Yes confirms the delete and OK acknowledges the refusal: A1 is on AddCreditDoc's
			// line.
			Press(XArt.frm, 4);
			Assert.Contains("Nie można usunąć! Towar występuje w wystawionych dokumentach.", Dialogs.Seen);
			Pick(XArt.frm, "advMain", 1, "B2");
			Dialogs.Expect(DialogResult.Yes);
			Press(XArt.frm, 4);
			Assert.Equal("A1", CBase.GetRecordStr("SELECT Kod FROM Art"));
			Assert.Equal(1, Rows(XArt.frm, "advMain"));
		}

		[Fact]
		public void GroupDiscountIsSetInGrpAndTheGroupPicked()
		{
			AddArt("A1", "Mleko", "NABIAL", 2m, 1m, "");
			XArt.frm.LoadDoc();
			Press(XArt.frm, 2);
			Type(XArtAdd.frm, "txtKod", "C3");
			Type(XArtAdd.frm, "txtNazwa", "Ser");
			Type(XArtAdd.frm, "txtGrupa", "SERY");
			// The typed group is SERY, and btnGrp opens the group list.
			Click(XArtAdd.frm, "btnGrp_Click");
			Assert.True(XGrp.frm.Visible);
			Pick(XGrp.frm, "advMain", 0, "SERY");
			SetNud(XGrp.frm, "nudRabat", 10m);
			Click(XGrp.frm, "buttonChange_Click");
			// A 10% discount for SERY is kept in Grp.
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Rabat FROM Grp WHERE Grupa='SERY'"));
			Pick(XGrp.frm, "advMain", 0, "NABIAL");
			Dialogs.Expect(DialogResult.Yes);
			// Picking NABIAL and confirming returns it to the card and replaces the typed SERY.
			Press(XGrp.frm, 0);
			Assert.Equal("NABIAL", XArtAdd.frm.txtGrupa.Text);
			Press(XArtAdd.frm, 0);
			Assert.False(XArtAdd.frm.Visible);
			Assert.Equal("NABIAL", CBase.GetRecordStr("SELECT Grupa FROM Art WHERE Kod='C3'"));
		}

		[Fact]
		public void ArticleGrossAndMarginViews()
		{
			AddArt("A1", "Mleko", "", 100m, 75m, "");
			XArt.frm.LoadDoc();
			XArt.frm.Show();
			Click(XArt.frm, "btnOK_Click");
			Pick(XArt.frm, "advMain", 1, "A1");
			// txtRabat shows the net sale price of 100 at this point.
			Assert.Equal(100m, CTools.GetDecimal(Field<Control>(XArt.frm, "txtRabat").Text));
			Press(XArt.frm, 9);
			// Button 9 shows the margin: (100 - 75) / 100 = 25%.
			Assert.Equal(25m, Field<Resco.Controls.NumericUpDown.NumericUpDown>(XArt.frm, "nudMarza").Value);
			Press(XArt.frm, 8);
			// The gross box lies over the net one, so it is the one seen at the price's place.
			Control seen = Field<Control>(XArt.frm, "panel1").GetChildAtPoint(new System.Drawing.Point(170, 30), GetChildAtPointSkip.Invisible);
			Assert.Same(Field<Control>(XArt.frm, "txtBrutto"), seen);
			// Button 8 switches to gross: 100 * 1.23 = 123.
			Assert.Equal(123m, CTools.GetDecimal(seen.Text));
			// The purchase price goes gross too: 75 * 1.23 = 92.25. The margin stays 25 because
			// both prices are scaled by the same rate.
			Assert.Equal(92.25m, CTools.GetDecimal(Field<Control>(XArt.frm, "txtCenaZak").Text));
			Assert.Equal(25m, Field<Resco.Controls.NumericUpDown.NumericUpDown>(XArt.frm, "nudMarza").Value);
			// Both views are toggled back and the form hidden, so the shared form returns to its
			// first state.
			Press(XArt.frm, 8);
			Press(XArt.frm, 9);
			XArt.frm.Hide();
		}

		[Fact]
		public void ArticlePreviewAddsNoLine()
		{
			AddArt("A1", "Mleko", "", 2m, 1m, "");
			XArt.frm.LoadDoc();
			Click(XArt.frm, "btnOK_Click");
			Pick(XArt.frm, "advMain", 1, "A1");
			// No box is expected: an error here fails the test at Dispose.
			Click(XArt.frm, "cmnuItmAdd_Click");
			// The click adds no line and leaves the stock at its seeded 10.
			Assert.Equal(0, CBase.GetRecordInt("SELECT COUNT(*) FROM Pos"));
			Assert.Equal(10m, CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='A1'"));
		}
	}
}
