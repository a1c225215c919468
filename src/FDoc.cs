/*
 * Edits one sales or stock document on a handheld form, with a header tab (number, type, issue
 * date, payment, discount, delivery, notes and the chosen customer) and a lines tab listing the
 * document's Pos rows. LoadDoc resets the form and either creates a new document at once through
 * NewDoc, storing its Doc and Roz rows under the new number, or reads an existing one. Lines are
 * loaded only through PopulatePos, which also calls UpdateBrutto to recompute the stored gross
 * total, paid amount, the document's Roz balance and the customer's Saldo. The toolbar handler
 * runs SaveDoc before file export, printing, mailing or settlement, and the Closing handler only
 * hides the form so the same instance is reloaded with LoadDoc.
 */
namespace Pocket_Seller
{
	using System;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Data.SqlServerCe;

	using Resco.Controls.AdvancedList;

	/// <summary>
	/// The state of the shown document sits in DocNr, DocId, DocType, RokId and eStatus; LoadDoc
	/// and PopulateDoc set it and nearly every query reads it, so LoadDoc must run before any
	/// toolbar action.
	/// </summary>
	public class FDoc : System.Windows.Forms.Form
	{
		// Opis typu operacji na danych: DODAWANIE, POPRAWA, PODGLĄD
		private CEnums.EnumOpStatus eStatus;

		// DocNr dokumentu
		public string DocNr;
		/// <summary>
		/// Sequence number inside DocNr; on the ADD path it comes from CBase.GetLastNr, otherwise
		/// from the Doc row read by PopulateDoc.
		/// </summary>
		public int DocId;
		/// <summary>
		/// Document type code, equal to the item index in cmbDocTyp: 4 is the purchase invoice, 7
		/// and 8 the internal receipt and issue.
		/// </summary>
		private int DocType;
		/// <summary>
		/// Year stored with a new Doc row; set only on the ADD path.
		/// </summary>
		private int RokId;

		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabPage0;
		private System.Windows.Forms.DateTimePicker dtWyst;
		private System.Windows.Forms.ComboBox cmbDocPay;
		private System.Windows.Forms.ComboBox cmbDocRabat;
		private System.Windows.Forms.ComboBox cmbDocReal;
		private System.Windows.Forms.ComboBox cmbDocTerm;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.Label lbl1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lbl8;
		private System.Windows.Forms.Label lbl6;
		private System.Windows.Forms.Label lbl7;
		private System.Windows.Forms.Label lbl5;
		private System.Windows.Forms.Label lbl3;		
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrSep1;
		private System.Windows.Forms.ToolBarButton tbrAdd;
		private System.Windows.Forms.ToolBarButton tbrEdt;
		private System.Windows.Forms.ToolBarButton tbrDel;
		private System.Windows.Forms.ContextMenu cmnuMain;
		private System.Windows.Forms.MenuItem cmnuItmAdd;
		private System.Windows.Forms.MenuItem cmnuItmEdt;
		private System.Windows.Forms.MenuItem cmnuItmDel;
		private System.Windows.Forms.ToolBarButton tbrOK;
		private System.Windows.Forms.ToolBarButton tbrPrt;
		private System.Windows.Forms.TextBox txtUwagi;
		private System.Windows.Forms.ToolBarButton tbrSep2;
		private System.Windows.Forms.ToolBarButton tbrCst;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.ToolBarButton tbrSep3;		
		private System.Windows.Forms.ComboBox cmbDocTyp;
		private System.Windows.Forms.ComboBox cmbDocNa;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDocNr;
		private System.Windows.Forms.ToolBarButton tbrRoz;
		private System.Windows.Forms.ToolBarButton tbrBrutto;
		private System.Windows.Forms.ToolBarButton tbrSep4;
		private System.Windows.Forms.ToolBarButton tbrMail;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolBarButton tbrHis;
		/// <summary>
		/// Lines list; its columns 0 to 4 come from Kod, Nazwa, Ilosc, the price and Rabat as
		/// selected in PopulatePos.
		/// </summary>
		public Resco.Controls.AdvancedList.AdvancedList advMain;
		/// <summary>
		/// Customer panel filled by PopulateCst; row 0 is treated as the document's customer and an
		/// empty list as no customer.
		/// </summary>
		private Resco.Controls.AdvancedList.AdvancedList advCst;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
		private Resco.Controls.AdvancedList.TextCell textCell1;
		private Resco.Controls.AdvancedList.TextCell textCell2;
		private Resco.Controls.AdvancedList.TextCell textCell3;
		private Resco.Controls.AdvancedList.TextCell textCell4;
		private Resco.Controls.AdvancedList.TextCell textCell5;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
		private Resco.Controls.AdvancedList.TextCell textCell6;
		private Resco.Controls.AdvancedList.TextCell textCell7;
		private Resco.Controls.AdvancedList.TextCell textCell8;
		private Resco.Controls.AdvancedList.TextCell textCell9;
		private Resco.Controls.AdvancedList.TextCell textCell10;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate3;
		private Resco.Controls.AdvancedList.TextCell textCell11;
		private Resco.Controls.AdvancedList.TextCell textCell12;
		private Resco.Controls.AdvancedList.TextCell textCell13;
		private Resco.Controls.AdvancedList.TextCell textCell14;
		private Resco.Controls.AdvancedList.TextCell textCell15;
		private Resco.Controls.AdvancedList.TextCell textCell16;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate4;
		private Resco.Controls.AdvancedList.TextCell textCell17;
		private Resco.Controls.AdvancedList.TextCell textCell18;
		private Resco.Controls.AdvancedList.TextCell textCell19;
		private Resco.Controls.AdvancedList.TextCell textCell20;
		private Resco.Controls.AdvancedList.TextCell textCell21;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate5;
		private Resco.Controls.AdvancedList.TextCell sum_Suma;
		private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// DelArt adds a deleted line's quantity back to stock when true and subtracts it when
		/// false; the value is also passed to XArt.frm.LoadDoc.
		/// </summary>
		private bool flgAddStan = true;
		/// <summary>
		/// Toggled by the Brutto button; when set, PopulatePos lists gross prices instead of net.
		/// </summary>
		private bool flgBrutto;
		private decimal warBrutto;
		private Resco.Controls.OutlookControls.ImageButton buttonDocNr;
		private Resco.Controls.OutlookControls.ImageButton buttonRabat;

		/// <summary>
		/// Static, so shared by all instances; LimKredytu sets it back to false after reading it as
		/// true.
		/// </summary>
		public static bool NewDokDodaj = false;

		private Resco.Controls.NumericUpDown.NumericUpDown nudDocTerm;
		private Resco.Controls.NumericUpDown.NumericUpDown nudDocRabat;
		private Resco.Controls.NumericUpDown.NumericUpDown nudDocReal;
		private System.Windows.Forms.ToolBarButton tbrSave;


