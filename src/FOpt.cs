/*
 * Edits the program options, the licence and the database from one tabbed form. The constructor
 * builds one control per row of the opcje table on pages inserted in front of the designer pages.
 * Each control is tied by name, through reflection, to a public static field of COptions. LoadDoc
 * copies those fields into the controls, and SaveOptions checks every row before writing them all
 * back. The Baza page runs CBase tools behind a confirmation, and backup and restore close the
 * database around the zip work and reopen it afterwards. Closing only hides the form, so LoadDoc
 * must run before each showing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Resco.IO.Zip;

namespace Pocket_Seller
{
	/// <summary>
	/// Ustawienia programu: opcje z COptions na zakładkach, licencja z aktualizacją programu oraz
	/// narzędzia bazy danych.
	/// </summary>
	public class FOpt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrOK;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabLic;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSerial;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// The licence number is stored in COptions.Lic after the options, as typed.
		/// </summary>
		private System.Windows.Forms.TextBox txtLic;
		private System.Windows.Forms.Label lblVer;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.ProgressBar pbUpdate;
		private System.Windows.Forms.TabPage tabBase;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Button btnCompact;
		private System.Windows.Forms.Button btnStany;
		private System.Windows.Forms.Button btnSalda;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// The selected index is passed to CBase.ClearDoc as the document type, so the item order
		/// here is meaningful.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbClrTyp;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtClrOd;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtClrDo;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Filled with the storage cards in LoadDoc. Choosing a card rewrites the backup path.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbCard;
		private System.Windows.Forms.Button btnBackup;
		private System.Windows.Forms.Button btnRestore;

		/// <summary>
		/// Strony z opcjami, przed stronami Licencja i Baza.
		/// </summary>
		private static readonly string[] strony = { "Firma", "Dokumenty", "Listy", "Wydruk", "Poczta", "Ścieżki" };

		/// <summary>
		/// One row per option: page, caption, COptions field, and the kind of control: "" a text
		/// field, "x" a check box for a 0/1 flag, otherwise the items of a list whose index is the
		/// value, separated by '|'.
		/// </summary>
		private static readonly string[,] opcje = {
			{"0", "Skrót przedst.:", "Usr", ""},
			{"0", "Przedstawiciel:", "UsrName", ""},
			{"0", "Nazwa firmy:", "FrmNazwa", ""},
			{"0", "Adres:", "FrmAdres1", ""},
			{"0", "Adres c.d.:", "FrmAdres2", ""},
			{"0", "Nip:", "FrmNip", ""},
			{"0", "Informacja 1:", "FrmInfo1", ""},
			{"0", "Informacja 2:", "FrmInfo2", ""},
			{"0", "Informacja 3:", "FrmInfo3", ""},
			{"1", "Dokument:", "Doc", "Faktura VAT|Wydanie zewnętrzne|Zamówienie klienta|Sprzedaż paragonowa|Faktura zakupu|Pusty|Pusty|Przyjęcie wewnętrzne|Wydanie wewnętrzne"},
			{"1", "Płatność:", "DocPay", "Gotówka|Przelew|Kredyt krótki|Kredyt długi|Kredyt częściowy|Płatne po sprzedaży"},
			{"1", "Termin (dni):", "DocTerm", ""},
			{"1", "Rabat (%):", "DocRabat", ""},
			{"1", "Realizacja:", "DocReal", ""},
			{"1", "Zmiana numeru dokumentu", "DocNrChange", "x"},
			{"1", "Numeracja w miesiącu", "NrMonth", "x"},
			{"1", "Początek nr FV:", "NrFV", ""},
			{"1", "Początek nr WZ:", "NrWZ", ""},
			{"1", "Początek nr ZK:", "NrZK", ""},
			{"1", "Początek nr SP:", "NrSP", ""},
			{"1", "Początek nr KP:", "NrKP", ""},
			{"1", "Początek nr KW:", "NrKW", ""},
			{"1", "Początek nr FZ:", "NrFZ", ""},
			{"1", "Początek nr PW:", "NrPW", ""},
			{"1", "Początek nr WW:", "NrWW", ""},
			{"2", "Towary wg:", "ArtCmb", "Kod|Nazwa|Ean"},
			{"2", "Klienci wg:", "CstCmb", "Kod|Nazwa|Miejscowość|Adres|Nip"},
			{"2", "Towary: szukaj w środku wyrazu", "ArtInStr", "x"},
			{"2", "Klienci: szukaj w środku wyrazu", "CstInStr", "x"},
			{"2", "Towary z zerowym stanem", "ArtZero", "x"},
			{"2", "Synchronizuj zerowe stany", "SynZero", "x"},
			{"2", "Ukryj kod towaru", "HideKodTwr", "x"},
			{"2", "Ukryj ilość towaru", "HideIloscTwr", "x"},
			{"2", "Kontrola stanów magazynowych", "MagCtrl", "x"},
			{"2", "Zamówienia bez kontroli stanów", "MagZK", "x"},
			{"2", "Pakuj załączniki (zip)", "Zip", "x"},
			{"2", "Kontrola baterii", "Battery", "x"},
			{"2", "Kontrola pamięci", "Memory", "x"},
			{"2", "Czytnik kodów kreskowych", "BarCodeScanner", "x"},
			{"2", "Dodaj towar po odczycie kodu", "BarCodeAdd", "x"},
			{"3", "Drukarka:", "PrintType", "ręczna|zewnętrzna|graficzna|mała"},
			{"3", "Port:", "PrintPort", "COM2 (RS232)|COM1|IrDA|COM3|Modem|GPRS|Plik|COM6|GPRS2|COM9|USB"},
			{"3", "Znaki:", "PrintChar", "kod 850|Latin2|Windows"},
			{"3", "Dodat. kopie:", "PrintCopy", ""},
			{"3", "Wystawił:", "PrintUser", ""},
			{"3", "Wydruk w tabeli", "PrintLayout", "x"},
			{"3", "Przycisk drukowania", "PrintLoad", "x"},
			{"3", "Wydruk bez podziału na strony", "PrintPage", "x"},
			{"3", "Inicjalizacja drukarki", "PrintInit", "x"},
			{"3", "WZ jako dowód dostawy", "PrintWZ", "x"},
			{"3", "Bez oznaczenia oryginał/kopia", "PrtOrgNo", "x"},
			{"3", "Napis oryginał / kopia razem", "PrtOrgKop", "x"},
			{"3", "Drukuj godzinę", "PrtTime", "x"},
			{"3", "Drukowanie bez opóźnień", "PrtFast", "x"},
			{"3", "Drukuj rabat", "PrtRabat", "x"},
			{"4", "Serwer SMTP:", "MailSmtp", ""},
			{"4", "Nadawca:", "MailFrom", ""},
			{"4", "Użytkownik:", "MailUser", ""},
			{"4", "Hasło:", "MailPass", ""},
			{"4", "Podpis:", "MailSign", ""},
			{"4", "Adresat:", "MailDefault", ""},
			{"5", "Kopia bazy:", "PathBackup", ""},
			{"5", "Eksport:", "PathExport", ""},
			{"5", "Plik logo:", "LogoFile", ""}
		};

		/// <summary>
		/// The control of each row of opcje, in the same order; each is named after its field.
		/// </summary>
		private Control[] kontrolki;

		/// <summary>
		/// Licencja and Baza are pages 0 and 1 here, but the constructor inserts six pages in front
		/// of them, so they end up at 6 and 7.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrOK = new System.Windows.Forms.ToolBarButton();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabLic = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSerial = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtLic = new System.Windows.Forms.TextBox();
			this.lblVer = new System.Windows.Forms.Label();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.pbUpdate = new System.Windows.Forms.ProgressBar();
			this.tabBase = new System.Windows.Forms.TabPage();
			this.btnCreate = new System.Windows.Forms.Button();
			this.btnCompact = new System.Windows.Forms.Button();
			this.btnStany = new System.Windows.Forms.Button();
			this.btnSalda = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbClrTyp = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtClrOd = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtClrDo = new System.Windows.Forms.TextBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbCard = new System.Windows.Forms.ComboBox();
			this.btnBackup = new System.Windows.Forms.Button();
			this.btnRestore = new System.Windows.Forms.Button();
			this.tabMain.SuspendLayout();
			this.tabLic.SuspendLayout();
			this.tabBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrOK);
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tabLic);
			this.tabMain.Controls.Add(this.tabBase);
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(240, 268);
			this.tabMain.TabIndex = 0;
			// 
			// tabLic
			// 
			this.tabLic.Controls.Add(this.label1);
			this.tabLic.Controls.Add(this.txtSerial);
			this.tabLic.Controls.Add(this.label2);
			this.tabLic.Controls.Add(this.txtLic);
			this.tabLic.Controls.Add(this.lblVer);
			this.tabLic.Controls.Add(this.btnUpdate);
			this.tabLic.Controls.Add(this.pbUpdate);
			this.tabLic.Location = new System.Drawing.Point(0, 0);
			this.tabLic.Name = "tabLic";
			this.tabLic.Size = new System.Drawing.Size(240, 245);
			this.tabLic.Text = "Licencja";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(7, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(226, 16);
			this.label1.Text = "Numer seryjny urządzenia:";
			// 
			// txtSerial
			// 
			this.txtSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtSerial.Location = new System.Drawing.Point(7, 26);
			this.txtSerial.Name = "txtSerial";
			this.txtSerial.ReadOnly = true;
			this.txtSerial.Size = new System.Drawing.Size(226, 19);
			this.txtSerial.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(7, 54);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(226, 16);
			this.label2.Text = "Numer licencji:";
			// 
			// txtLic
			// 
			this.txtLic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtLic.Location = new System.Drawing.Point(7, 72);
			this.txtLic.MaxLength = 19;
			this.txtLic.Name = "txtLic";
			this.txtLic.Size = new System.Drawing.Size(226, 19);
			this.txtLic.TabIndex = 2;
			// 
			// lblVer
			// 
			this.lblVer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
			this.lblVer.Location = new System.Drawing.Point(7, 104);
			this.lblVer.Name = "lblVer";
			this.lblVer.Size = new System.Drawing.Size(226, 16);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnUpdate.Location = new System.Drawing.Point(7, 126);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(110, 22);
			this.btnUpdate.TabIndex = 3;
			this.btnUpdate.Text = "Aktualizuj";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// pbUpdate
			// 
			this.pbUpdate.Location = new System.Drawing.Point(7, 156);
			this.pbUpdate.Name = "pbUpdate";
			this.pbUpdate.Size = new System.Drawing.Size(226, 16);
			// 
			// tabBase
			// 
			this.tabBase.Controls.Add(this.btnCreate);
			this.tabBase.Controls.Add(this.btnCompact);
			this.tabBase.Controls.Add(this.btnStany);
			this.tabBase.Controls.Add(this.btnSalda);
			this.tabBase.Controls.Add(this.label3);
			this.tabBase.Controls.Add(this.cmbClrTyp);
			this.tabBase.Controls.Add(this.label4);
			this.tabBase.Controls.Add(this.txtClrOd);
			this.tabBase.Controls.Add(this.label5);
			this.tabBase.Controls.Add(this.txtClrDo);
			this.tabBase.Controls.Add(this.btnClear);
			this.tabBase.Controls.Add(this.label6);
			this.tabBase.Controls.Add(this.cmbCard);
			this.tabBase.Controls.Add(this.btnBackup);
			this.tabBase.Controls.Add(this.btnRestore);
			this.tabBase.Location = new System.Drawing.Point(0, 0);
			this.tabBase.Name = "tabBase";
			this.tabBase.Size = new System.Drawing.Size(240, 245);
			this.tabBase.Text = "Baza";
			// 
			// btnCreate
			// 
			this.btnCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnCreate.Location = new System.Drawing.Point(7, 6);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(110, 22);
			this.btnCreate.TabIndex = 1;
			this.btnCreate.Text = "Utwórz bazę";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// btnCompact
			// 
			this.btnCompact.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnCompact.Location = new System.Drawing.Point(123, 6);
			this.btnCompact.Name = "btnCompact";
			this.btnCompact.Size = new System.Drawing.Size(110, 22);
			this.btnCompact.TabIndex = 2;
			this.btnCompact.Text = "Defragmentuj";
			this.btnCompact.Click += new System.EventHandler(this.btnCompact_Click);
			// 
			// btnStany
			// 
			this.btnStany.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnStany.Location = new System.Drawing.Point(7, 34);
			this.btnStany.Name = "btnStany";
			this.btnStany.Size = new System.Drawing.Size(110, 22);
			this.btnStany.TabIndex = 3;
			this.btnStany.Text = "Przelicz stany";
			this.btnStany.Click += new System.EventHandler(this.btnStany_Click);
			// 
			// btnSalda
			// 
			this.btnSalda.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnSalda.Location = new System.Drawing.Point(123, 34);
			this.btnSalda.Name = "btnSalda";
			this.btnSalda.Size = new System.Drawing.Size(110, 22);
			this.btnSalda.TabIndex = 4;
			this.btnSalda.Text = "Przelicz salda";
			this.btnSalda.Click += new System.EventHandler(this.btnSalda_Click);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(7, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(226, 16);
			this.label3.Text = "Usuń dokumenty:";
			// 
			// cmbClrTyp
			// 
			this.cmbClrTyp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbClrTyp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbClrTyp.Items.Add("Faktura VAT");
			this.cmbClrTyp.Items.Add("Wydanie zewnętrzne");
			this.cmbClrTyp.Items.Add("Zamówienie klienta");
			this.cmbClrTyp.Items.Add("Sprzedaż paragonowa");
			this.cmbClrTyp.Items.Add("Faktura zakupu");
			this.cmbClrTyp.Items.Add("Kasa przyjmie");
			this.cmbClrTyp.Items.Add("Kasa wyda");
			this.cmbClrTyp.Items.Add("Przyjęcie wewnętrzne");
			this.cmbClrTyp.Items.Add("Wydanie wewnętrzne");
			this.cmbClrTyp.Location = new System.Drawing.Point(7, 84);
			this.cmbClrTyp.Name = "cmbClrTyp";
			this.cmbClrTyp.Size = new System.Drawing.Size(226, 21);
			this.cmbClrTyp.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(7, 113);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(34, 16);
			this.label4.Text = "od nr";
			// 
			// txtClrOd
			// 
			this.txtClrOd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtClrOd.Location = new System.Drawing.Point(41, 111);
			this.txtClrOd.Name = "txtClrOd";
			this.txtClrOd.Size = new System.Drawing.Size(44, 19);
			this.txtClrOd.TabIndex = 6;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label5.Location = new System.Drawing.Point(91, 113);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(34, 16);
			this.label5.Text = "do nr";
			// 
			// txtClrDo
			// 
			this.txtClrDo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtClrDo.Location = new System.Drawing.Point(125, 111);
			this.txtClrDo.Name = "txtClrDo";
			this.txtClrDo.Size = new System.Drawing.Size(44, 19);
			this.txtClrDo.TabIndex = 7;
			// 
			// btnClear
			// 
			this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnClear.Location = new System.Drawing.Point(175, 110);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(58, 22);
			this.btnClear.TabIndex = 8;
			this.btnClear.Text = "Usuń";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
			this.label6.Location = new System.Drawing.Point(7, 142);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(226, 16);
			this.label6.Text = "Kopia bazy danych:";
			// 
			// cmbCard
			// 
			this.cmbCard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCard.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbCard.Location = new System.Drawing.Point(7, 160);
			this.cmbCard.Name = "cmbCard";
			this.cmbCard.Size = new System.Drawing.Size(226, 21);
			this.cmbCard.TabIndex = 9;
			this.cmbCard.SelectedIndexChanged += new System.EventHandler(this.cmbCard_SelectedIndexChanged);
			// 
			// btnBackup
			// 
			this.btnBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnBackup.Location = new System.Drawing.Point(7, 188);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size(110, 22);
			this.btnBackup.TabIndex = 10;
			this.btnBackup.Text = "Wykonaj kopię";
			this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
			// 
			// btnRestore
			// 
			this.btnRestore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.btnRestore.Location = new System.Drawing.Point(123, 188);
			this.btnRestore.Name = "btnRestore";
			this.btnRestore.Size = new System.Drawing.Size(110, 22);
			this.btnRestore.TabIndex = 11;
			this.btnRestore.Text = "Odtwórz kopię";
			this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
			// 
			// FOpt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.tbrMain);
			this.Name = "FOpt";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FOpt_Closing);
			this.tabMain.ResumeLayout(false);
			this.tabLic.ResumeLayout(false);
			this.tabBase.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public FOpt()
		{
			InitializeComponent();

			// Any client width other than 240 doubles every position and size below.
			int scale = (this.ClientSize.Width == 240) ? 1 : 2;
			COptions.AppScale = scale;

			// The option pages go in front of Licencja and Baza, one row of 22 pixels per option.
			kontrolki = new Control[opcje.GetLength(0)];
			// Counts the rows already placed on each page. For example, the third option of a page
			// at scale 1 gets y = (4 + 2 * 22) * 1 = 48, and at scale 2 it gets 96.
			int[] wiersz = new int[strony.Length];
			for (int i = 0; i < strony.Length; i++)
			{
				TabPage tab = new TabPage();
				tab.Text = strony[i];
				tab.AutoScroll = true;
				// Inserting at i keeps the page index equal to the number in the first column of
				// opcje, which the loop below and SaveOptions both rely on.
				tabMain.TabPages.Insert(i, tab);
			}
			for (int i = 0; i < kontrolki.Length; i++)
			{
				// The page number must lie between 0 and 5, within strony.
				int strona = int.Parse(opcje[i, 0]);
				int y = (4 + wiersz[strona]++ * 22) * scale;
				Control c;
				// A check box carries its caption itself and fills the row without a label.
				if (opcje[i, 3] == "x")
				{
					CheckBox chk = new CheckBox();
					chk.Text = opcje[i, 1];
					chk.Location = new Point(7 * scale, y);
					chk.Size = new Size(210 * scale, 20 * scale);
					c = chk;
				}
				else
				{
					Label lbl = new Label();
					lbl.Text = opcje[i, 1];
					lbl.Location = new Point(7 * scale, y + 2 * scale);
					lbl.Size = new Size(90 * scale, 16 * scale);
					lbl.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
					// The label goes straight onto the page. Only the value control is kept in
					// kontrolki.
					tabMain.TabPages[strona].Controls.Add(lbl);
					if (opcje[i, 3].Length > 0)
					{
						ComboBox cmb = new ComboBox();
						// DropDownList allows only the listed items, so the stored value is always
						// an item index or -1.
						cmb.DropDownStyle = ComboBoxStyle.DropDownList;
						cmb.Items.AddRange(opcje[i, 3].Split('|'));
						c = cmb;
					}
					else
					{
						TextBox txt = new TextBox();
						if (opcje[i, 2] == "MailPass")
							txt.PasswordChar = '*';
						c = txt;
					}
					c.Location = new Point(97 * scale, y);
					c.Size = new Size(120 * scale, 20 * scale);
				}
				c.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
				// The control is named after its COptions field, and BackupControl finds the
				// backup path by this name.
				c.Name = opcje[i, 2];
				tabMain.TabPages[strona].Controls.Add(c);
				kontrolki[i] = c;
			}

			ImageList imageList = new ImageList();
			if (scale == 2)
			{
				imageList.ImageSize = new System.Drawing.Size(32, 32);
			}

			// The image order matches the button order: OK, then cancel.
			imageList.Images.Add(CTools.GetIcon("BOK"));
			imageList.Images.Add(CTools.GetIcon("BCancel"));
			tbrMain.ImageList = imageList;

			tbrOK.ImageIndex = 0;
			tbrClose.ImageIndex = 1;
		}

		/// <summary>
		/// Shows the current options; whatever was changed and cancelled before is dropped here.
		/// </summary>
		public void LoadDoc()
		{
			Cursor.Current = Cursors.WaitCursor;
			for (int i = 0; i < kontrolki.Length; i++)
			{
				// Each name in opcje must be a public static field of COptions, because GetValue
				// is called with no instance.
				object val = typeof(COptions).GetField(opcje[i, 2]).GetValue(null);
				if (kontrolki[i] is CheckBox)
					((CheckBox)kontrolki[i]).Checked = ((int)val == 1);
				else if (kontrolki[i] is ComboBox)
				{
					ComboBox cmb = (ComboBox)kontrolki[i];
					// A value at or beyond the item count shows no selection. For example, 11 for
					// an 11-item port list selects nothing, and saving then stores -1.
					cmb.SelectedIndex = ((int)val < cmb.Items.Count) ? (int)val : -1;
				}
				else
					kontrolki[i].Text = val.ToString();
			}
			txtSerial.Text = CLicense.GetSerial();
			txtLic.Text = COptions.Lic;
			lblVer.Text = COptions.GetProductName(true);

			// The delete range is reset each time, so a range typed earlier is not reused by
			// mistake.
			cmbClrTyp.SelectedIndex = 0;
			txtClrOd.Text = "";
			txtClrDo.Text = "";
			// The card list is offered only when the device has storage cards.
			cmbCard.Items.Clear();
			cmbCard.Items.AddRange(CTools.GetSDCards());
			cmbCard.Visible = (cmbCard.Items.Count > 0);

			tabMain.SelectedIndex = 0;
			this.Text = "Ustawienia";
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Writes the controls back into COptions and the registry. Nothing is written while a
		/// number field holds something that is not a number.
		/// </summary>
		private bool SaveOptions()
		{
			// The values are gathered in a separate array in the first pass and copied into
			// COptions only in the second pass, after every row has converted.
			object[] val = new object[kontrolki.Length];
			for (int i = 0; i < kontrolki.Length; i++)
			{
				FieldInfo fi = typeof(COptions).GetField(opcje[i, 2]);
				if (kontrolki[i] is CheckBox)
					val[i] = ((CheckBox)kontrolki[i]).Checked ? 1 : 0;
				else if (kontrolki[i] is ComboBox)
					val[i] = ((ComboBox)kontrolki[i]).SelectedIndex;
				else if (fi.FieldType == typeof(int))
				{
					try
					{
						// Text such as "" or "7a" throws and is caught below. For example, an
						// empty "Termin (dni):" field opens page 1 and focuses that field.
						val[i] = Convert.ToInt32(kontrolki[i].Text);
					}
					catch
					{
						// The page index equals column 0 because the option pages were inserted
						// first.
						tabMain.SelectedIndex = int.Parse(opcje[i, 0]);
						kontrolki[i].Focus();
						CMessages.MessageError("Nieprawidłowa wartość: " + opcje[i, 1]);
						return false;
					}
				}
				else
					val[i] = kontrolki[i].Text;
			}
			for (int i = 0; i < kontrolki.Length; i++)
				typeof(COptions).GetField(opcje[i, 2]).SetValue(null, val[i]);
			COptions.SaveDataOptions();

			// The licence is saved only when every option converted.
			COptions.Lic = txtLic.Text;
			COptions.SaveDataLic();
			return true;
		}

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Indexes follow the button order in InitializeComponent: 0 is OK and 1 is cancel.
			switch (tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0:
					// A failed check leaves the form open on the field in error.
					if (SaveOptions())
						Hide();
					break;
				case 1:
					Hide();
					break;
			}
		}

		private void FOpt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The instance is kept, and the next LoadDoc refreshes it.
			e.Cancel = true;
			Hide();
		}

		/// <summary>
		/// The update is looked for only when the maker's server can be reached; CUpdate shows the
		/// download on the progress bar, installs and ends the program.
		/// </summary>
		private void btnUpdate_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Without a connection the check stops here, and the error box resets the wait cursor.
			if (!CInternet.CheckConnection())
			{
				CMessages.MessageError("Brak połączenia z internetem! Nie można sprawdzić dostępności aktualizacji.");
				return;
			}
			// The bar restarts from zero for each check.
			pbUpdate.Value = 0;
			new CUpdate(this, pbUpdate).CheckVersion();
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			// CreateBase asks the user itself.
			CBase.CreateBase();
		}

		private void btnCompact_Click(object sender, EventArgs e)
		{
			if (CMessages.MessageYesNo("Defragmentować bazę danych?") == DialogResult.Yes)
				CBase.Compact();
		}

		private void btnStany_Click(object sender, EventArgs e)
		{
			// RunTool asks the question, runs the tool and reports any error.
			RunTool("Przeliczyć stany magazynowe towarów?", new MethodInvoker(CBase.RepairStany), "Przeliczanie stanów zakończone!");
		}

		private void btnSalda_Click(object sender, EventArgs e)
		{
			RunTool("Przeliczyć salda klientów i płatności?", new MethodInvoker(CBase.RepairSaldaCst), "Przeliczanie sald zakończone!");
		}

		/// <summary>
		/// Removes the documents of the chosen type (the list index is DocTyp) whose numbers lie in
		/// the range typed in, both ends included.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			// Both ends must be whole numbers before anything is asked. The range is passed on as
			// typed.
			int iOd, iDo;
			try
			{
				iOd = Convert.ToInt32(txtClrOd.Text);
				iDo = Convert.ToInt32(txtClrDo.Text);
			}
			catch
			{
				CMessages.MessageError("Wpisz zakres numerów dokumentów!");
				return;
			}
			// The type is read before the question, so the delegate removes exactly the type the
			// question names.
			int typ = cmbClrTyp.SelectedIndex;
			// For example, the question reads "Usunąć dokumenty: Faktura VAT od nr 5 do nr 9?".
			RunTool(string.Format("Usunąć dokumenty: {0} od nr {1} do nr {2}?", cmbClrTyp.Text, iOd, iDo),
				delegate { CBase.ClearDoc(iOd, iDo, typ); }, "Dokumenty zostały usunięte.");
		}

		/// <summary>
		/// Asks first, then runs one of the database tools and tells the user it has finished.
		/// </summary>
		private void RunTool(string question, MethodInvoker tool, string done)
		{
			if (CMessages.MessageYesNo(question) != DialogResult.Yes)
				return;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The tool runs on the UI thread, and the done message appears only if it throws
				// nothing.
				tool();
				CMessages.MessageOk(done);
			}
			catch (SqlCeException sqlcee)
			{ CErr.ShowSqlErr(sqlcee); }
			catch (Exception ex)
			{ CErr.ShowStdErr(ex); }
			finally
			{ Cursor.Current = Cursors.Default; }
		}

		/// <summary>
		/// The chosen card replaces the first folder of the backup path, e.g. "\Storage Card\Kopia\Baza.zip"
		/// becomes "\SD Card\Kopia\Baza.zip".
		/// </summary>
		private void cmbCard_SelectedIndexChanged(object sender, EventArgs e)
		{
			// -1 means no card is selected, so the path is left unchanged.
			if (cmbCard.SelectedIndex < 0) return;
			Control txt = BackupControl();
			string path = txt.Text.TrimStart('\\');
			int i = path.IndexOf('\\');
			// A path with no folder gets the card in front. For example, "Baza.zip" becomes "\SD
			// Card\Baza.zip".
			txt.Text = "\\" + cmbCard.Text + (i >= 0 ? path.Substring(i) : "\\" + path);
		}

		/// <summary>
		/// The field of the backup file on the Ścieżki page; backup and restore use what it shows.
		/// </summary>
		private Control BackupControl()
		{
			// The search runs through every page, and the backup tools use the field's current
			// text even before it is saved with OK.
			return tabMain.Controls.Find("PathBackup", true)[0];
		}

		private void btnBackup_Click(object sender, EventArgs e)
		{
			string zip = BackupControl().Text;
			if (CMessages.MessageYesNo("Zapisać kopię bazy danych do pliku " + zip + "?") == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				// The database file can be read whole only with the connection closed.
				CBase.Close();
				try
				{
					// The target folder is created first, so a new card path works.
					Directory.CreateDirectory(Path.GetDirectoryName(zip));
					CZip.QuickZip(zip, CBase.dbPath, new ProgressDelegate(ZipProgressDelegate));
					CMessages.MessageOk("Kopia bazy danych została zapisana.");
				}
				catch (Exception ex)
				{ CErr.ShowStdErr(ex); }
				finally
				{
					// The database is reopened in finally, so the program keeps its connection
					// whether or not the zip succeeded.
					CBase.Open();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		private void btnRestore_Click(object sender, EventArgs e)
		{
			string zip = BackupControl().Text;
			// A missing file is reported before the question, so the database is never closed for
			// nothing.
			if (!File.Exists(zip))
			{
				CMessages.MessageError("Brak pliku kopii " + zip + "!");
				return;
			}
			if (CMessages.MessageYesNo("Odtworzenie bazy z kopii spowoduje usunięcie dotychczasowych danych. Kontynuować?") == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				CBase.Close();
				try
				{
					// The archive is extracted into COptions.ApplicationPath while the connection
					// is closed.
					CZip.QuickUnZip(zip, COptions.ApplicationPath, new ProgressDelegate(ZipProgressDelegate));
					CMessages.MessageOk("Baza danych została odtworzona z kopii.");
				}
				catch (Exception ex)
				{ CErr.ShowStdErr(ex); }
				finally
				{
					CBase.Open();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		private void ZipProgressDelegate(object sender, string name, int percent)
		{
			// Pending window messages are processed so the form keeps repainting while the zip
			// work runs on the UI thread.
			Application.DoEvents();
		}
	}
}
