/*
 * Adds or edits one article row in the local SQL Server CE table Art, and is reused by hiding it
 * instead of closing it. LoadDoc must run before each showing: it refills the VAT list, then
 * either clears the fields (empty code) or reads the row, and sets flgNew, which later decides
 * whether SaveArt sends an INSERT or an UPDATE. Net and gross sale prices, and net and gross
 * purchase prices, are kept in step by paired ValueChanged handlers, with guard flags so that each
 * pair does not keep recalculating the other. When the scanner option is on, activation starts the
 * scanner against the MsgWin window and deactivation stops it. Inserted, Removed and ScanData take
 * the device handle from outside and put scanned text into the EAN box.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Pocket_Seller
{
    /// <summary>
    /// Dodawanie i edycja artykułów
    /// </summary>
    public class FArtAdd : Form
    {
        /// <summary>
        /// format okna powiadomień
        /// </summary>
        CMsgArtAdd  MsgWin;
        /// <summary>
        /// uchwyt skanera
        /// </summary>
        uint hScaner;

        /// <summary>
        /// flaga informuje o dodawaniu art
        /// </summary>
        bool flgNew = true;
        /// <summary>
        /// zmiana ceny netto
        /// </summary>
        bool flgZmienNetto;
        /// <summary>
        /// zmiana ceny brutto
        /// </summary>
        bool flgZmienBrutto;
        /// <summary>
        /// zmiana ceny zakupu netto
        /// </summary>
        bool flgZmienZakNetto;
        /// <summary>
        /// zmiana ceny zakupu brutto
        /// </summary>
        bool flgZmienZakBrutto;
        /// <summary>
        /// cena netto
        /// </summary>
        decimal decNetto;
        /// <summary>
        /// cena brutto
        /// </summary>
        decimal decBrutto;
        /// <summary>
        /// cena zakupu netto
        /// </summary>
        decimal decZakNetto;
        /// <summary>
        /// cena zakupu brutto
        /// </summary>
        decimal decZakBrutto;

        private System.Windows.Forms.ToolBar tbrMain;
        private System.Windows.Forms.ToolBarButton tbrOK;
        private System.Windows.Forms.ToolBarButton tbrClose;
        private System.Windows.Forms.TextBox txtUwagi;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.Label lbBrutto;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbVat;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtJm;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSww;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Public, unlike the other controls, so code outside this form can read or set the group
        /// text directly.
        /// </summary>
        public System.Windows.Forms.TextBox txtGrupa;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNazwa;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtKod;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private Resco.Controls.OutlookControls.ImageButton buttonGrp;
        private Resco.Controls.NumericUpDown.NumericUpDown nudNetto;
        private Resco.Controls.NumericUpDown.NumericUpDown nudOpa;
        private Resco.Controls.NumericUpDown.NumericUpDown nudStan;
        private Resco.Controls.NumericUpDown.NumericUpDown nudZakBrutto;
        private Resco.Controls.NumericUpDown.NumericUpDown nudZakNetto;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtEan;
        private Resco.Controls.OutlookControls.ImageButton buttonEan;
        private Resco.Controls.NumericUpDown.NumericUpDown nudVat;
        private Resco.Controls.NumericUpDown.NumericUpDown nudBrutto;

        public FArtAdd()
        {
            InitializeComponent();
            // MsgWin is built around this form; its Hwnd is the window the scanner calls in
            // Activated and Inserted are pointed at.
            this.MsgWin = new CMsgArtAdd(this);

            // Only a client width of exactly 240 gives scale 1; any other width, e.g. 480, gives
            // 2, and the value is stored globally in COptions.AppScale for other code to use.
            int iScale = this.ClientSize.Width == 240 ? 1 : 2;
            COptions.AppScale = iScale;

            ImageList il = new ImageList();
            // At scale 2 the toolbar icons are 32x32; at scale 1 the image list keeps its default
            // size.
            if (iScale == 2) il.ImageSize = new Size(32, 32);
            il.Images.Add(CTools.GetIcon("BOK"));										//  0	
            il.Images.Add(CTools.GetIcon("BCancel"));									//  1
            this.tbrMain.ImageList = il;
            // These indexes match the order the icons were added above: 0 is OK, 1 is cancel.
            this.tbrOK.ImageIndex = 0;
            this.tbrClose.ImageIndex = 1;
        }// FArtAdd

        /// <summary>
        /// Only calls the base class; the form is hidden rather than closed, so one instance is
        /// kept for reuse.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }// Dispose

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrOK = new System.Windows.Forms.ToolBarButton();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.txtUwagi = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.nudVat = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.buttonEan = new Resco.Controls.OutlookControls.ImageButton();
            this.label11 = new System.Windows.Forms.Label();
            this.txtEan = new System.Windows.Forms.TextBox();
            this.nudOpa = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudStan = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudZakBrutto = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudZakNetto = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudBrutto = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudNetto = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.buttonGrp = new Resco.Controls.OutlookControls.ImageButton();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSww = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGrupa = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNazwa = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtKod = new System.Windows.Forms.TextBox();
            this.lbBrutto = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbVat = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtJm = new System.Windows.Forms.TextBox();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPage2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonGrp)).BeginInit();
            this.tabMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbrMain
            // 
            this.tbrMain.Buttons.Add(this.tbrOK);
            this.tbrMain.Buttons.Add(this.tbrClose);
            this.tbrMain.Name = "tbrMain";
            this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
            // 
            // txtUwagi
            // 
            this.txtUwagi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtUwagi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtUwagi.Location = new System.Drawing.Point(0, 0);
            this.txtUwagi.MaxLength = 255;
            this.txtUwagi.Multiline = true;
            this.txtUwagi.Name = "txtUwagi";
            this.txtUwagi.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtUwagi.Size = new System.Drawing.Size(232, 254);
            this.txtUwagi.TabIndex = 46;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtUwagi);
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(232, 254);
            this.tabPage2.Text = "Uwagi";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.nudVat);
            this.tabPage1.Controls.Add(this.buttonEan);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.txtEan);
            this.tabPage1.Controls.Add(this.nudOpa);
            this.tabPage1.Controls.Add(this.nudStan);
            this.tabPage1.Controls.Add(this.nudZakBrutto);
            this.tabPage1.Controls.Add(this.nudZakNetto);
            this.tabPage1.Controls.Add(this.nudBrutto);
            this.tabPage1.Controls.Add(this.nudNetto);
            this.tabPage1.Controls.Add(this.buttonGrp);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.txtSww);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.txtGrupa);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtNazwa);
            this.tabPage1.Controls.Add(this.label17);
            this.tabPage1.Controls.Add(this.txtKod);
            this.tabPage1.Controls.Add(this.lbBrutto);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.cmbVat);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.txtJm);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(240, 257);
            this.tabPage1.Text = "Artukuł";
            // 
            // nudVat
            // 
            this.nudVat.AutoUpdateValue = true;
            this.nudVat.DecimalPlaces = 2;
            this.nudVat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudVat.Location = new System.Drawing.Point(69, 138);
            this.nudVat.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudVat.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudVat.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudVat.Name = "nudVat";
            this.nudVat.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudVat.ReadOnly = true;
            this.nudVat.Size = new System.Drawing.Size(66, 20);
            this.nudVat.TabIndex = 184;
            this.nudVat.ValueChanged += new System.EventHandler(this.nudVat_ValueChanged);
            // 
            // buttonEan
            // 
            this.buttonEan.BorderEnabled = true;
            this.buttonEan.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Normal;
            this.buttonEan.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.buttonEan.Location = new System.Drawing.Point(213, 95);
            this.buttonEan.Name = "buttonEan";
            this.buttonEan.Size = new System.Drawing.Size(23, 20);
            this.buttonEan.TabIndex = 170;
            this.buttonEan.TextDefault = "...";
            this.buttonEan.VistaButtonInflate = new System.Drawing.Size(-1, -1);
            this.buttonEan.Click += new System.EventHandler(this.buttonEan_Click);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label11.Location = new System.Drawing.Point(5, 97);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(64, 16);
            this.label11.Text = "Kod EAN:";
            // 
            // txtEan
            // 
            this.txtEan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtEan.Location = new System.Drawing.Point(69, 95);
            this.txtEan.MaxLength = 16;
            this.txtEan.Name = "txtEan";
            this.txtEan.Size = new System.Drawing.Size(138, 19);
            this.txtEan.TabIndex = 157;
            // 
            // nudOpa
            // 
            this.nudOpa.AutoUpdateValue = true;
            this.nudOpa.DecimalPlaces = 2;
            this.nudOpa.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudOpa.Location = new System.Drawing.Point(170, 206);
            this.nudOpa.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudOpa.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudOpa.Name = "nudOpa";
            this.nudOpa.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudOpa.Size = new System.Drawing.Size(66, 20);
            this.nudOpa.TabIndex = 143;
            // 
            // nudStan
            // 
            this.nudStan.AutoUpdateValue = true;
            this.nudStan.DecimalPlaces = 2;
            this.nudStan.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudStan.Location = new System.Drawing.Point(69, 206);
            this.nudStan.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudStan.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudStan.Name = "nudStan";
            this.nudStan.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudStan.Size = new System.Drawing.Size(66, 20);
            this.nudStan.TabIndex = 142;
            // 
            // nudZakBrutto
            // 
            this.nudZakBrutto.AutoUpdateValue = true;
            this.nudZakBrutto.DecimalPlaces = 2;
            this.nudZakBrutto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudZakBrutto.Location = new System.Drawing.Point(170, 184);
            this.nudZakBrutto.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudZakBrutto.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudZakBrutto.Name = "nudZakBrutto";
            this.nudZakBrutto.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudZakBrutto.Size = new System.Drawing.Size(66, 20);
            this.nudZakBrutto.TabIndex = 141;
            this.nudZakBrutto.ValueChanged += new System.EventHandler(this.nudZakBrutto_ValueChanged);
            // 
            // nudZakNetto
            // 
            this.nudZakNetto.AutoUpdateValue = true;
            this.nudZakNetto.DecimalPlaces = 2;
            this.nudZakNetto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudZakNetto.Location = new System.Drawing.Point(69, 184);
            this.nudZakNetto.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudZakNetto.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudZakNetto.Name = "nudZakNetto";
            this.nudZakNetto.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudZakNetto.Size = new System.Drawing.Size(66, 20);
            this.nudZakNetto.TabIndex = 140;
            this.nudZakNetto.ValueChanged += new System.EventHandler(this.nudZakNetto_ValueChanged);
            // 
            // nudBrutto
            // 
            this.nudBrutto.AutoUpdateValue = true;
            this.nudBrutto.DecimalPlaces = 2;
            this.nudBrutto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudBrutto.Location = new System.Drawing.Point(170, 161);
            this.nudBrutto.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudBrutto.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudBrutto.Name = "nudBrutto";
            this.nudBrutto.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudBrutto.Size = new System.Drawing.Size(66, 20);
            this.nudBrutto.TabIndex = 139;
            this.nudBrutto.ValueChanged += new System.EventHandler(this.nudBrutto_ValueChanged);
            // 
            // nudNetto
            // 
            this.nudNetto.AutoUpdateValue = true;
            this.nudNetto.DecimalPlaces = 2;
            this.nudNetto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudNetto.Location = new System.Drawing.Point(69, 161);
            this.nudNetto.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudNetto.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudNetto.Name = "nudNetto";
            this.nudNetto.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudNetto.Size = new System.Drawing.Size(66, 20);
            this.nudNetto.TabIndex = 138;
            this.nudNetto.ValueChanged += new System.EventHandler(this.nudNetto_ValueChanged);
            // 
            // buttonGrp
            // 
            this.buttonGrp.BorderEnabled = true;
            this.buttonGrp.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Normal;
            this.buttonGrp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.buttonGrp.Location = new System.Drawing.Point(213, 52);
            this.buttonGrp.Name = "buttonGrp";
            this.buttonGrp.Size = new System.Drawing.Size(23, 20);
            this.buttonGrp.TabIndex = 125;
            this.buttonGrp.TextDefault = "...";
            this.buttonGrp.VistaButtonInflate = new System.Drawing.Size(-1, -1);
            this.buttonGrp.Click += new System.EventHandler(this.btnGrp_Click);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(135, 186);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(44, 16);
            this.label9.Text = "Brutto:";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(0, 185);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 16);
            this.label10.Text = "Zakup netto.:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(5, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 16);
            this.label3.Text = "PKWiU:";
            // 
            // txtSww
            // 
            this.txtSww.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtSww.Location = new System.Drawing.Point(69, 74);
            this.txtSww.MaxLength = 16;
            this.txtSww.Name = "txtSww";
            this.txtSww.Size = new System.Drawing.Size(168, 19);
            this.txtSww.TabIndex = 88;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(5, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.Text = "Grupa art.:";
            // 
            // txtGrupa
            // 
            this.txtGrupa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtGrupa.Location = new System.Drawing.Point(69, 52);
            this.txtGrupa.MaxLength = 20;
            this.txtGrupa.Name = "txtGrupa";
            this.txtGrupa.Size = new System.Drawing.Size(138, 19);
            this.txtGrupa.TabIndex = 89;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(5, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.Text = "Nazwa art.:";
            // 
            // txtNazwa
            // 
            this.txtNazwa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtNazwa.Location = new System.Drawing.Point(69, 29);
            this.txtNazwa.MaxLength = 40;
            this.txtNazwa.Name = "txtNazwa";
            this.txtNazwa.Size = new System.Drawing.Size(168, 19);
            this.txtNazwa.TabIndex = 90;
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label17.Location = new System.Drawing.Point(5, 8);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(64, 16);
            this.label17.Text = "Kod art.:";
            // 
            // txtKod
            // 
            this.txtKod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtKod.Location = new System.Drawing.Point(69, 6);
            this.txtKod.MaxLength = 20;
            this.txtKod.Name = "txtKod";
            this.txtKod.Size = new System.Drawing.Size(168, 19);
            this.txtKod.TabIndex = 91;
            // 
            // lbBrutto
            // 
            this.lbBrutto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbBrutto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.lbBrutto.Location = new System.Drawing.Point(135, 165);
            this.lbBrutto.Name = "lbBrutto";
            this.lbBrutto.Size = new System.Drawing.Size(44, 16);
            this.lbBrutto.Text = "Brutto:";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(141, 209);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(28, 16);
            this.label8.Text = "Pak:";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(6, 208);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 16);
            this.label7.Text = "Stan mag.:";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(5, 165);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 16);
            this.label6.Text = "Cena netto:";
            // 
            // cmbVat
            // 
            this.cmbVat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.cmbVat.Location = new System.Drawing.Point(141, 138);
            this.cmbVat.Name = "cmbVat";
            this.cmbVat.Size = new System.Drawing.Size(95, 20);
            this.cmbVat.TabIndex = 69;
            this.cmbVat.SelectedIndexChanged += new System.EventHandler(this.cmbVat_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(39, 142);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(24, 16);
            this.label5.Text = "Vat:";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(5, 119);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.Text = "Jedn. miary:";
            // 
            // txtJm
            // 
            this.txtJm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtJm.Location = new System.Drawing.Point(69, 116);
            this.txtJm.MaxLength = 5;
            this.txtJm.Name = "txtJm";
            this.txtJm.Size = new System.Drawing.Size(66, 19);
            this.txtJm.TabIndex = 70;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPage1);
            this.tabMain.Controls.Add(this.tabPage2);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(240, 280);
            this.tabMain.TabIndex = 77;
            // 
            // FArtAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 280);
            this.ControlBox = false;
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.tbrMain);
            this.KeyPreview = true;
            this.Name = "FArtAdd";
            this.Text = "Ładowanie...";
            this.Deactivate += new System.EventHandler(this.FArtAdd_Deactivate);
            this.Activated += new System.EventHandler(this.FArtAdd_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FArtAdd_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FArtAdd_KeyDown);
            this.tabPage2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonEan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonGrp)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Loads the form for adding when kod is empty and for editing the article with that code
        /// otherwise. The VAT list is cleared first, so repeated calls do not pile up entries, and
        /// item 0 is a placeholder that cmbVat_SelectedIndexChanged ignores.
        /// </summary>
        public void LoadDoc(string kod)
        {
            Text = "Nowy artykuł";
            cmbVat.Items.Clear();
            cmbVat.Items.Add("Wybierz Vat");
            // Rates are listed by Pos, then by Vat descending; only their names go into the combo
            // box, and the rate is looked up again by name when one is picked.
            CBase.rdr = CBase.ExecuteReader("SELECT Nazwa FROM Vat ORDER BY Pos,Vat DESC");
            while (CBase.rdr.Read())
                cmbVat.Items.Add(CBase.rdr["Nazwa"].ToString());
            cmbVat.SelectedIndex = 0;

            txtKod.Text = kod;
            if (kod.Length == 0)                                                        // dodawanie
            {
                flgNew = true;
                txtNazwa.Text = "";
                txtGrupa.Text = "";
                txtSww.Text = "";
                txtJm.Text = "szt.";
                cmbVat.SelectedIndex = 0;
                decNetto = 0;
                decBrutto = 0;
                decZakNetto = 0;
                decZakBrutto = 0;
                // Assigning these controls fires their ValueChanged handlers, so the gross values
                // are recalculated while the net ones are reset.
                nudNetto.Value = 0;
                nudZakNetto.Value = 0;
                nudBrutto.Value = 0;
                nudZakBrutto.Value = 0;
                nudStan.Value = 0;
                nudOpa.Value = 0;
                txtEan.Text = "";
                txtUwagi.Text = "";
            }
            else                                                                        // edycja
            {
                flgNew = false;
                // If no row matches, the fields keep what they held from the previous load, while
                // flgNew is still set to false.
                CBase.rdr = CBase.ExecuteReader(string.Format("SELECT * FROM Art WHERE Kod='{0}'", CTools.GetProperString(kod)));
                if (CBase.rdr.Read())                                                             // info o artukule
                {
                    try
                    {
                        txtNazwa.Text = CBase.rdr["Nazwa"].ToString();
                        txtGrupa.Text = CBase.rdr["Grupa"].ToString();
                        txtSww.Text = CBase.rdr["Sww"].ToString();
                        txtJm.Text = CBase.rdr["Jm"].ToString();
                        // Only net prices and VAT are stored in the row, so the gross prices are
                        // rebuilt below from these values.
                        decNetto = CTools.GetDecimal(CBase.rdr["Cena"].ToString());
                        nudNetto.Value = decNetto;
                        decZakNetto = CTools.GetDecimal(CBase.rdr["Zakup"].ToString());
                        nudZakNetto.Value = decZakNetto;
                        nudStan.Value = (decimal)CBase.rdr["Stan"];
                        // An empty Opa value is shown as 1 rather than 0.
                        nudOpa.Value = CBase.rdr["Opa"].ToString().Length == 0 ? 1 : CTools.GetDecimal(CBase.rdr["Opa"].ToString());
                        txtEan.Text = CBase.rdr["Ean"].ToString();
                        txtUwagi.Text = CBase.rdr["Uwagi"].ToString();

                        // Setting the rate first fires nudVat_ValueChanged, so both gross controls
                        // are already recalculated from the nets loaded above.
                        nudVat.Value = (decimal)CBase.rdr["Vat"];
                        SetCeny(CEnums.EnumCena.BRUTTO);
                        SetCenyZak(CEnums.EnumCena.BRUTTO);
                        // The flag is set while writing the gross control so
                        // nudBrutto_ValueChanged skips the back-calculation of the net price from
                        // it. Example: net 10.00 and VAT 23 give gross 12.30, and the net stays
                        // 10.00.
                        flgZmienBrutto = true;
                        nudBrutto.Value = decBrutto;
                        flgZmienBrutto = false;
                        flgZmienZakBrutto = true;
                        nudZakBrutto.Value = decZakBrutto;
                        flgZmienZakBrutto = false;
 
                    }
                    catch (SqlCeException ex)
                    { CErr.ShowSqlErr(ex); }
                    catch (Exception ex)
                    { CErr.ShowStdErr(ex); }
                    finally
                    { Cursor.Current = Cursors.Default; }
                }
                CBase.rdr.Close();
            }

            // Clears the LightSalmon marks that Check may have left on required fields during an
            // earlier save attempt.
            Color color = SystemColors.Window;
            txtKod.BackColor = color;
            txtNazwa.BackColor = color;
            txtJm.BackColor = color;
            txtUwagi.BackColor = color;

            // The code is the key used in the UPDATE's WHERE clause, so it can be typed only when
            // adding.
            txtKod.Enabled = flgNew;

            Cursor.Current = Cursors.Default;
        }// LoadDoc

        /// <summary>
        /// zapisuje informacje o artykule
        /// </summary>
        private bool SaveArt()
        {
            // Returns true only when Check passes and the SQL runs without an exception. In every
            // other case a message has already been shown and false tells the caller to keep the
            // form open.
            bool bFlg = true;
            if (Check())
            {
                Cursor.Current = Cursors.WaitCursor;

                // zapisanie wartości w numericupdown dla walidacji
                nudNetto.UpdateValue();
                nudZakNetto.UpdateValue();
                nudStan.UpdateValue();
                nudOpa.UpdateValue();
                nudVat.UpdateValue();

                // Gross prices are never written; only VAT, net sale price, net purchase price,
                // stock and Opa go to the database as numbers.
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                if (flgNew)
                {
                    // New rows always get Img = -1; text values go through GetProperString and
                    // numbers through GetDecimalSql before being put into the statement.
                    sql.Append("INSERT INTO Art (Img,Kod,Nazwa,Grupa,Sww,Jm,Vat,Cena,Zakup,Stan,Opa,Ean,Uwagi) VALUES (-1,'");
                    sql.Append(CTools.GetProperString(txtKod.Text));
                    sql.Append("','");
                    sql.Append(CTools.GetProperString(txtNazwa.Text));
                    sql.Append("','");
                    sql.Append(CTools.GetProperString(txtGrupa.Text));
                    sql.Append("','");
                    sql.Append(CTools.GetProperString(txtSww.Text));
                    sql.Append("','");
                    sql.Append(CTools.GetProperString(txtJm.Text));
                    sql.Append("',");
                    sql.Append(CTools.GetDecimalSql(nudVat.Value.ToString()));
                    sql.Append(",");
                    sql.Append(CTools.GetDecimalSql(nudNetto.Value.ToString()));
                    sql.Append(",");
                    sql.Append(CTools.GetDecimalSql(nudZakNetto.Value.ToString()));
                    sql.Append(",");
                    sql.Append(CTools.GetDecimalSql(nudStan.Value.ToString()));
                    sql.Append(",");
                    sql.Append(CTools.GetDecimalSql(nudOpa.Value.ToString()));
                    sql.Append(",'");
                    sql.Append(CTools.GetProperString(txtEan.Text));
                    sql.Append("','");
                    sql.Append(CTools.GetProperString(txtUwagi.Text));
                    sql.Append("')");
                }
                else
                {
                    sql.Append("UPDATE Art SET");
                    sql.Append(" Nazwa='");
                    sql.Append(CTools.GetProperString(txtNazwa.Text));
                    sql.Append("',Grupa='");
                    sql.Append(CTools.GetProperString(txtGrupa.Text));
                    sql.Append("',Sww='");
                    sql.Append(CTools.GetProperString(txtSww.Text));
                    sql.Append("',Jm='");
                    sql.Append(CTools.GetProperString(txtJm.Text));
                    sql.Append("',Vat=");
                    sql.Append(CTools.GetDecimalSql(nudVat.Value.ToString()));
                    sql.Append(",Cena=");
                    sql.Append(CTools.GetDecimalSql(nudNetto.Value.ToString()));
                    sql.Append(",Zakup=");
                    sql.Append(CTools.GetDecimalSql(nudZakNetto.Value.ToString()));
                    sql.Append(",Stan=");
                    sql.Append(CTools.GetDecimalSql(nudStan.Value.ToString()));
                    sql.Append(",Opa=");
                    sql.Append(CTools.GetDecimalSql(nudOpa.Value.ToString()));

                    sql.Append(",Ean='");
                    sql.Append(CTools.GetProperString(txtEan.Text));
                    sql.Append("',Uwagi='");
                    sql.Append(CTools.GetProperString(txtUwagi.Text));
                    // txtKod is disabled in edit mode, so this is the code the row was loaded
                    // with.
                    sql.Append("' WHERE Kod='" + CTools.GetProperString(txtKod.Text) + "'");
                }
                try
                {
                    CBase.ExecuteSql(sql.ToString());
                }
                catch (SqlCeException ex)
                {
                    int iErrNo = ex.NativeError;
                    // Native error 25016 is treated as a duplicate article code. Any error returns
                    // false so the form stays open.
                    if (iErrNo == 25016) 			// wartość kodu artukułu powtórzona
                        CErr.ShowErrMsg("Powtórzony kod artykułu!");
                    else
                        CErr.ShowSqlErr(ex);
                    bFlg = false;
                }
                catch (Exception ex)
                { CErr.ShowStdErr(ex); bFlg = false; }
                finally
                { Cursor.Current = Cursors.Default; }
            }
            else	//wypelnij wymagane pola
            {
                bFlg = false;
                CMessages.MessageOk("Wypełnij wymagane pola!");
            }

            return bFlg;
        }// SaveArt

        /// <summary>
        /// sprawdza wypełnienie wymaganych pól
        /// </summary>
        private bool Check()
        {
            // All three tests run, without stopping early, so every empty required field is marked
            // at once; the marks stay until LoadDoc clears them.
            bool bFlg = true;
            Color color = Color.LightSalmon;
            if (txtKod.Text.Length == 0) { txtKod.BackColor = color; bFlg = false; }
            if (txtNazwa.Text.Length == 0) { txtNazwa.BackColor = color; bFlg = false; }
            if (txtJm.Text.Length == 0) { txtJm.BackColor = color; bFlg = false; }

            return bFlg;
        }// Check

        /// <summary>
        /// obsługuje klawisze górnego toolbara
        /// </summary>
        private void tbrMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The button's position in the Buttons collection picks the action; the order comes
            // from the Add calls in InitializeComponent, OK first.
            switch (tbrMain.Buttons.IndexOf(e.Button))
            {
                case 0: //OK
                    // The list form is refreshed and this form hidden only when the save did not
                    // fail.
                    if (SaveArt())
                    {
                        // After a successful save the owning list form refreshes its groups and
                        // its article list before this form hides.
                        XArt.frm.PopulateGrp();
                        XArt.frm.PopulateList();
                        Hide();
                    }
                    break;
                case 1: //x
                    // Hides without saving; edits stay in the controls until the next LoadDoc.
                    Hide();
                    break;
            }// switch
        }// tbrMain_ButtonClick

        /// <summary>
        /// dodawanie grup towarowych
        /// </summary>
        private void btnGrp_Click(object sender, EventArgs e)
        {
            // Saves the article first, then opens the group form. Once saved, a new article exists,
            // so OK afterwards updates it instead of inserting the same code again.
            Cursor.Current = Cursors.WaitCursor;
            // Once saved, a new article exists, so the form switches to edit mode and locks the
            // code; the group form opens whether or not the save succeeded.
            if (SaveArt())
            {
                flgNew = false;
                txtKod.Enabled = false;
            }

            XGrp.frm.LoadDoc();
            XGrp.frm.Show();
        }// btnGrp_Click

        /// <summary>
        /// Closing is cancelled and the form hidden, so the instance stays usable for the next
        /// LoadDoc; the scanner is released first when enabled.
        /// </summary>
        private void FArtAdd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (COptions.BarCodeScanner == 1)
                CScaner.ScanDeinit();
            e.Cancel = true;
            this.Hide();
        }// FArtAdd_Closing

        #region zmiana cen i vat

        /// <summary>
        /// Works only on the decimal fields; callers copy the result into the control. NETTO
        /// derives the net price from the gross control, BRUTTO derives the gross price from the
        /// net control. Example: gross 123 and VAT 23 give net 100. When the source price is not
        /// above zero, the target field keeps its previous value.
        /// </summary>
        private void SetCeny(CEnums.EnumCena eCena)
        {
            decimal decVat = nudVat.Value;
            decimal decCena = nudNetto.Value;
            decimal decBrutto_v = nudBrutto.Value;

            switch (eCena)
            {
                case CEnums.EnumCena.NETTO:
                    if (decBrutto_v > 0)
                        decNetto = (100 * decBrutto_v) / (100 + decVat);
                    break;
                case CEnums.EnumCena.BRUTTO:
                    if (decCena > 0)
                        decBrutto = decCena * (100 + decVat) / 100;
                    break;
            }

        }// SetCeny

        /// <summary>
        /// Same calculation as SetCeny, applied to the purchase price pair and its fields.
        /// </summary>
        private void SetCenyZak(CEnums.EnumCena eCena)
        {
            decimal decVat = nudVat.Value;
            decimal decCena = nudZakNetto.Value;
            decimal decBrutto_v = nudZakBrutto.Value;

            switch (eCena)
            {
                case CEnums.EnumCena.NETTO:
                    if (decBrutto_v > 0)
                        decZakNetto = (100 * decBrutto_v) / (100 + decVat);
                    break;
                case CEnums.EnumCena.BRUTTO:
                    if (decCena > 0)
                        decZakBrutto = decCena * (100 + decVat) / 100;
                    break;
            }

        }// SetCenyZak

        private void cmbVat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the placeholder and leaves the rate unchanged; any other choice looks the
            // rate up by its name.
            if (cmbVat.SelectedIndex > 0)
                nudVat.Value = CBase.ExecuteDecimal(string.Format("SELECT Vat FROM Vat WHERE Nazwa='{0}'", CTools.GetProperString(cmbVat.Text)));
        }// cmbVat_SelectedIndexChanged

        /// <summary>
        /// A new rate is applied by running both net handlers directly, which recalculates both
        /// gross prices from the current nets.
        /// </summary>
        private void nudVat_ValueChanged(object sender, EventArgs e)
        {
            nudNetto_ValueChanged(sender, e);
            nudZakNetto_ValueChanged(sender, e);
        }// nudVat_ValueChanged

        /// <summary>
        /// Trace of a user edit of the net price: flgZmienBrutto is set, the gross control is
        /// written, nudBrutto_ValueChanged sees the flag and does not recalculate the net, then the
        /// flag is cleared. If flgZmienNetto is set, this change came from the gross handler and
        /// nothing is recalculated.
        /// </summary>
        private void nudNetto_ValueChanged(object sender, EventArgs e)
        {
            flgZmienBrutto = true;
            if (!flgZmienNetto)
            {
                SetCeny(CEnums.EnumCena.BRUTTO);
                nudBrutto.Value = decBrutto;
            }
            flgZmienBrutto = false;
        }// nudNetto_ValueChanged

        /// <summary>
        /// Mirrors nudNetto_ValueChanged for the purchase prices, using flgZmienZakBrutto and
        /// flgZmienZakNetto as the guards.
        /// </summary>
        private void nudZakNetto_ValueChanged(object sender, EventArgs e)
        {
            flgZmienZakBrutto = true;
            if (!flgZmienZakNetto)
            {
                SetCenyZak(CEnums.EnumCena.BRUTTO);
                nudZakBrutto.Value = decZakBrutto;
            }
            flgZmienZakBrutto = false;
        }// nudZakNetto_ValueChanged

        /// <summary>
        /// Gross edit recalculates net: with VAT 23, gross 12.30 gives net 10.00. flgZmienNetto
        /// stops nudNetto_ValueChanged from writing a gross value back.
        /// </summary>
        private void nudBrutto_ValueChanged(object sender, EventArgs e)
        {
            flgZmienNetto = true;
            if (!flgZmienBrutto)
            {
                SetCeny(CEnums.EnumCena.NETTO);
                nudNetto.Value = decNetto;
            }
            flgZmienNetto = false;
        }// nudBrutto_ValueChanged

        /// <summary>
        /// Mirrors nudBrutto_ValueChanged for the purchase prices.
        /// </summary>
        private void nudZakBrutto_ValueChanged(object sender, EventArgs e)
        {
            flgZmienZakNetto = true;
            if (!flgZmienZakBrutto)
            {
                SetCenyZak(CEnums.EnumCena.NETTO);
                nudZakNetto.Value = decZakNetto;
            }
            flgZmienZakNetto = false;
        }// nudZakBrutto_ValueChanged

        #endregion

        #region skaner kodów kreskowych

        /// <summary>
        /// The button next to the EAN box starts a scan; the code returns through ScanData.
        /// </summary>
        private void buttonEan_Click(object sender, EventArgs e)
        {
            TriggerScaner();
        }// buttonEan_Click

        /// <summary>
        /// uruchomienie pressoWasp-a
        /// </summary>
        private void TriggerScaner()
        {
            // Does nothing unless the scanner option is 1; the stored handle is passed as is, even
            // when it is 0.
            if (COptions.BarCodeScanner == 1)
                CScaner.ScanTrigger(this.hScaner);
        }// TriggerScaner

        /// <summary>
        /// Keeps the handle for TriggerScaner, opens the device and asks for data events to be sent
        /// to MsgWin's window with the given message number.
        /// </summary>
        public void Inserted(uint hScaner)
        {
            this.hScaner = hScaner;
            CScaner.ScanOpenDevice(hScaner);
            CScaner.ScanRequestDataEvents(hScaner, MsgWin.Hwnd, 1027u);
        }// Inserted

        /// <summary>
        /// Zeroing the handle lets FArtAdd_Activated start the scanner again on the next
        /// activation.
        /// </summary>
        public void Removed(uint hScaner)
        {
            CScaner.ScanCloseDevice(hScaner);
            this.hScaner = 0;
        }// Removed

        /// <summary>
        /// The buffer is sized to half of dataSize, e.g. 26 gives a capacity of 13; the scanned
        /// text replaces the EAN box content.
        /// </summary>
        public void ScanData(uint hScaner, uint dataSize)
        {
            System.Text.StringBuilder scanData = new System.Text.StringBuilder((int)dataSize / 2);
            CScaner.ScanGetData(hScaner, scanData, ref dataSize);
            txtEan.Text = scanData.ToString();
        }// ScanData

        /// <summary>
        /// KeyPreview is on, so Enter reaches the form first and starts a scan from any field.
        /// </summary>
        private void FArtAdd_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    TriggerScaner();
                    break;
            }
        }// FArtAdd_KeyDown

        /// <summary>
        /// Starts the scanner only when the option is on and no device handle is held, passing
        /// MsgWin's window and two message numbers.
        /// </summary>
        private void FArtAdd_Activated(object sender, System.EventArgs e)
        {
            if (COptions.BarCodeScanner == 1)
            {
                if (this.hScaner == 0)
                {
                    CScaner.ScanInit(MsgWin.Hwnd, 1025u, 1026u);
                }
            }

        }// FArtAdd_Activated

        /// <summary>
        /// Every deactivation releases the scanner and clears the handle, so the next activation
        /// starts it afresh.
        /// </summary>
        private void FArtAdd_Deactivate(object sender, System.EventArgs e)
        {
            if (COptions.BarCodeScanner == 1)
            {
                CScaner.ScanDeinit();
                this.hScaner = 0;
            }

        }// FArtAdd_Deactivate

        #endregion
    }
}