		/// <summary>
		/// advMain receives its templates in the order rowTemplate1, 2, 3, 5, and
		/// SelectedTemplateIndex 1 draws the selected line with rowTemplate2's blue background. The
		/// header row is created with index 2 and six strings, matching rowTemplate3's six cells,
		/// and the footer with index 3, matching rowTemplate5's single sum_Suma cell. The numeric
		/// fields allow a discount of 0 to 99 with two decimals and whole-day terms and delivery of
		/// 0 to 999. The button order added to tbrMain here is what tbrMain_ButtonClick switches
		/// on.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FDoc));
			this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
			this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell6 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell7 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell8 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell9 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell10 = new Resco.Controls.AdvancedList.TextCell();
			this.rowTemplate3 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell11 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell12 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell13 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell14 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell15 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell16 = new Resco.Controls.AdvancedList.TextCell();
			this.rowTemplate4 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell17 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell18 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell19 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell20 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell21 = new Resco.Controls.AdvancedList.TextCell();
			this.cmbDocTyp = new System.Windows.Forms.ComboBox();
			this.cmbDocPay = new System.Windows.Forms.ComboBox();
			this.lbl1 = new System.Windows.Forms.Label();
			this.lbl3 = new System.Windows.Forms.Label();
			this.lbl5 = new System.Windows.Forms.Label();
			this.lbl6 = new System.Windows.Forms.Label();
			this.lbl7 = new System.Windows.Forms.Label();
			this.lbl8 = new System.Windows.Forms.Label();
			this.cmbDocRabat = new System.Windows.Forms.ComboBox();
			this.cmbDocReal = new System.Windows.Forms.ComboBox();
			this.cmbDocTerm = new System.Windows.Forms.ComboBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
			this.rowTemplate5 = new Resco.Controls.AdvancedList.RowTemplate();
			this.sum_Suma = new Resco.Controls.AdvancedList.TextCell();
			this.cmnuMain = new System.Windows.Forms.ContextMenu();
			this.cmnuItmAdd = new System.Windows.Forms.MenuItem();
			this.cmnuItmEdt = new System.Windows.Forms.MenuItem();
			this.cmnuItmDel = new System.Windows.Forms.MenuItem();
			this.imgMain = new System.Windows.Forms.ImageList();
			this.tabPage0 = new System.Windows.Forms.TabPage();
			this.advCst = new Resco.Controls.AdvancedList.AdvancedList();
			this.panel1 = new System.Windows.Forms.Panel();
			this.nudDocRabat = new Resco.Controls.NumericUpDown.NumericUpDown();
			this.nudDocReal = new Resco.Controls.NumericUpDown.NumericUpDown();
			this.nudDocTerm = new Resco.Controls.NumericUpDown.NumericUpDown();
			this.buttonDocNr = new Resco.Controls.OutlookControls.ImageButton();
			this.buttonRabat = new Resco.Controls.OutlookControls.ImageButton();
			this.txtDocNr = new System.Windows.Forms.TextBox();
			this.dtWyst = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbDocNa = new System.Windows.Forms.ComboBox();
			this.txtUwagi = new System.Windows.Forms.TextBox();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrOK = new System.Windows.Forms.ToolBarButton();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.tbrSep1 = new System.Windows.Forms.ToolBarButton();
			this.tbrSave = new System.Windows.Forms.ToolBarButton();
			this.tbrPrt = new System.Windows.Forms.ToolBarButton();
			this.tbrMail = new System.Windows.Forms.ToolBarButton();
			this.tbrSep2 = new System.Windows.Forms.ToolBarButton();
			this.tbrAdd = new System.Windows.Forms.ToolBarButton();
			this.tbrEdt = new System.Windows.Forms.ToolBarButton();
			this.tbrDel = new System.Windows.Forms.ToolBarButton();
			this.tbrSep3 = new System.Windows.Forms.ToolBarButton();
			this.tbrCst = new System.Windows.Forms.ToolBarButton();
			this.tbrRoz = new System.Windows.Forms.ToolBarButton();
			this.tbrSep4 = new System.Windows.Forms.ToolBarButton();
			this.tbrBrutto = new System.Windows.Forms.ToolBarButton();
			this.tbrHis = new System.Windows.Forms.ToolBarButton();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.tabPage1.SuspendLayout();
			this.tabPage0.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonDocNr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonRabat)).BeginInit();
			this.tabMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// rowTemplate1
			// 
			this.rowTemplate1.BackColor = System.Drawing.Color.White;
			this.rowTemplate1.CellTemplates.Add(this.textCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell2);
			this.rowTemplate1.CellTemplates.Add(this.textCell3);
			this.rowTemplate1.CellTemplates.Add(this.textCell4);
			this.rowTemplate1.CellTemplates.Add(this.textCell5);
			this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate1.Name = "rowTemplate1";
			// 
			// textCell1
			// 
			this.textCell1.CellSource.ColumnIndex = 0;
			this.textCell1.DesignName = "textCell1";
			this.textCell1.Location = new System.Drawing.Point(0, 0);
			this.textCell1.Size = new System.Drawing.Size(60, 16);
			// 
			// textCell2
			// 
			this.textCell2.CellSource.ColumnIndex = 1;
			this.textCell2.DesignName = "textCell2";
			this.textCell2.Location = new System.Drawing.Point(60, 0);
			this.textCell2.Size = new System.Drawing.Size(80, 16);
			// 
			// textCell3
			// 
			this.textCell3.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell3.CellSource.ColumnIndex = 2;
			this.textCell3.DesignName = "textCell3";
			this.textCell3.Location = new System.Drawing.Point(140, 0);
			this.textCell3.Size = new System.Drawing.Size(35, 16);
			// 
			// textCell4
			// 
			this.textCell4.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell4.CellSource.ColumnIndex = 3;
			this.textCell4.DesignName = "textCell4";
			this.textCell4.FormatString = "{0:0.00}";
			this.textCell4.Location = new System.Drawing.Point(175, 0);
			this.textCell4.Size = new System.Drawing.Size(38, 16);
			// 
			// textCell5
			// 
			this.textCell5.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell5.CellSource.ColumnIndex = 4;
			this.textCell5.DesignName = "textCell5";
			this.textCell5.FormatString = "{0}%";
			this.textCell5.Location = new System.Drawing.Point(212, 0);
			this.textCell5.Size = new System.Drawing.Size(-1, 16);
			// 
			// rowTemplate2
			// 
			this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.rowTemplate2.CellTemplates.Add(this.textCell6);
			this.rowTemplate2.CellTemplates.Add(this.textCell7);
			this.rowTemplate2.CellTemplates.Add(this.textCell8);
			this.rowTemplate2.CellTemplates.Add(this.textCell9);
			this.rowTemplate2.CellTemplates.Add(this.textCell10);
			this.rowTemplate2.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate2.Name = "rowTemplate2";
			// 
			// textCell6
			// 
			this.textCell6.CellSource.ColumnIndex = 0;
			this.textCell6.DesignName = "textCell6";
			this.textCell6.Location = new System.Drawing.Point(0, 0);
			this.textCell6.Size = new System.Drawing.Size(60, 16);
			// 
			// textCell7
			// 
			this.textCell7.CellSource.ColumnIndex = 1;
			this.textCell7.DesignName = "textCell7";
			this.textCell7.Location = new System.Drawing.Point(60, 0);
			this.textCell7.Size = new System.Drawing.Size(80, 16);
			// 
			// textCell8
			// 
			this.textCell8.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell8.CellSource.ColumnIndex = 2;
			this.textCell8.DesignName = "textCell8";
			this.textCell8.Location = new System.Drawing.Point(140, 0);
			this.textCell8.Size = new System.Drawing.Size(35, 16);
			// 
			// textCell9
			// 
			this.textCell9.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell9.CellSource.ColumnIndex = 3;
			this.textCell9.DesignName = "textCell9";
			this.textCell9.FormatString = "{0:0.00}";
			this.textCell9.Location = new System.Drawing.Point(175, 0);
			this.textCell9.Size = new System.Drawing.Size(38, 16);
			// 
			// textCell10
			// 
			this.textCell10.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell10.CellSource.ColumnIndex = 4;
			this.textCell10.DesignName = "textCell10";
			this.textCell10.FormatString = "{0}%";
			this.textCell10.Location = new System.Drawing.Point(212, 0);
			this.textCell10.Size = new System.Drawing.Size(-1, 16);
			// 
			// rowTemplate3
			// 
			this.rowTemplate3.BackColor = System.Drawing.SystemColors.Control;
			this.rowTemplate3.CellTemplates.Add(this.textCell11);
			this.rowTemplate3.CellTemplates.Add(this.textCell12);
			this.rowTemplate3.CellTemplates.Add(this.textCell13);
			this.rowTemplate3.CellTemplates.Add(this.textCell14);
			this.rowTemplate3.CellTemplates.Add(this.textCell15);
			this.rowTemplate3.CellTemplates.Add(this.textCell16);
			this.rowTemplate3.Height = 35;
			this.rowTemplate3.Name = "rowTemplate3";
			// 
			// textCell11
			// 
			this.textCell11.Alignment = Resco.Controls.AdvancedList.Alignment.TopLeft;
			this.textCell11.BackColor = System.Drawing.Color.White;
			this.textCell11.Border = Resco.Controls.AdvancedList.BorderType.BottomBorder;
			this.textCell11.DesignName = "textCell11";
			this.textCell11.ForeColor = System.Drawing.Color.DarkBlue;
			this.textCell11.Location = new System.Drawing.Point(0, 0);
			this.textCell11.Size = new System.Drawing.Size(-1, 19);
			// 
			// textCell12
			// 
			this.textCell12.DesignName = "textCell12";
			this.textCell12.Location = new System.Drawing.Point(0, 19);
			this.textCell12.Size = new System.Drawing.Size(59, 16);
			// 
			// textCell13
			// 
			this.textCell13.DesignName = "textCell13";
			this.textCell13.Location = new System.Drawing.Point(60, 19);
			this.textCell13.Size = new System.Drawing.Size(80, 16);
			// 
			// textCell14
			// 
			this.textCell14.Alignment = Resco.Controls.AdvancedList.Alignment.BottomRight;
			this.textCell14.DesignName = "textCell14";
			this.textCell14.Location = new System.Drawing.Point(140, 19);
			this.textCell14.Size = new System.Drawing.Size(35, 16);
			// 
			// textCell15
			// 
			this.textCell15.DesignName = "textCell15";
			this.textCell15.Location = new System.Drawing.Point(175, 19);
			this.textCell15.Size = new System.Drawing.Size(38, 16);
			// 
			// textCell16
			// 
			this.textCell16.DesignName = "textCell16";
			this.textCell16.Location = new System.Drawing.Point(212, 19);
			this.textCell16.Size = new System.Drawing.Size(-1, 16);
			// 
			// rowTemplate4
			// 
			this.rowTemplate4.BackColor = System.Drawing.Color.White;
			this.rowTemplate4.CellTemplates.Add(this.textCell17);
			this.rowTemplate4.CellTemplates.Add(this.textCell18);
			this.rowTemplate4.CellTemplates.Add(this.textCell19);
			this.rowTemplate4.CellTemplates.Add(this.textCell20);
			this.rowTemplate4.CellTemplates.Add(this.textCell21);
			this.rowTemplate4.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate4.Height = 64;
			this.rowTemplate4.Name = "rowTemplate4";
			// 
			// textCell17
			// 
			this.textCell17.CellSource.ColumnIndex = 0;
			this.textCell17.DesignName = "textCell17";
			this.textCell17.FormatString = "Klient: {0}";
			this.textCell17.Location = new System.Drawing.Point(0, 0);
			this.textCell17.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell18
			// 
			this.textCell18.CellSource.ColumnIndex = 1;
			this.textCell18.DesignName = "textCell18";
			this.textCell18.FormatString = "Nazwa: {0}";
			this.textCell18.Location = new System.Drawing.Point(0, 16);
			this.textCell18.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell19
			// 
			this.textCell19.CellSource.ColumnIndex = 2;
			this.textCell19.DesignName = "textCell19";
			this.textCell19.FormatString = "Adres: {0}";
			this.textCell19.Location = new System.Drawing.Point(0, 32);
			this.textCell19.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell20
			// 
			this.textCell20.CellSource.ColumnIndex = 3;
			this.textCell20.DesignName = "textCell20";
			this.textCell20.FormatString = "NIP: {0}";
			this.textCell20.Location = new System.Drawing.Point(0, 48);
			this.textCell20.Size = new System.Drawing.Size(120, 16);
			// 
			// textCell21
			// 
			this.textCell21.CellSource.ColumnIndex = 4;
			this.textCell21.DesignName = "textCell21";
			this.textCell21.FormatString = "Należność : {0:0.00} zł";
			this.textCell21.Location = new System.Drawing.Point(120, 48);
			this.textCell21.Size = new System.Drawing.Size(-1, 16);
			// 
			// cmbDocTyp
			// 
			this.cmbDocTyp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocTyp.Enabled = false;
			this.cmbDocTyp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocTyp.Location = new System.Drawing.Point(61, 22);
			this.cmbDocTyp.Name = "cmbDocTyp";
			this.cmbDocTyp.Size = new System.Drawing.Size(136, 20);
			this.cmbDocTyp.TabIndex = 8;
			this.cmbDocTyp.SelectedIndexChanged += new System.EventHandler(this.cmbDocTyp_SelectedIndexChanged);
			// 
			// cmbDocPay
			// 
			this.cmbDocPay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocPay.Items.Add("Gotówka");
			this.cmbDocPay.Items.Add("Przelew");
			this.cmbDocPay.Items.Add("Kredyt krótki");
			this.cmbDocPay.Items.Add("Kredyt długi");
			this.cmbDocPay.Items.Add("Kredyt częściowy");
			this.cmbDocPay.Items.Add("Płatne po sprzedaży");
			this.cmbDocPay.Location = new System.Drawing.Point(61, 64);
			this.cmbDocPay.Name = "cmbDocPay";
			this.cmbDocPay.Size = new System.Drawing.Size(136, 20);
			this.cmbDocPay.TabIndex = 9;
			this.cmbDocPay.SelectedIndexChanged += new System.EventHandler(this.cmbDocPay_SelectedIndexChanged);
			// 
			// lbl1
			// 
			this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl1.Location = new System.Drawing.Point(1, 26);
			this.lbl1.Name = "lbl1";
			this.lbl1.Size = new System.Drawing.Size(60, 16);
			this.lbl1.Text = "Dokument:";
			this.lbl1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lbl3
			// 
			this.lbl3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl3.Location = new System.Drawing.Point(1, 68);
			this.lbl3.Name = "lbl3";
			this.lbl3.Size = new System.Drawing.Size(60, 16);
			this.lbl3.Text = "Płatność:";
			this.lbl3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lbl5
			// 
			this.lbl5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl5.Location = new System.Drawing.Point(1, 89);
			this.lbl5.Name = "lbl5";
			this.lbl5.Size = new System.Drawing.Size(60, 16);
			this.lbl5.Text = "Term. płat.:";
			this.lbl5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lbl6
			// 
			this.lbl6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl6.Location = new System.Drawing.Point(1, 110);
			this.lbl6.Name = "lbl6";
			this.lbl6.Size = new System.Drawing.Size(60, 16);
			this.lbl6.Text = "Rabat %:";
			this.lbl6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lbl7
			// 
			this.lbl7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl7.Location = new System.Drawing.Point(1, 131);
			this.lbl7.Name = "lbl7";
			this.lbl7.Size = new System.Drawing.Size(60, 16);
			this.lbl7.Text = "Realizacja:";
			this.lbl7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lbl8
			// 
			this.lbl8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl8.Location = new System.Drawing.Point(1, 153);
			this.lbl8.Name = "lbl8";
			this.lbl8.Size = new System.Drawing.Size(60, 16);
			this.lbl8.Text = "Uwagi:";
			this.lbl8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cmbDocRabat
			// 
			this.cmbDocRabat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocRabat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocRabat.Location = new System.Drawing.Point(141, 106);
			this.cmbDocRabat.Name = "cmbDocRabat";
			this.cmbDocRabat.Size = new System.Drawing.Size(56, 20);
			this.cmbDocRabat.TabIndex = 10;
			this.cmbDocRabat.SelectedIndexChanged += new System.EventHandler(this.cmbDocRabat_SelectedIndexChanged);
			// 
			// cmbDocReal
			// 
			this.cmbDocReal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocReal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocReal.Location = new System.Drawing.Point(141, 127);
			this.cmbDocReal.Name = "cmbDocReal";
			this.cmbDocReal.Size = new System.Drawing.Size(56, 20);
			this.cmbDocReal.TabIndex = 11;
			this.cmbDocReal.SelectedIndexChanged += new System.EventHandler(this.cmbDocReal_SelectedIndexChanged);
			// 
			// cmbDocTerm
			// 
			this.cmbDocTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocTerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocTerm.Location = new System.Drawing.Point(141, 85);
			this.cmbDocTerm.Name = "cmbDocTerm";
			this.cmbDocTerm.Size = new System.Drawing.Size(56, 20);
			this.cmbDocTerm.TabIndex = 12;
			this.cmbDocTerm.SelectedIndexChanged += new System.EventHandler(this.cmbDocTerm_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.advMain);
			this.tabPage1.Location = new System.Drawing.Point(0, 0);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(240, 255);
			this.tabPage1.Text = "Pozycje";
			// 
			// advMain
			// 
			this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.advMain.DataRows.Clear();
			this.advMain.DelayLoad = true;
			this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advMain.FooterRow = new Resco.Controls.AdvancedList.HeaderRow(3, new string[0]);
			this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(2, new string[] {
																								  resources.GetString("advMain.HeaderRow"),
																								  resources.GetString("advMain.HeaderRow1"),
																								  resources.GetString("advMain.HeaderRow2"),
																								  resources.GetString("advMain.HeaderRow3"),
																								  resources.GetString("advMain.HeaderRow4"),
																								  resources.GetString("advMain.HeaderRow5")});
			this.advMain.Location = new System.Drawing.Point(0, 0);
			this.advMain.Name = "advMain";
			this.advMain.SelectedTemplateIndex = 1;
			this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.Row;
			this.advMain.ShowFooter = true;
			this.advMain.ShowHeader = true;
			this.advMain.Size = new System.Drawing.Size(240, 255);
			this.advMain.TabIndex = 1;
			this.advMain.Templates.Add(this.rowTemplate1);
			this.advMain.Templates.Add(this.rowTemplate2);
			this.advMain.Templates.Add(this.rowTemplate3);
			this.advMain.Templates.Add(this.rowTemplate5);
			// 
			// rowTemplate5
			// 
			this.rowTemplate5.BackColor = System.Drawing.Color.White;
			this.rowTemplate5.CellTemplates.Add(this.sum_Suma);
			this.rowTemplate5.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate5.Height = 32;
			this.rowTemplate5.Name = "rowTemplate5";
			// 
			// sum_Suma
			// 
			this.sum_Suma.DesignName = "sum_Suma";
			this.sum_Suma.Location = new System.Drawing.Point(0, 0);
			this.sum_Suma.Size = new System.Drawing.Size(-1, 32);
			// 
			// cmnuMain
			// 
			this.cmnuMain.MenuItems.Add(this.cmnuItmAdd);
			this.cmnuMain.MenuItems.Add(this.cmnuItmEdt);
			this.cmnuMain.MenuItems.Add(this.cmnuItmDel);
			// 
			// cmnuItmAdd
			// 
			this.cmnuItmAdd.Text = "Dodaj...";
			this.cmnuItmAdd.Click += new System.EventHandler(this.cmnuItmAdd_Click);
			// 
			// cmnuItmEdt
			// 
			this.cmnuItmEdt.Text = "Edytuj...";
			this.cmnuItmEdt.Click += new System.EventHandler(this.cmnuItmEdt_Click);
			// 
			// cmnuItmDel
			// 
			this.cmnuItmDel.Text = "Usuń";
			this.cmnuItmDel.Click += new System.EventHandler(this.cmnuItmDel_Click);
			// 
			// imgMain
			// 
			this.imgMain.ImageSize = new System.Drawing.Size(12, 12);
			// 
			// tabPage0
			// 
			this.tabPage0.Controls.Add(this.advCst);
			this.tabPage0.Controls.Add(this.panel1);
			this.tabPage0.Location = new System.Drawing.Point(0, 0);
			this.tabPage0.Name = "tabPage0";
			this.tabPage0.Size = new System.Drawing.Size(240, 255);
			this.tabPage0.Text = "Dokument";
			// 
			// advCst
			// 
			this.advCst.BackColor = System.Drawing.Color.White;
			this.advCst.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.advCst.DataRows.Clear();
			this.advCst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advCst.Location = new System.Drawing.Point(0, 184);
			this.advCst.Name = "advCst";
			this.advCst.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.Row;
			this.advCst.Size = new System.Drawing.Size(240, 71);
			this.advCst.TabIndex = 3;
			this.advCst.Templates.Add(this.rowTemplate4);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.nudDocRabat);
			this.panel1.Controls.Add(this.nudDocReal);
			this.panel1.Controls.Add(this.nudDocTerm);
			this.panel1.Controls.Add(this.buttonDocNr);
			this.panel1.Controls.Add(this.buttonRabat);
			this.panel1.Controls.Add(this.txtDocNr);
			this.panel1.Controls.Add(this.lbl8);
			this.panel1.Controls.Add(this.dtWyst);
			this.panel1.Controls.Add(this.lbl5);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.lbl7);
			this.panel1.Controls.Add(this.lbl6);
			this.panel1.Controls.Add(this.lbl3);
			this.panel1.Controls.Add(this.lbl1);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.cmbDocTerm);
			this.panel1.Controls.Add(this.cmbDocReal);
			this.panel1.Controls.Add(this.cmbDocNa);
			this.panel1.Controls.Add(this.cmbDocRabat);
			this.panel1.Controls.Add(this.cmbDocPay);
			this.panel1.Controls.Add(this.txtUwagi);
			this.panel1.Controls.Add(this.cmbDocTyp);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 184);
			// 
			// nudDocRabat
			// 
			this.nudDocRabat.DecimalPlaces = 2;
			this.nudDocRabat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.nudDocRabat.Location = new System.Drawing.Point(61, 106);
			this.nudDocRabat.Maximum = new System.Decimal(new int[] {
																		99,
																		0,
																		0,
																		0});
			this.nudDocRabat.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.FixedSingle;
			this.nudDocRabat.MinusButton.Visible = false;
			this.nudDocRabat.Name = "nudDocRabat";
			this.nudDocRabat.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.FixedSingle;
			this.nudDocRabat.PlusButton.Visible = false;
			this.nudDocRabat.Size = new System.Drawing.Size(78, 20);
			this.nudDocRabat.TabIndex = 65;
			// 
			// nudDocReal
			// 
			this.nudDocReal.DecimalPlaces = 0;
			this.nudDocReal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.nudDocReal.Location = new System.Drawing.Point(61, 127);
			this.nudDocReal.Maximum = new System.Decimal(new int[] {
																	   999,
																	   0,
																	   0,
																	   0});
			this.nudDocReal.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.FixedSingle;
			this.nudDocReal.MinusButton.Visible = false;
			this.nudDocReal.Name = "nudDocReal";
			this.nudDocReal.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.FixedSingle;
			this.nudDocReal.PlusButton.Visible = false;
			this.nudDocReal.Size = new System.Drawing.Size(78, 20);
			this.nudDocReal.TabIndex = 64;
			// 
			// nudDocTerm
			// 
			this.nudDocTerm.DecimalPlaces = 0;
			this.nudDocTerm.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.nudDocTerm.Location = new System.Drawing.Point(61, 85);
			this.nudDocTerm.Maximum = new System.Decimal(new int[] {
																	   999,
																	   0,
																	   0,
																	   0});
			this.nudDocTerm.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.FixedSingle;
			this.nudDocTerm.MinusButton.Visible = false;
			this.nudDocTerm.Name = "nudDocTerm";
			this.nudDocTerm.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.FixedSingle;
			this.nudDocTerm.PlusButton.Visible = false;
			this.nudDocTerm.Size = new System.Drawing.Size(78, 20);
			this.nudDocTerm.TabIndex = 63;
			// 
			// buttonDocNr
			// 
			this.buttonDocNr.BorderEnabled = true;
			this.buttonDocNr.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Pressable;
			this.buttonDocNr.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.buttonDocNr.Location = new System.Drawing.Point(198, 1);
			this.buttonDocNr.Name = "buttonDocNr";
			this.buttonDocNr.Size = new System.Drawing.Size(42, 20);
			this.buttonDocNr.TabIndex = 54;
			this.buttonDocNr.TextDefault = "Aktual.";
			this.buttonDocNr.VistaButtonInflate = new System.Drawing.Size(-1, -1);
			this.buttonDocNr.Click += new System.EventHandler(this.btnDocNr_Click);
			// 
			// buttonRabat
			// 
			this.buttonRabat.BorderEnabled = true;
			this.buttonRabat.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Pressable;
			this.buttonRabat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.buttonRabat.Location = new System.Drawing.Point(198, 106);
			this.buttonRabat.Name = "buttonRabat";
			this.buttonRabat.Size = new System.Drawing.Size(42, 20);
			this.buttonRabat.TabIndex = 53;
			this.buttonRabat.TextDefault = "Aktual.";
			this.buttonRabat.VistaButtonInflate = new System.Drawing.Size(-1, -1);
			this.buttonRabat.Click += new System.EventHandler(this.buttonRabat_Click);
			// 
			// txtDocNr
			// 
			this.txtDocNr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtDocNr.Location = new System.Drawing.Point(61, 2);
			this.txtDocNr.MaxLength = 20;
			this.txtDocNr.Name = "txtDocNr";
			this.txtDocNr.Size = new System.Drawing.Size(136, 19);
			this.txtDocNr.TabIndex = 1;
			// 
			// dtWyst
			// 
			this.dtWyst.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtWyst.CustomFormat = "dd-MM-yyyy";
			this.dtWyst.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtWyst.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtWyst.Location = new System.Drawing.Point(61, 43);
			this.dtWyst.MinDate = new System.DateTime(1906, 1, 1, 0, 0, 0, 0);
			this.dtWyst.Name = "dtWyst";
			this.dtWyst.Size = new System.Drawing.Size(136, 20);
			this.dtWyst.TabIndex = 34;
			this.dtWyst.Value = new System.DateTime(2007, 12, 12, 0, 0, 0, 0);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(1, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 16);
			this.label2.Text = "Data wyst:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(1, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.Text = "Numer:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cmbDocNa
			// 
			this.cmbDocNa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocNa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocNa.Location = new System.Drawing.Point(198, 22);
			this.cmbDocNa.Name = "cmbDocNa";
			this.cmbDocNa.Size = new System.Drawing.Size(41, 20);
			this.cmbDocNa.TabIndex = 2;
			// 
			// txtUwagi
			// 
			this.txtUwagi.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txtUwagi.Location = new System.Drawing.Point(61, 149);
			this.txtUwagi.MaxLength = 40;
			this.txtUwagi.Multiline = true;
			this.txtUwagi.Name = "txtUwagi";
			this.txtUwagi.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtUwagi.Size = new System.Drawing.Size(178, 34);
			this.txtUwagi.TabIndex = 4;
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tabPage0);
			this.tabMain.Controls.Add(this.tabPage1);
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.tabMain.Location = new System.Drawing.Point(0, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(240, 278);
			this.tabMain.TabIndex = 0;
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrOK);
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Buttons.Add(this.tbrSep1);
			this.tbrMain.Buttons.Add(this.tbrSave);
			this.tbrMain.Buttons.Add(this.tbrPrt);
			this.tbrMain.Buttons.Add(this.tbrMail);
			this.tbrMain.Buttons.Add(this.tbrSep2);
			this.tbrMain.Buttons.Add(this.tbrAdd);
			this.tbrMain.Buttons.Add(this.tbrEdt);
			this.tbrMain.Buttons.Add(this.tbrDel);
			this.tbrMain.Buttons.Add(this.tbrSep3);
			this.tbrMain.Buttons.Add(this.tbrCst);
			this.tbrMain.Buttons.Add(this.tbrRoz);
			this.tbrMain.Buttons.Add(this.tbrSep4);
			this.tbrMain.Buttons.Add(this.tbrBrutto);
			this.tbrMain.Buttons.Add(this.tbrHis);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			// 
			// tbrSep1
			// 
			this.tbrSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbrSep2
			// 
			this.tbrSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbrSep4
			// 
			this.tbrSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbrBrutto
			// 
			this.tbrBrutto.ToolTipText = "Ceny Brutto";
			// 
			// tbrHis
			// 
			this.tbrHis.ToolTipText = "Historia transakcji";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "Pliki RTF|*.rtf|Wszystkie pliki|*.*";
			// 
			// FDoc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 278);
			this.ControlBox = false;
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.tbrMain);
			this.Name = "FDoc";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FDoc_Closing);
			this.tabPage1.ResumeLayout(false);
			this.tabPage0.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonDocNr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonRabat)).EndInit();
			this.tabMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sets the form up once: AppScale is 1 for a 240-pixel-wide client area and 2 otherwise
		/// and is stored in COptions; the combo lists filled here fix the index mappings that
		/// LoadDoc, SaveDoc and the change handlers rely on.
		/// </summary>
		public FDoc()
		{
			InitializeComponent();

			int AppScale = (this.ClientSize.Width == 240) ? 1 : 2;
			COptions.AppScale = AppScale;

			// NET CF !!!
			this.advMain.Font = COptions.DefaultFont;

			// Typy dokumentów
			cmbDocTyp.Hide();
			// An item's position is the document type code, used directly as SelectedIndex by
			// LoadDoc, NewDoc, SaveDoc and PopulateDoc, so the two "Pusty" entries hold positions
			// 5 and 6 to keep "Przyjęcie wewnętrzne" at 7 and "Wydanie wewnętrzne" at 8.
			cmbDocTyp.Items.Add("Faktura VAT");
			cmbDocTyp.Items.Add("Wydanie zewnętrzne");
			cmbDocTyp.Items.Add("Zamówienie klienta");
			cmbDocTyp.Items.Add("Sprzedaż paragonowa");
			cmbDocTyp.Items.Add("Faktura zakupu");
			cmbDocTyp.Items.Add("Pusty");
			cmbDocTyp.Items.Add("Pusty");
			cmbDocTyp.Items.Add("Przyjęcie wewnętrzne");
			cmbDocTyp.Items.Add("Wydanie wewnętrzne");
			cmbDocTyp.Show();

			// Data wystawienia
			dtWyst.Value = DateTime.Today;

			// Faktura/paragon
			cmbDocNa.Hide();
			// SaveDoc stores the chosen index, 0 or 1, as DocNa; the combo is shown only for type
			// 2.
			cmbDocNa.Items.Add("Faktura");
			cmbDocNa.Items.Add("Paragon");
			cmbDocNa.SelectedIndex = 0;
			cmbDocNa.Show();

			// Termin płatności
			cmbDocTerm.Hide();
			// Entry 0, "wybierz", is a prompt; cmbDocTerm_SelectedIndexChanged maps the other
			// entries to day counts and snaps back to it.
			cmbDocTerm.Items.Add("wybierz");
			cmbDocTerm.Items.Add("0 dni");
			cmbDocTerm.Items.Add("1 dzień");
			cmbDocTerm.Items.Add("3 dni");
			cmbDocTerm.Items.Add("7 dni");
			cmbDocTerm.Items.Add("14 dni");
			cmbDocTerm.Items.Add("21 dni");
			cmbDocTerm.Items.Add("28 dni");
			cmbDocTerm.Items.Add("35 dni");
			cmbDocTerm.SelectedIndex = 0;
			cmbDocTerm.Show();

			// Rabat
			cmbDocRabat.Hide();
			// Entry i from 1 to 11 sets a discount of i-1 percent in nudDocRabat; entry 0 changes
			// nothing.
			cmbDocRabat.Items.Add("wybierz");
			cmbDocRabat.Items.Add("0%");
			cmbDocRabat.Items.Add("1%");
			cmbDocRabat.Items.Add("2%");
			cmbDocRabat.Items.Add("3%");
			cmbDocRabat.Items.Add("4%");
			cmbDocRabat.Items.Add("5%");
			cmbDocRabat.Items.Add("6%");
			cmbDocRabat.Items.Add("7%");
			cmbDocRabat.Items.Add("8%");
			cmbDocRabat.Items.Add("9%");
			cmbDocRabat.Items.Add("10%");
			cmbDocRabat.SelectedIndex = 0;
			cmbDocRabat.Show();

			// Realizacja
			cmbDocReal.Hide();
			// Entry i from 1 to 6 sets i-1 delivery days in nudDocReal; entry 0 changes nothing.
			cmbDocReal.Items.Add("wybierz");
			cmbDocReal.Items.Add("0 dni");
			cmbDocReal.Items.Add("1 dzień");
			cmbDocReal.Items.Add("2 dni");
			cmbDocReal.Items.Add("3 dni");
			cmbDocReal.Items.Add("4 dni");
			cmbDocReal.Items.Add("5 dni");
			cmbDocReal.SelectedIndex = 0;
			cmbDocReal.Show();

			// Ikony
			ImageList ilsqr = new ImageList();
			// On the doubled scale the toolbar icons are 32x32; otherwise the ImageList keeps its
			// default size.
			if (AppScale == 2) 
			{
				ilsqr.ImageSize = new Size(32, 32);
			}
			// Images are added in the order of the ImageIndex values assigned below, 0 to 11, so
			// adding or removing one shifts the icon of every later button.
			ilsqr.Images.Add(CTools.GetIcon("BOK"));
			ilsqr.Images.Add(CTools.GetIcon("BCancel"));
			ilsqr.Images.Add(CTools.GetIcon("BSave"));
			ilsqr.Images.Add(CTools.GetIcon("BPrint"));
			ilsqr.Images.Add(CTools.GetIcon("BMail"));
			ilsqr.Images.Add(CTools.GetIcon("BAdd"));
			ilsqr.Images.Add(CTools.GetIcon("BEdit"));
			ilsqr.Images.Add(CTools.GetIcon("BDelete"));			
			ilsqr.Images.Add(CTools.GetIcon("BKnt"));
			ilsqr.Images.Add(CTools.GetIcon("BRoz"));
			ilsqr.Images.Add(CTools.GetIcon("BBrutto"));
			ilsqr.Images.Add(CTools.GetIcon("BHis"));

			tbrMain.ImageList = ilsqr;
			tbrOK.ImageIndex = 0;
			tbrClose.ImageIndex = 1;
			tbrSave.ImageIndex = 2;
			tbrPrt.ImageIndex = 3;
            tbrMail.ImageIndex = 4;
			tbrAdd.ImageIndex = 5;
			tbrEdt.ImageIndex = 6;
			tbrDel.ImageIndex = 7;			
			tbrCst.ImageIndex = 8;
			tbrRoz.ImageIndex = 9;
			tbrBrutto.ImageIndex = 10;
			tbrHis.ImageIndex = 11;
		}

		/// <summary>
		/// Resets the form for one document: DocType picks the number symbol and stock direction,
		/// and eStatus chooses between creating a new document (ADD) and reading a stored one
		/// (EDIT, PREVIEW).
		/// </summary>
		public void LoadDoc(int DocType, string DocNr, CEnums.EnumOpStatus eStatus)
		{
			// Czy można zmieniać numer dokumentu
			if(COptions.DocNrChange == 1) 
			{
				// With DocNrChange 1 the number can be typed and applied through buttonDocNr;
				// otherwise it is read-only.
				txtDocNr.Enabled = true;
				buttonDocNr.Visible = true;
			} 
			else
			{
				txtDocNr.Enabled = false;
				buttonDocNr.Visible = false;
			}

			// Widoczność przycisku na pasku narzędzi drukowania
			if(COptions.PrintLoad == 0) 
			{
				// With PrintLoad 0 the print button and the separator after it are hidden.
				tbrPrt.Visible = false;
				tbrSep2.Visible = false;
			} 

			// Ustawienie głównej zakładki
			tabMain.SelectedIndex = 0;

			// Wyczyszczenia danych klienta
			advCst.DataRows.Clear();

			// Domyślne dane
			cmbDocTyp.SelectedIndex = COptions.Doc;
			// These defaults from COptions are overwritten by PopulateDoc for EDIT and PREVIEW.
			// cmbDocPay is set before nudDocTerm because its change handler resets the term.
			dtWyst.Value = DateTime.Today;
			cmbDocPay.SelectedIndex = COptions.DocPay;
			nudDocRabat.Value = COptions.DocRabat;
			nudDocTerm.Value = COptions.DocTerm;
			nudDocReal.Value = COptions.DocReal;
			txtUwagi.Text = "";

			// Setup data
			this.DocNr = DocNr;
			this.eStatus = eStatus;
			this.DocType = DocType;
			String DocSymbol = "";

			// Everything is enabled again first, because a previous load of type 7 or 8 disabled
			// these fields through FEnabled.
			cmbDocPay.Enabled = true;
			cmbDocTerm.Enabled = true;
			cmbDocRabat.Enabled = true;
			cmbDocReal.Enabled = true;
			nudDocTerm.Enabled = true;
			nudDocRabat.Enabled = true;
			nudDocReal.Enabled = true;
			cmbDocNa.Enabled = true;

			// Types 5, 6 and any other code match no case: DocSymbol stays empty and flgAddStan
			// keeps its value from the previous load.
			switch (DocType) 
			{
					// Wybór symbolu dokumentu i zablokowanie 
				case 0:
					DocSymbol = "FV";
					flgAddStan = true;
					break;
				case 1:
					DocSymbol = "WZ";
					flgAddStan = true;
					break;
				case 2:
					DocSymbol = "ZK";
					flgAddStan = true;
					break;
				case 3:
					DocSymbol = "SP";
					flgAddStan = true;
					break;
				case 4:
					DocSymbol = "FZ";
					flgAddStan = false;
					break;
				case 7:
					DocSymbol = "PW";
					flgAddStan = false;
					FEnabled();
					break;
				case 8:
					DocSymbol = "WW";
					flgAddStan = true;
					FEnabled();
					break;
			}

			int YearInt;

			switch (eStatus) 
			{
				case CEnums.EnumOpStatus.ADD: // --- DODAJ --- 
					// RokId is the current year and YearInt its last two digits for years 2000 to
					// 2099; GetLastNr is given the type and year, plus the current month when
					// NrMonth is non-zero.
					RokId = DateTime.Today.Year;
					YearInt = RokId - 2000;
					if (COptions.NrMonth == 0)
						DocId = CBase.GetLastNr(DocType,RokId);
					else
						DocId = CBase.GetLastNr(DocType,RokId,DateTime.Today.Month);
					if (COptions.NrMonth == 0)
					{
						// Example: type 0, DocId 12 and user "abc" give "FV/00012/yy/ABC", with yy
						// the two-digit year; the month variant below gives
						// "FV/00012/mm/yyyy/ABC".
						this.DocNr = DocSymbol + "/" + DocId.ToString("00000") + "/"+ YearInt.ToString("00") +"/" +COptions.Usr.ToUpper();
					}
					else
					{
						this.DocNr = DocSymbol + "/" + DocId.ToString("00000") + "/"+ DateTime.Today.Month.ToString("00") +"/" + DateTime.Today.Year.ToString("0000") + "/" +COptions.Usr.ToUpper();
					}

					this.Text = "Nowy dokument";
					txtDocNr.Text = this.DocNr;
					// The type must be selected before NewDoc, which stores
					// cmbDocTyp.SelectedIndex as DocTyp.
					cmbDocTyp.SelectedIndex = DocType;
					// NewDoc stores the rows under the new number right away; payment type, term
					// and discount stay disabled until PopulateCst enables them for a non-empty
					// customer code.
					NewDoc();
					advMain.DataRows.Clear();
					cmbDocPay.Enabled = false;
					cmbDocTerm.Enabled = false;
					cmbDocRabat.Enabled = false;
					nudDocTerm.Enabled = false;
					nudDocRabat.Enabled = false;
					break;
				case CEnums.EnumOpStatus.EDIT: // --- EDYTUJ ---
					this.Text = "Edycja dokumentu";
					txtDocNr.Text = this.DocNr;
					PopulateDoc();
					PopulatePos();
					break;
				case CEnums.EnumOpStatus.PREVIEW: // --- PODGLĄD ---
					this.Text = "Podgląd: " + this.DocNr;
					// Preview uses the same loading as edit, including the stored totals and
					// customer balance that UpdateBrutto rewrites through PopulatePos.
					PopulateDoc();
					PopulatePos();
					break;
			}

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Opens XArt.frm for a new line of this document with the header discount. The customer
		/// code from advCst row 0 is passed when present; with an empty list the indexing throws
		/// and the overload without a code is used.
		/// </summary>
		private void AddArt()
		{
			Cursor.Current = Cursors.WaitCursor;
			try 
			{
				XArt.frm.LoadDoc(DocNr,DocId,nudDocRabat.Value,false,flgAddStan,advCst.DataRows[0][0].ToString());
			} 
			catch 
			{
				XArt.frm.LoadDoc(DocNr,DocId,nudDocRabat.Value,false,flgAddStan);
			}
			XArt.frm.Show();
		}

		/// <summary>
		/// Same as AddArt, except that the fourth argument is true.
		/// </summary>
		private void EdtArt()
		{
			try 
			{
				XArt.frm.LoadDoc(DocNr,DocId,nudDocRabat.Value,true,flgAddStan,advCst.DataRows[0][0].ToString());
			} 
			catch
			{
				XArt.frm.LoadDoc(DocNr,DocId,nudDocRabat.Value,true,flgAddStan);
			}
			XArt.frm.Show();
		}

		private void DelArt()
		{
			// Column 0 of a lines row is the article code Kod.
			Row drwDelRow = advMain.SelectedRow;
			if (drwDelRow != null && System.Windows.Forms.DialogResult.Yes == CMessages.MessageDel()) 
			{
				// Stock changes only when MagCtrl is 1, and for a type 2 document only when MagZK
				// is not 1.
				if (COptions.MagCtrl == 1 && (DocType != 2 || COptions.MagZK != 1)) 
				{
					// With stock control on (and not for a ZK with MagZK set), deleting a line
					// reverses the quantity of all the document's lines of its article, as they
					// are all deleted below. When flgAddStan is set the quantity goes back into
					// stock, otherwise it is taken out. Both are read before the lines are deleted.
					decimal stan = CBase.ExecuteDecimal("SELECT Stan FROM Art WHERE Kod='"+CTools.GetProperString(drwDelRow[0].ToString())+"'");
					SqlCeCommand cmdIlosc = CBase.GetSqlCmd("SELECT SUM(Ilosc) FROM Pos WHERE DocNr=@DocNr AND Kod=@Kod");
					cmdIlosc.Parameters.AddWithValue("@DocNr", DocNr);
					cmdIlosc.Parameters.AddWithValue("@Kod", drwDelRow[0].ToString());
					decimal ilosc = (decimal)cmdIlosc.ExecuteScalar();
					// Example: Stan 10 and lines totalling 3 give 13 when flgAddStan is set and 7
					// otherwise.
					if (flgAddStan) 
					{
						stan = stan + ilosc;
					} 
					else 
					{
						stan = stan - ilosc;
					}
					CBase.ExecuteSql("UPDATE Art SET Stan='"+ CTools.GetDecimal(stan) +"' WHERE Kod='"+CTools.GetProperString(drwDelRow[0].ToString())+"'");
				}
				// Removes every line of this article in the document, not only the selected one,
				// which is the same set the stock correction above covered.
				CBase.ExecuteSql("DELETE Pos WHERE DocNr='"+CTools.GetProperString(DocNr)+"' AND Kod='"+CTools.GetProperString(drwDelRow[0].ToString())+"'");
				// PopulatePos recalculates the totals and PopulateCst refreshes the balance shown;
				// the empty catch covers a document with no customer row.
				PopulatePos();
				try
				{
					PopulateCst(advCst.DataRows[0][0].ToString());
				}
				catch
				{
				}
				XArt.frm.ClearList();
			}
		}

		/// <summary>
		/// Copies a customer's payment type, term and discount from Cst into the header. PlTyp is
		/// used as the cmbDocPay index, and the term is set after it because changing that combo
		/// resets nudDocTerm to COptions.DocTerm.
		/// </summary>
		public void PopulateRabat(string kod)
		{
			cmbDocPay.SelectedIndex = CBase.GetRecordInt("SELECT PlTyp FROM Cst WHERE Kod='"+CTools.GetProperString(kod)+"'");
			nudDocTerm.Value = CBase.GetRecordInt("SELECT PlTrm FROM Cst WHERE Kod='"+CTools.GetProperString(kod)+"'");
			nudDocRabat.Value = CTools.GetDecimal(CBase.GetRecordStr("SELECT Rabat FROM Cst WHERE Kod='"+CTools.GetProperString(kod)+"'"));
		}

		/// <summary>
		/// Loads the customer panel for code kod; the five selected columns fill rowTemplate4's
		/// cells in order: code, joined names, city and address, NIP and balance.
		/// </summary>
		public void PopulateCst(string kod)
		{
			Cursor.Current = Cursors.WaitCursor;

			advCst.DataRows.Clear();
			advCst.DbConnector.Command = CBase.GetSqlCmd("SELECT Kod,Nazwa + Nazwa2,Miasto + ', ' + Adres,Nip,Saldo FROM Cst WHERE Kod='"+CTools.GetProperString(kod)+"'");
			advCst.Reload();

			// No match, which includes an empty code, opens XCst.frm loaded with kod.
			if (advCst.DataRows.Count == 0) 
			{
				Cursor.Current = Cursors.WaitCursor;				
				XCst.frm.LoadDoc(kod,true);
				XCst.frm.Show();
			}

			// The payment fields follow the code, not the lookup: a non-empty code enables them
			// even when no Cst row was found.
			bool Enab = (kod.Length == 0) ? false : true;
			cmbDocPay.Enabled = Enab;
			cmbDocTerm.Enabled = Enab;
			cmbDocRabat.Enabled = Enab;
			nudDocTerm.Enabled = Enab;
			nudDocRabat.Enabled = Enab;

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Creates the stored rows for a number built in LoadDoc. First the document's own Roz row
		/// is inserted, with Kod '0', zero Saldo and Rozl and an empty NrOdw, by which UpdateBrutto
		/// tells it apart from KP/KW rows. Then the Doc row is inserted with no lines. A failing
		/// Roz insert is reported, but the Doc insert is still tried.
		/// </summary>
		public void NewDoc()
		{
			Cursor.Current = Cursors.WaitCursor;

			StringBuilder sbRoz = new StringBuilder();
			sbRoz.Append("INSERT INTO Roz (Kod,DocNr,DtaWyst,DtaTerm,Saldo,Rozl,PlTyp,NrOdw) VALUES (");
			sbRoz.Append("'"); sbRoz.Append(0); sbRoz.Append("',");
			sbRoz.Append("'"); sbRoz.Append(CTools.GetProperString(DocNr)); sbRoz.Append("',");
			sbRoz.Append("GETDATE(),GETDATE(),0,0,0,'')");
			try
			{
				CBase.ExecuteSql(sbRoz.ToString());
			} 
			catch (SqlCeException ex)
			{
				CErr.ShowSqlErr(ex);
			}
			catch (Exception ex)
			{
				CErr.ShowStdErr(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			StringBuilder sbInsert = new StringBuilder();
			sbInsert.Append("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,DocNa,Pos,Status) VALUES (");
			sbInsert.Append("'"); sbInsert.Append(CTools.GetProperString(DocNr)); sbInsert.Append("',");
			sbInsert.Append(RokId); sbInsert.Append(",");
			sbInsert.Append(DocId);	sbInsert.Append(",");
			sbInsert.Append(cmbDocTyp.SelectedIndex); sbInsert.Append(",");
			sbInsert.Append("'"); sbInsert.Append(CTools.GetProperString(COptions.Usr.ToUpper())); sbInsert.Append("',");
			// Status 0 puts the document among the ones whose Brutto LimKredytu adds up.
			sbInsert.Append("GETDATE(),0,0,0)");
			try
			{
				CBase.ExecuteSql(sbInsert.ToString());
				// Shows the empty lines list and runs UpdateBrutto on the new Doc row.
				PopulatePos();
			} 
			catch (SqlCeException ex)
			{
				CErr.ShowSqlErr(ex);
			}
			catch (Exception ex)
			{
				CErr.ShowStdErr(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Writes the header back in order: the Roz row (customer, dates, payment type), then the
		/// Doc row, then UpdateBrutto. UpdateBrutto reads DocTyp, PlTyp and Cst from Doc, so it
		/// needs the Doc update done first.
		/// </summary>
		private void SaveDoc()
		{
			Cursor.Current = Cursors.WaitCursor;

			nudDocReal.UpdateValue();
			nudDocTerm.UpdateValue();
			nudDocRabat.UpdateValue();

			// Doc.Pos stores the number of lines at save time.
			int cntPos = CBase.RecordCount("Pos WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");

			StringBuilder sbDoc= new StringBuilder();
			sbDoc.Append("UPDATE Doc SET ");
			sbDoc.Append("DocDta="+CTools.GetDate(dtWyst.Value)+","); 
			sbDoc.Append("Pos="+cntPos.ToString()+",");
			sbDoc.Append("DocTyp="+cmbDocTyp.SelectedIndex.ToString()+",");
			sbDoc.Append("DocNa="+cmbDocNa.SelectedIndex.ToString()+",");
			sbDoc.Append("DocReal="+nudDocReal.Value.ToString()+",") ;
			sbDoc.Append("PlTyp="+cmbDocPay.SelectedIndex.ToString()+",");
			sbDoc.Append("PlTrm="+nudDocTerm.Value+",");
			sbDoc.Append("Rabat="+CTools.GetDecimalSql(nudDocRabat.Value.ToString())+",");

			// Klient
			string ckod = "";
			string cna1 = "";
			if (advCst.DataRows.Count > 0) 
			{
				ckod = advCst.DataRows[0][0].ToString();
				cna1 = advCst.DataRows[0][1].ToString();
				// CstName keeps at most the first 40 characters of the customer name.
				if (cna1.Length > 40) cna1=cna1.Substring(0,40);
			}
			sbDoc.Append("Cst='"+ CTools.GetProperString(ckod)+"',");
			sbDoc.Append("CstName='"+ CTools.GetProperString(cna1)+"',");

			// Uwagi
			sbDoc.Append("Uwagi='"+ CTools.GetProperString(txtUwagi.Text)+"'");
			sbDoc.Append(" WHERE DocNr='"+CTools.GetProperString(DocNr)+"' ");

			// Data płatności
			DateTime cDtaWyst = dtWyst.Value;
			// The due date is the issue date plus the term in days; a term of 14 puts DtaTerm two
			// weeks after DtaWyst.
			DateTime cDtaTerm = cDtaWyst.AddDays(Convert.ToDouble(nudDocTerm.Value));

			// Rozrachunki
			StringBuilder sbRoz= new StringBuilder();
			sbRoz.Append("UPDATE Roz SET Kod = '"+CTools.GetProperString(ckod)+"', ");
			sbRoz.Append("DtaWyst="+CTools.GetDate(dtWyst.Value)+",");
			sbRoz.Append("DtaTerm="+CTools.GetDate(cDtaTerm)+",");
			sbRoz.Append("PlTyp = "+cmbDocPay.SelectedIndex+ "" + " WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");

			try
			{
                CBase.ExecuteSql(sbRoz.ToString());
				CBase.ExecuteSql(sbDoc.ToString());
				UpdateBrutto();
			} 
			catch (SqlCeException ex)
			{
				CErr.ShowSqlErr(ex);
			}
			catch (Exception ex)
			{
				CErr.ShowStdErr(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}


		/// <summary>
		/// Reads the Doc row for DocNr into the header; empty DocTyp, DocNa or PlTyp text falls
		/// back to index 0. An error is shown and leaves the remaining fields as they were. The
		/// reader is closed before PopulateCst, which runs even when no row was read, so an empty
		/// customer code opens XCst.frm.
		/// </summary>
		private void PopulateDoc()
		{
			string AdvKod = "";
			CBase.rdr = CBase.ExecuteReader("SELECT * FROM Doc WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
			if (CBase.rdr.Read()) 
			{
				try 
				{
					string sDocTyp = CBase.rdr["DocTyp"].ToString();
					string sDocNa = CBase.rdr["DocNa"].ToString();
					DateTime yDocDta = DateTime.Parse(CBase.rdr["DocDta"].ToString());
					string sPlTyp = CBase.rdr["PlTyp"].ToString();                    
					decimal dPlTrm = CTools.GetDecimal(CBase.rdr["PlTrm"].ToString());
					decimal dDocReal = CTools.GetDecimal(CBase.rdr["DocReal"].ToString());
					decimal dRabat = CTools.GetDecimal(CBase.rdr["Rabat"].ToString());
					
					DocId = int.Parse(CBase.rdr["DocId"].ToString());
					cmbDocTyp.SelectedIndex = (sDocTyp.Length == 0) ? 0 : int.Parse(sDocTyp);
					dtWyst.Value = yDocDta;
					cmbDocNa.SelectedIndex = (sDocNa.Length == 0) ? 0 : int.Parse(sDocNa);					
					// Payment type is set before the term, so the stored PlTrm overwrites the
					// reset done by the payment change handler.
					cmbDocPay.SelectedIndex = (sPlTyp.Length == 0) ? 0 : int.Parse(sPlTyp);
					nudDocTerm.Value = dPlTrm;
					nudDocReal.Value = dDocReal;
					nudDocRabat.Value = dRabat;
					txtUwagi.Text = CBase.rdr["Uwagi"].ToString();
					AdvKod = CBase.rdr["Cst"].ToString();
				} 
				catch (SqlCeException ex)
				{
					CErr.ShowSqlErr(ex);
				}
				catch (Exception ex)
				{
					CErr.ShowStdErr(ex);
				}
				finally 
				{
					Cursor.Current = Cursors.Default;
				}
			}
			CBase.rdr.Close();
			PopulateCst(AdvKod);
		}

		/// <summary>
		/// Reloads the lines for DocNr with net or gross prices depending on flgBrutto, puts the
		/// line count in header cell 0 and the price label in cell 4, then refreshes the footer sum
		/// and runs UpdateBrutto.
		/// </summary>
		public void PopulatePos()
		{
			Cursor.Current = Cursors.WaitCursor;
			if (flgBrutto) 
			{
				// Gross is Netto*(100+Vat)/100; Netto 100 with Vat 23 lists 123.
				advMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Kod,Nazwa,Ilosc,Netto*(100+Vat)/100 as Brutto,Rabat FROM Pos WHERE DocNr='"+ CTools.GetProperString(DocNr) +"'");
			} 
			else 
			{
				advMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Kod,Nazwa,Ilosc,Netto,Rabat FROM Pos WHERE DocNr='"+ CTools.GetProperString(DocNr) +"'");
			}
			advMain.Reload();
			advMain.HeaderRow[0] = "Liczba pozycji: " + CBase.RecordCount("Pos WHERE DocNr='"+ CTools.GetProperString(DocNr) +"'");
			advMain.HeaderRow[4] = (flgBrutto) ? "Brutto" : "Netto";
			PopulateSum();
			UpdateBrutto();
			Cursor.Current = Cursors.Default;
		}

		// Podsumowanie dokumentu
		private void PopulateSum()
		{
			// The footer gets a one-element array for its single cell; if RecordSumDoc throws, the
			// cell is left empty.
			string[] sum = new string[1] {""};
			try 
			{
				sum[0] = CBase.RecordSumDoc(DocNr);
			} 
			catch { }

			advMain.FooterRow.SetData(sum);
		}

		/// <summary>
		/// Recomputes the gross total and settles it against the KP/KW rows whose NrOdw is this
		/// document: their Saldo sum counts as KP and their Rozl sum as KW. The cash path runs only
		/// when the stored PlTyp is 0 and the term is 0. Otherwise the document's Roz row keeps the
		/// unpaid rest and the customer balance is rebuilt from all of that customer's document
		/// rows.
		/// </summary>
		private void UpdateBrutto()
		{
			if (DocNr == null)
				return;

			decimal NewBrutto =CBase.BruttoDoc(DocNr); // warBrutto nie używane
			warBrutto = NewBrutto;                     // warBrutto nie używane            

			decimal Zaplata = 0;

			// Zaplata is the full gross when the shown payment type is index 0 (Gotówka), else 0;
			// it is written only on the cash path.
			Zaplata = (cmbDocPay.SelectedIndex == 0) ? NewBrutto : 0;  // == zaplacone

			// Parametry sprawdzenia zobowiązań
			string sumKp = "SUM(ROUND((Saldo-Rozl),2))";
			string dsumKp = (CTools.GetDecimalSql(CBase.GetRecordStr("SELECT SUM(Saldo) FROM Roz WHERE NrOdw='"+CTools.GetProperString(DocNr)+"'")));
			string dsumKw = (CTools.GetDecimalSql(CBase.GetRecordStr("SELECT SUM(Rozl) FROM Roz WHERE NrOdw='"+CTools.GetProperString(DocNr)+"'")));
			string kodCst = CTools.GetProperString(CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='"+ CTools.GetProperString(DocNr) +"'"));
			decimal saldoCst = 0.0M;		

			int docTyp = CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
			int PlTyp = CBase.GetRecordInt("SELECT PlTyp FROM Doc WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");

			if(PlTyp == 0 && nudDocTerm.Value == 0) //Gotowka
			{
				// A KW total above zero on a type 4 document, or else a KP total above zero,
				// blocks immediate cash settlement: the message is shown and nothing is updated.
				if (docTyp == 4 && CTools.GetDecimal(dsumKw) > 0) 
				{                      
					CMessages.MessageOk("Masz wystawione KW dla dokumentu: "+ DocNr +" na sumę: "+ dsumKw +". Aby rozliczyć dokument natychmiastowo gotówką usuń wystawione KW.");
					return;
				} 
				else if (CTools.GetDecimal(dsumKp) > 0) 
				{
					CMessages.MessageOk("Masz wystawione KP dla dokumentu: "+ DocNr +" na sumę: "+dsumKp+". Aby rozliczyć dokument natychmiastowo gotówką usuń wystawione KP.");
					return;
				}
                
				
				// On the cash path the paid amount equals the gross, and the document's own Roz
				// row is zeroed in Rozl for type 4 or in Saldo for other types.
				CBase.ExecuteSql("UPDATE Doc SET Brutto=" + CTools.GetDecimal(NewBrutto) + ",Zaplata=" + CTools.GetDecimal(Zaplata) + " WHERE DocNr='" + CTools.GetProperString(DocNr) + "'");
				bool UpCst = false;
				if (docTyp == 4) 
				{
					decimal LzRozl = CBase.ExecuteDecimal("Select Rozl From Roz WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
					if (LzRozl>0) 
					{
						UpCst = true;
						CBase.ExecuteSql("UPDATE Roz SET Rozl=0 WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
					}
				} 
				else
				{
					decimal LzSaldo = CBase.ExecuteDecimal("Select Saldo From Roz WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
					if (LzSaldo>0) 
					{
						UpCst = true;
						CBase.ExecuteSql("UPDATE Roz SET Saldo=0 WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
					}
				}				
				// The customer balance moves only when the Roz row still held an open amount:
				// down for a receivable, up for a payable (type 4). This keeps repeated saves of a
				// cash document from moving it by NewBrutto again.
				if (UpCst)
				{
					CBase.ExecuteSql("UPDATE Cst SET Saldo=Saldo " + (docTyp == 4 ? "+" : "-") + CTools.GetDecimal(NewBrutto) + " WHERE Kod ='" + kodCst + "'");
				}                
			} 
			else
			{
				// On the credit path Zaplata is what the KW rows (type 4) or KP rows already
				// cover.
				if (docTyp == 4) 
				{
					CBase.ExecuteSql("UPDATE Doc SET Brutto=" + CTools.GetDecimal(NewBrutto) +",Zaplata=" +
						CTools.GetDecimal(CTools.GetDecimal(dsumKw)) +" WHERE DocNr='" + CTools.GetProperString(DocNr) + "'");
				}
				else
				{
					CBase.ExecuteSql("UPDATE Doc SET Brutto=" + CTools.GetDecimal(NewBrutto) +",Zaplata=" +
						CTools.GetDecimal(CTools.GetDecimal(dsumKp)) +" WHERE DocNr='" + CTools.GetProperString(DocNr) + "'");
				}

				if (docTyp == 4)
				{
					if (dsumKw == "") dsumKw = "0.00";
					// The remainder is written as an SQL expression, and an empty sum is first
					// replaced by "0.00" so the expression stays valid; gross 500 with a KP total
					// of "200.00" sets Saldo=500-200, which is 300.
					CBase.ExecuteSql("UPDATE Roz SET Rozl=" + CTools.GetDecimal(NewBrutto) + "-"+ dsumKw + " WHERE DocNr='" + CTools.GetProperString(DocNr) + "'");
				}
				else
				{
					if (dsumKp == "") dsumKp = "0.00";
					CBase.ExecuteSql("UPDATE Roz SET Saldo=" + CTools.GetDecimal(NewBrutto) + "-"+ dsumKp + " WHERE DocNr='" + CTools.GetProperString(DocNr) + "'");
				}
				
				// The customer's balance is the sum of ROUND(Saldo-Rozl,2) over their rows with an
				// empty NrOdw, so KP/KW rows are left out; the result overwrites Cst.Saldo for
				// either document type.
				CBase.rdr = CBase.ExecuteReader("SELECT " + sumKp + " AS WSaldo FROM Roz WHERE Kod ='" + kodCst + "' AND NrOdw=''");
				while (CBase.rdr.Read()) 
				{
					saldoCst = saldoCst + CTools.GetDecimal(CBase.rdr["WSaldo"].ToString());
				}
				CBase.rdr.Close();

				if (docTyp == 4) 
				{
					CBase.ExecuteSql("UPDATE Cst SET Saldo=" + CTools.GetDecimal(saldoCst) + " WHERE Kod ='" + kodCst + "'");
				}        
				else
				{
					CBase.ExecuteSql("UPDATE Cst SET Saldo=" + CTools.GetDecimal(saldoCst) + " WHERE Kod ='" + kodCst + "'");
				}
			}
		}

		/// <summary>
		/// Picking entry i sets the discount to i-1 percent, so entry 6, "5%", gives 5. The combo
		/// then returns to "wybierz" so the same entry can be picked again; that reset re-enters
		/// this handler with index 0, which changes nothing.
		/// </summary>
		private void cmbDocRabat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int Rab = cmbDocRabat.SelectedIndex - 1;
			if (Rab != -1) 
			{
				nudDocRabat.Value = Rab;
			}
			if(cmbDocRabat.SelectedIndex > 0) cmbDocRabat.SelectedIndex = 0;
			nudDocRabat.Focus();
		}

		/// <summary>
		/// Same pattern for delivery days: entry 3, "2 dni", sets 2.
		/// </summary>
		private void cmbDocReal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int Real = cmbDocReal.SelectedIndex - 1;
			if (Real != -1) 
			{
				nudDocReal.Value = Real;
			}
			if(cmbDocReal.SelectedIndex > 0) cmbDocReal.SelectedIndex = 0;
			nudDocReal.Focus();
		}

		private void cmbDocTerm_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int Ter;
			// A table is used because the entries are not evenly spaced: entry 5, "14 dni", sets
			// 14. The -1 for "wybierz" leaves the term unchanged.
			switch (cmbDocTerm.SelectedIndex) 
			{
				case 0:
					Ter = -1;
					break;
				case 1:
					Ter = 0;
					break;
				case 2:
					Ter = 1;
					break;
				case 3:
					Ter = 3;
					break;
				case 4:
					Ter = 7;
					break;
				case 5:
					Ter = 14;
					break;
				case 6:
					Ter = 21;
					break;
				case 7:
					Ter = 28;
					break;
				case 8:
					Ter = 35;
					break;
				default:
					Ter = 0;
					break;
			}
			if (Ter != -1) 
			{
				nudDocTerm.Value = Ter;
 			}			
			if(cmbDocTerm.SelectedIndex > 0) cmbDocTerm.SelectedIndex = 0;
			nudDocTerm.Focus();
		}

		/// <summary>
		/// Sprawdzenie, czy klient przekroczył swój limit kredytu. 
		/// </summary>
		/// <param name="limitKredytu">Limit kredytu klienta.</param>
		/// <param name="limitWykorzystany">Suma kredytu wykorzystana przez klienta
		/// wraz z dokumentami o statusie OPEN.</param>
		/// <returns>true - przekroczył,
		/// w wypadku wyłączonych limitów limitu kredytu lub problemów z bazą
		/// zwraca false</returns>
		private bool LimKredytu(string kod, out decimal limitKredytu, out decimal limitWykorzystany)
		{
			// Returns true only when the customer's LimitKredytu is above zero and the Brutto sum
			// of their Status 0 documents is larger. A limit of 1000 with 1200 open gives true; a
			// limit of exactly 1200 gives false. The out values are filled whenever the limit is
			// above zero and stay 0 otherwise.
			bool klientPrzekroczyl = false;
			limitKredytu = 0;
			limitWykorzystany = 0;
			try
			{
				decimal daneLimitKredytu = CBase.ExecuteDecimal(string.Format("SELECT LimitKredytu FROM Cst WHERE Kod='{0}'", CTools.GetProperString(kod)));
				if (daneLimitKredytu > 0)
				{
					decimal wykorzystanyKredyt;
					// Kwota nowego dokumentu jest już w Doc.Brutto (zapisuje ją PopulatePos).
					if (NewDokDodaj == true)
					{
						wykorzystanyKredyt = CBase.ExecuteDecimal("SELECT SUM(Brutto) FROM Doc WHERE Status = 0 AND Cst = '" + CTools.GetProperString(kod) + "'");
						NewDokDodaj = false;
					}
					else
					{
						wykorzystanyKredyt = CBase.ExecuteDecimal("SELECT SUM(Brutto) FROM Doc WHERE Status = 0 AND Cst = '" + CTools.GetProperString(kod) + "'");
					}
					limitKredytu = daneLimitKredytu;
					limitWykorzystany = wykorzystanyKredyt;
					if (daneLimitKredytu < wykorzystanyKredyt)
						klientPrzekroczyl = true;
				}
			}
			catch // błędy w bazie lub problemy z konwersją 
			{
			}
			return klientPrzekroczyl;
		}

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string advKod = "";
			string advNaz = "";

			// Cases are positions in tbrMain.Buttons as added in InitializeComponent, separators
			// included at 2, 6, 10 and 13, so reordering or inserting buttons changes which case
			// runs.
			switch (tbrMain.Buttons.IndexOf(e.Button)) 
			{
				case 0: // OK --
					decimal limitKredytu, limitWyk;
					try 
					{
						// The credit check runs before SaveDoc, so it uses the Brutto last written
						// through PopulatePos. Any exception in this block, including indexing
						// advCst with no customer row, ends in the catch's no-customer message and
						// keeps the form open.
						if (LimKredytu(advCst.DataRows[0][0].ToString(), out limitKredytu, out limitWyk)
							&& System.Windows.Forms.DialogResult.No == CMessages.MessageYesNo(
							String.Format(
								"Klient przekroczył limit kredytu." +
								"\nLimit kredytu: {0:0.00}" +
								"\nZadłużenie z obecnym dokumentem będzie wynosić: {1:0.00}" +
								"\nZapisać dokument?", limitKredytu, limitWyk)))
						{
							return;
						}

						SaveDoc();
						if (advCst.DataRows.Count == 0) 
						{
							Cursor.Current = Cursors.Default;
							if (System.Windows.Forms.DialogResult.No == CMessages.MessageYesNo("Brak klienta! Czy wyjść?")) 
							{
								return;
							}
						}
						// After saving, the form hides and the list form is refreshed and shown,
						// and COptions.RefreshCst is set for code that reads it.
						this.Hide();
						XArt.frm.ClearList();						
						XLst.frm.PopulateList();
						XCst.frm.Hide();
						XLst.frm.Show();
						COptions.RefreshCst = true;
						Cursor.Current = Cursors.Default;
					}
					catch
					{
						CMessages.MessageOk("Brak klienta! Zapis dokumentu niemożliwy.");
						return;
					}
					break;
				case 1: // Exit --
					if (System.Windows.Forms.DialogResult.Yes == CMessages.MessageYesNo("Wyjść bez zapisywania?")) 
					{
						// Only a document opened with ADD is undone and deleted; for edit or
						// preview the form is just hidden and stored changes stay.
						if (eStatus == CEnums.EnumOpStatus.ADD) 
						{
							// Pobranie rodzaju dokumentu
							int DocType;
							DocType = CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
							// Types 5 and 6 have no stock effect. For types 4 and 7 the quantities
							// are subtracted back out of stock. For every other type they are
							// added back.
							if (DocType < 5 || DocType > 6)
							{
								// Określenie +/- w zależności od rodzaju dokumentu
								string TypeMinus = (DocType == 4 || DocType == 7) ? "-" : "+";

								int cntPos = CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
								string[,] DocQty = new string[2,cntPos];

								// Pobranie wszystkich pozycji do tablicy
								int Idx = 0;
								// All lines are copied into the array and the reader is closed
								// before any UPDATE runs.
								CBase.rdr = CBase.ExecuteReader("SELECT Ilosc,Kod FROM Pos WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
								while (CBase.rdr.Read()) 
								{
									DocQty[0,Idx] = CBase.rdr[0].ToString();
									DocQty[1,Idx] = CBase.rdr[1].ToString();
									Idx++;
								}
								CBase.rdr.Close();

								// ZK bez aktualizacji magazynu
								if ((DocType != 2) || (COptions.MagZK != 1))
								{
									// Aktualizacja magazynu wpisywanym zestawem danych
									for (int i=0; i<cntPos; i++) 
									{		
										// Example: a type 4 line of 3 units runs Stan=Stan-3,
										// while a type 0 line runs Stan=Stan+3.
										CBase.ExecuteSql("UPDATE Art SET Stan=Stan"+TypeMinus+CTools.GetDecimalSql(DocQty[0,i])+" WHERE Kod='"+CTools.GetProperString(DocQty[1,i])+"'");
									}
								}
							}
							CBase.DelDoc(DocNr);
						}
						this.Hide();
						XArt.frm.ClearList();
						Cursor.Current = Cursors.Default;
					}
					Cursor.Current = Cursors.Default;
					break;
				case 3: // Save --
					if (System.Windows.Forms.DialogResult.Yes == CMessages.MessageYesNo("Zapisać do pliku?")) 
					{
						// Each export runs SaveDoc first, so the stored document matches the form
						// when Save, PrintDoc or MailItem work from DocNr.
						SaveDoc();                        
						Save();
					}
					break;
				case 4: // Print --
					if (System.Windows.Forms.DialogResult.Yes == CMessages.MessageYesNo("Drukować?")) 
					{
						SaveDoc();                        
						PrintDoc();
					}
					break;
                case 5: // Mail --
                    if (System.Windows.Forms.DialogResult.Yes == CMessages.MessageYesNo("Wysłać?"))
                    {
                        SaveDoc();
                        MailItem();
                    }
                    break;
                case 7: // Add --
					AddArt();			
					break;
				case 8: // Edt --
					EdtArt();										
					break;
				case 9: // Del --
					DelArt();										
					break;
				case 11: //Klienci
					Cursor.Current = Cursors.WaitCursor;
					if (advCst.DataRows.Count > 0) 
					{
						advKod = advCst.DataRows[0][0].ToString();
						advNaz = advCst.DataRows[0][1].ToString();
					}
					// Passes the current customer's code and name, or empty strings if there is
					// none, together with DocNr.
					XCst.frm.LoadDoc(advKod,advNaz,true,DocNr);
					XCst.frm.Show();
					break;
				case 12: // Rozliczenie --
					string txtRozl;
					string AmtRozl ="0.00";
					// The amount offered is what is already recorded against this document: the
					// Rozl sum for type 4, otherwise the Saldo sum.
					int DocTyp = CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='"+ CTools.GetProperString(DocNr) + "'");
					if (DocTyp == 4) 
					{
						AmtRozl = CBase.GetRecordStr("SELECT SUM(Rozl) FROM Roz WHERE NrOdw='"+CTools.GetProperString(DocNr)+"'");
						txtRozl = "Wystawić KW?";
					} 
					else 
					{
						txtRozl = "Wystawić KP?";
						AmtRozl = CBase.GetRecordStr("SELECT SUM(Saldo) FROM Roz WHERE NrOdw='"+CTools.GetProperString(DocNr)+"'");
					}
					if (System.Windows.Forms.DialogResult.Yes == CMessages.MessageYesNo(txtRozl)) 
					{
						if (advCst.DataRows.Count > 0) 
						{
							Cursor.Current = Cursors.WaitCursor;
							if (advCst.DataRows.Count > 0) 
							{
								Cursor.Current = Cursors.WaitCursor;
								// SaveDoc brings Doc and Roz up to date first; XKpw.frm gets the
								// customer, number, gross total, type and that amount.
								SaveDoc();
								XKpw.frm.LoadDoc(advCst.DataRows[0][0].ToString(),DocNr,CBase.BruttoDoc(DocNr),DocTyp,AmtRozl);
								XKpw.frm.Show();
							}
						}
					}
					break;
				case 14: // Brutto--
					Cursor.Current = Cursors.WaitCursor;
					// Switches between net and gross and reloads the lines with the matching
					// prices and header label.
					flgBrutto = (flgBrutto) ? false : true;
					tbrBrutto.Pushed = (flgBrutto) ? true : false;
					PopulatePos();
					break;
				case 15: // Historia --
					string tmpKod;
					try
					{
						// Without a customer row the indexing throws and the catch shows the
						// message.
						tmpKod = advCst.DataRows[0][0].ToString();
						XHis.frm.LoadDoc(tmpKod);
						XHis.frm.Show();
					} 
					catch 
					{
						CMessages.MessageOk("Brak klienta!"); 
					}
					break;
			}
		}

		private void Save()
		{
			try 
			{
				// Any exception while writing the file is shown as a save error.
				string FileName = CTools.SaveFile(DocNr,saveFileDialog);				
				CMessages.MessageOk("Dokument zapisany do pliku: "+FileName);
			} 
			catch 
			{				
				CMessages.MessageError("Błąd zapisu!");
			}
		}

        private void MailItem()
        {
            try
            {
                // The type comes from the stored Doc row and the customer from advCst row 0; a
                // missing customer or a failed send ends in the error message.
                int DocType = CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='" + CTools.GetProperString(DocNr) + "'");
                string Ckod = advCst.DataRows[0][0].ToString();
                CTools.MailFile(DocNr, DocType, Ckod,  new Resco.IO.Zip.ProgressDelegate(ZipProgressDelegate));
            }
            catch
            {
                CMessages.MessageError("Błąd podczas wysyłania!");
            }
        }

        private void ZipProgressDelegate(object sender, string name, int percent)
        {
            // Called while zipping; processing pending messages keeps the form responsive while
            // the mail file is built.
            Application.DoEvents();
        }

		private void cmnuItmAdd_Click(object sender, System.EventArgs e)
		{
			AddArt();
		}

		private void cmnuItmEdt_Click(object sender, System.EventArgs e)
		{
			EdtArt();
		}

		private void cmnuItmDel_Click(object sender, System.EventArgs e)
		{
			DelArt();
		}

		private void PrintDoc()
		{						
			// Numbers starting with KP or KW go to PrintBaseKpw, and the printer object is shut
			// down afterwards; any other number goes to PrintDoc, whose errors are caught and
			// shown.
			if ((DocNr.Substring(0,2)=="KP") || (DocNr.Substring(0,2)=="KW")) 
			{
				CPrt PrintK = new CPrt(true,COptions.PrintType);
				PrintK.PrintBaseKpw(DocNr);
				PrintK.ShutDown();
			} 
			else 
			{	
				try 
				{
					CPrt PrintD = new CPrt(true,COptions.PrintType);
					PrintD.PrintDoc(DocNr,COptions.PrintType);
				} 
				catch 
				{
					CMessages.MessageError("Błąd podczas drukowania!");
				}
			}

			if(COptions.PrintPort == 9) // File .prn
			{
				// With PrintPort 9, "\output.prn" is moved into PathExport under the number with
				// '/' replaced by '_', so "FV/00012/yy/ABC" becomes "FV_00012_yy_ABC.txt"; a file
				// of that name is deleted first because File.Move does not overwrite.
				string newFile = COptions.PathExport + "\\" + txtDocNr.Text.Replace('/', '_') + ".txt";
				if(System.IO.File.Exists(newFile))
				{
					System.IO.File.Delete(newFile);
				}
				System.IO.File.Move("\\output.prn", newFile);
			}
		}

		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The header tab shows the customer and settlement buttons; the lines tab shows add,
			// edit, delete and the gross toggle. tbrSep3 stays hidden on both.
			switch (tabMain.SelectedIndex) 
			{
				case 0:
					tbrAdd.Visible = false;
					tbrEdt.Visible = false;
					tbrDel.Visible = false;
					tbrSep3.Visible = false;
					tbrCst.Visible = true;
					tbrRoz.Visible = true;
					tbrSep4.Visible = false;
					tbrBrutto.Visible = false;
					break;
				case 1:
					tbrAdd.Visible = true;
					tbrEdt.Visible = true;
					tbrDel.Visible = true;
					tbrSep3.Visible = false;
					tbrCst.Visible = false;
					tbrRoz.Visible = false;
					tbrSep4.Visible = true;
					tbrBrutto.Visible = true;
					break;
			}
		}

		private void cmbDocPay_SelectedIndexChanged(object sender, System.EventArgs e)
		{		
			// Every payment type change resets the term to COptions.DocTerm, which is why callers
			// set the type before the term.
			nudDocTerm.Value = COptions.DocTerm;
			nudDocTerm.Enabled = true;
			cmbDocTerm.Visible = true;			
		}	

		private void cmbDocTyp_SelectedIndexChanged(object sender, System.EventArgs e)
		{	
			// The invoice/receipt choice is shown only for type 2.
			cmbDocNa.Visible = (cmbDocTyp.SelectedIndex==2) ? true : false;			
		}

		/// <summary>
		/// Zablokowanie kontrolek, nie mających znaczenia w wypadku
		/// dokumentów wewnętrznych.
		/// </summary>
		private void FEnabled()
		{
			cmbDocPay.Enabled = false;
			cmbDocTerm.Enabled = false;
			cmbDocRabat.Enabled = false;
			cmbDocReal.Enabled = false;
			nudDocTerm.Enabled = false;
			nudDocRabat.Enabled = false;
			nudDocReal.Enabled = false;
			cmbDocNa.Enabled = false;
		}

		private void btnDocNr_Click(object sender, System.EventArgs e)
		{
			if (CMessages.MessageYesNo("Zmienić numer dokumentu?") == System.Windows.Forms.DialogResult.Yes) 
			{
				try 
				{
					// The number is changed in Doc, Pos, the document's own Roz row and the
					// KP/KW rows that settle it (NrOdw).
					// If the first update fails, the catch assumes the number is a duplicate.
					CBase.ExecuteSql("UPDATE Doc SET DocNr='"+CTools.GetProperString(txtDocNr.Text)+"' WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
					CBase.ExecuteSql("UPDATE Pos SET DocNr='"+CTools.GetProperString(txtDocNr.Text)+"' WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
					SqlCeCommand cmdRoz = CBase.GetSqlCmd("UPDATE Roz SET DocNr=@DocNr WHERE DocNr=@OldNr");
					cmdRoz.Parameters.AddWithValue("@DocNr", txtDocNr.Text);
					cmdRoz.Parameters.AddWithValue("@OldNr", DocNr);
					cmdRoz.ExecuteNonQuery();
					cmdRoz.CommandText = "UPDATE Roz SET NrOdw=@DocNr WHERE NrOdw=@OldNr";
					cmdRoz.ExecuteNonQuery();
					// DocNr takes the new number only after all four updates succeed, and later
					// queries use it from then on.
					DocNr=txtDocNr.Text;
				} 
				catch 
				{
					Cursor.Current = Cursors.Default;
					CMessages.MessageError("Już istnieje taki numer dokumentu!");
				} 
				finally 
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

        private void FDoc_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled and the form hidden, so the instance stays alive for the next
            // LoadDoc.
            e.Cancel = true;
            this.Hide();
        }

		private void buttonRabat_Click(object sender, System.EventArgs e)
		{
			if (CMessages.MessageYesNo("Aktualizować rabat na pozycjach dokumentu?") == System.Windows.Forms.DialogResult.Yes) 
			{
				// Every line of the document gets the header discount, then the lines and totals
				// reload.
				CBase.ExecuteSql("UPDATE Pos SET Rabat=" + CTools.GetDecimalSql(nudDocRabat.Value.ToString()) + " WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
				PopulatePos();
			}
		}
	}
}
