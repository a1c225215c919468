/*
 * A customer edit form that loads, validates and saves a row of the Cst table and edits per-group
 * discounts in the Rab table. LoadDoc sets flgNew: an empty code clears the fields for a new
 * customer, while a non-empty code reads that row and fills the four tabs. SaveCst later uses
 * flgNew to choose between an INSERT and an UPDATE keyed by the code. The OK button saves,
 * refreshes XCst.frm's list and hides the form. Closing is turned into Hide, so the same form
 * stays alive and LoadDoc must reset it before each use. Changes on the discount tab are written
 * to Rab at once, separately from SaveCst.
 */
namespace Pocket_Seller
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Data.SqlServerCe;
  using Resco.Controls.OutlookControls;
  using Resco.Controls.AdvancedList;
  using Resco.Controls.NumericUpDown;

  public class FCstAdd : System.Windows.Forms.Form
  {
    private System.Windows.Forms.ToolBar tbrMain;
    private System.Windows.Forms.ToolBarButton tbrClose;
    private System.Windows.Forms.TabControl tabMain;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox txtMiasto;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtPKod;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox txtAdres;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtNazwa2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtNazwa;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.TextBox txtKod;
    private System.Windows.Forms.ComboBox cmbDocPay;
    private System.Windows.Forms.ComboBox cmbDocTerm;
    private System.Windows.Forms.Label lbl3;
    private System.Windows.Forms.Label lbl5;
    private System.Windows.Forms.ComboBox cmbRabat;
    private System.Windows.Forms.Label lbl6;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox txtEmail;
    private System.Windows.Forms.TextBox txtFax;
    private System.Windows.Forms.TextBox txtTel;
    private System.Windows.Forms.TabPage tabpage3;
    private System.Windows.Forms.TextBox txtUwagiG;
    private System.Windows.Forms.Label lbllimitKredytowy;
    private System.Windows.Forms.TextBox txtNip;
    private Resco.Controls.NumericUpDown.NumericUpDown nudDocTerm;
    private Resco.Controls.NumericUpDown.NumericUpDown nudRabat;
    private Resco.Controls.NumericUpDown.NumericUpDown nudLimitKredytowy;
    private System.Windows.Forms.TabPage tabPage4;
    private System.Windows.Forms.Panel panelMarza;
    private ImageButton buttonChange;
    private Resco.Controls.NumericUpDown.NumericUpDown nudRabCst;
    private System.Windows.Forms.Label label7;
    private AdvancedList advMain;
    private RowTemplate rowTemplate1;
    private TextCell textCell1;
    private TextCell textCell4;
    private RowTemplate rowTemplate2;
    private TextCell textCell2;
    private TextCell textCell5;
    private RowTemplate rowTemplate3;
    private TextCell textCell3;
    private TextCell Rabat;
    private System.Windows.Forms.ToolBarButton tbrOK;

    /// <summary>
    /// Set only by LoadDoc: true when it was given an empty code, false otherwise. SaveCst reads it
    /// to choose INSERT (true) or UPDATE ... WHERE Kod (false).
    /// </summary>
    private bool flgNew = true;

    public FCstAdd()
    {
      InitializeComponent();

      // A 240-pixel-wide client area gives scale 1, and any other width gives 2 (for example 480 →
      // 2). The value is stored in the shared COptions.AppScale and is used below to pick 32x32
      // toolbar icons.
      int scale = (this.ClientSize.Width == 240) ? 1 : 2;
      COptions.AppScale = scale;

      cmbDocTerm.Hide();
      cmbDocTerm.Items.Add("wybierz");
      cmbDocTerm.Items.Add("0 dni");
      cmbDocTerm.Items.Add("1 dzień");
      cmbDocTerm.Items.Add("3 dni");
      cmbDocTerm.Items.Add("7 dni");
      cmbDocTerm.Items.Add("14 dni");
      cmbDocTerm.Items.Add("21 dni");
      cmbDocTerm.Items.Add("28 dni");
      cmbDocTerm.Items.Add("35 dni");
      
     
      // Setting index 0 raises cmbDocTerm_SelectedIndexChanged. That handler maps index 0 to -1
      // and so leaves nudDocTerm untouched. "wybierz" stays as the resting entry.
      cmbDocTerm.SelectedIndex = 0;
      cmbDocTerm.Show();

      // Entry i (i ≥ 1) stands for a discount of i-1 percent, for example index 4 ("3%") gives 3.
      // cmbRabat_SelectedIndexChanged relies on this order.
      cmbRabat.Hide();
      cmbRabat.Items.Add("wybierz");
      cmbRabat.Items.Add("0%");
      cmbRabat.Items.Add("1%");
      cmbRabat.Items.Add("2%");
      cmbRabat.Items.Add("3%");
      cmbRabat.Items.Add("4%");
      cmbRabat.Items.Add("5%");
      cmbRabat.Items.Add("6%");
      cmbRabat.Items.Add("7%");
      cmbRabat.Items.Add("8%");
      cmbRabat.Items.Add("9%");
      cmbRabat.Items.Add("10%");
      cmbRabat.SelectedIndex = 0;
      cmbRabat.Show();

      ImageList imageList = new ImageList();
      if (scale == 2)
      {
        imageList.ImageSize = new System.Drawing.Size(32, 32);
      }

      // Image order must match the button order used in tbrMain_ButtonClick: index 0 is the OK
      // icon and index 1 is the cancel icon.
      imageList.Images.Add(CTools.GetIcon("BOK"));
      imageList.Images.Add(CTools.GetIcon("BCancel"));
      tbrMain.ImageList = imageList;

      tbrOK.ImageIndex = 0;
      tbrClose.ImageIndex = 1;
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    /// <summary>
    /// Besides the layout, this wires every event the form reacts to: toolbar clicks, both preset
    /// combos, list row selection, the discount "Zmień" button and Closing. The MaxLength values
    /// bound the text that SaveCst puts into SQL. Both data row templates show query column 0 as
    /// the group and column 1 formatted like "5.00 %".
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FCstAdd));
      this.tbrMain = new System.Windows.Forms.ToolBar();
      this.tbrOK = new System.Windows.Forms.ToolBarButton();
      this.tbrClose = new System.Windows.Forms.ToolBarButton();
      this.tabMain = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.label6 = new System.Windows.Forms.Label();
      this.txtNip = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.txtMiasto = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.txtPKod = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.txtAdres = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtNazwa2 = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.txtNazwa = new System.Windows.Forms.TextBox();
      this.label17 = new System.Windows.Forms.Label();
      this.txtKod = new System.Windows.Forms.TextBox();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.nudLimitKredytowy = new Resco.Controls.NumericUpDown.NumericUpDown();
      this.nudRabat = new Resco.Controls.NumericUpDown.NumericUpDown();
      this.nudDocTerm = new Resco.Controls.NumericUpDown.NumericUpDown();
      this.lbllimitKredytowy = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.txtEmail = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.txtFax = new System.Windows.Forms.TextBox();
      this.label13 = new System.Windows.Forms.Label();
      this.txtTel = new System.Windows.Forms.TextBox();
      this.cmbDocPay = new System.Windows.Forms.ComboBox();
      this.cmbDocTerm = new System.Windows.Forms.ComboBox();
      this.lbl3 = new System.Windows.Forms.Label();
      this.lbl5 = new System.Windows.Forms.Label();
      this.cmbRabat = new System.Windows.Forms.ComboBox();
      this.lbl6 = new System.Windows.Forms.Label();
      this.tabpage3 = new System.Windows.Forms.TabPage();
      this.txtUwagiG = new System.Windows.Forms.TextBox();
      this.tabPage4 = new System.Windows.Forms.TabPage();
      this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
      this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
      this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
      this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
      this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
      this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
      this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
      this.rowTemplate3 = new Resco.Controls.AdvancedList.RowTemplate();
      this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
      this.Rabat = new Resco.Controls.AdvancedList.TextCell();
      this.panelMarza = new System.Windows.Forms.Panel();
      this.buttonChange = new Resco.Controls.OutlookControls.ImageButton();
      this.nudRabCst = new Resco.Controls.NumericUpDown.NumericUpDown();
      this.label7 = new System.Windows.Forms.Label();
      this.tabMain.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.tabpage3.SuspendLayout();
      this.tabPage4.SuspendLayout();
      this.panelMarza.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonChange)).BeginInit();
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
      this.tabMain.Controls.Add(this.tabPage1);
      this.tabMain.Controls.Add(this.tabPage2);
      this.tabMain.Controls.Add(this.tabpage3);
      this.tabMain.Controls.Add(this.tabPage4);
      this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabMain.Location = new System.Drawing.Point(0, 0);
      this.tabMain.Name = "tabMain";
      this.tabMain.SelectedIndex = 0;
      this.tabMain.Size = new System.Drawing.Size(240, 268);
      this.tabMain.TabIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.Controls.Add(this.label6);
      this.tabPage1.Controls.Add(this.txtNip);
      this.tabPage1.Controls.Add(this.label5);
      this.tabPage1.Controls.Add(this.txtMiasto);
      this.tabPage1.Controls.Add(this.label4);
      this.tabPage1.Controls.Add(this.txtPKod);
      this.tabPage1.Controls.Add(this.label3);
      this.tabPage1.Controls.Add(this.txtAdres);
      this.tabPage1.Controls.Add(this.label2);
      this.tabPage1.Controls.Add(this.txtNazwa2);
      this.tabPage1.Controls.Add(this.label1);
      this.tabPage1.Controls.Add(this.txtNazwa);
      this.tabPage1.Controls.Add(this.label17);
      this.tabPage1.Controls.Add(this.txtKod);
      this.tabPage1.Location = new System.Drawing.Point(0, 0);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Size = new System.Drawing.Size(240, 245);
      this.tabPage1.Text = "Klient";
      // 
      // label6
      // 
      this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label6.Location = new System.Drawing.Point(7, 141);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(70, 16);
      this.label6.Text = "Nip:";
      // 
      // txtNip
      // 
      this.txtNip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtNip.Location = new System.Drawing.Point(77, 139);
      this.txtNip.MaxLength = 16;
      this.txtNip.Name = "txtNip";
      this.txtNip.Size = new System.Drawing.Size(156, 19);
      this.txtNip.TabIndex = 1;
      // 
      // label5
      // 
      this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label5.Location = new System.Drawing.Point(7, 119);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(70, 16);
      this.label5.Text = "Miejscowosć:";
      // 
      // txtMiasto
      // 
      this.txtMiasto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtMiasto.Location = new System.Drawing.Point(77, 117);
      this.txtMiasto.MaxLength = 30;
      this.txtMiasto.Name = "txtMiasto";
      this.txtMiasto.Size = new System.Drawing.Size(156, 19);
      this.txtMiasto.TabIndex = 3;
      // 
      // label4
      // 
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label4.Location = new System.Drawing.Point(7, 97);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(70, 16);
      this.label4.Text = "Kod poczt.:";
      // 
      // txtPKod
      // 
      this.txtPKod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtPKod.Location = new System.Drawing.Point(77, 95);
      this.txtPKod.MaxLength = 6;
      this.txtPKod.Name = "txtPKod";
      this.txtPKod.Size = new System.Drawing.Size(81, 19);
      this.txtPKod.TabIndex = 7;
      // 
      // label3
      // 
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label3.Location = new System.Drawing.Point(7, 75);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(70, 16);
      this.label3.Text = "Adres:";
      // 
      // txtAdres
      // 
      this.txtAdres.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtAdres.Location = new System.Drawing.Point(77, 73);
      this.txtAdres.MaxLength = 40;
      this.txtAdres.Name = "txtAdres";
      this.txtAdres.Size = new System.Drawing.Size(156, 19);
      this.txtAdres.TabIndex = 9;
      // 
      // label2
      // 
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label2.Location = new System.Drawing.Point(7, 53);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(70, 16);
      this.label2.Text = "Nazwa c.d.:";
      // 
      // txtNazwa2
      // 
      this.txtNazwa2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtNazwa2.Location = new System.Drawing.Point(77, 51);
      this.txtNazwa2.MaxLength = 40;
      this.txtNazwa2.Name = "txtNazwa2";
      this.txtNazwa2.Size = new System.Drawing.Size(156, 19);
      this.txtNazwa2.TabIndex = 11;
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label1.Location = new System.Drawing.Point(7, 31);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(70, 16);
      this.label1.Text = "Nazwa:";
      // 
      // txtNazwa
      // 
      this.txtNazwa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtNazwa.Location = new System.Drawing.Point(77, 29);
      this.txtNazwa.MaxLength = 40;
      this.txtNazwa.Name = "txtNazwa";
      this.txtNazwa.Size = new System.Drawing.Size(156, 19);
      this.txtNazwa.TabIndex = 13;
      // 
      // label17
      // 
      this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label17.Location = new System.Drawing.Point(7, 9);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(70, 16);
      this.label17.Text = "Kod klienta:";
      // 
      // txtKod
      // 
      this.txtKod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtKod.Location = new System.Drawing.Point(77, 7);
      this.txtKod.MaxLength = 20;
      this.txtKod.Name = "txtKod";
      this.txtKod.Size = new System.Drawing.Size(156, 19);
      this.txtKod.TabIndex = 15;
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.nudLimitKredytowy);
      this.tabPage2.Controls.Add(this.nudRabat);
      this.tabPage2.Controls.Add(this.nudDocTerm);
      this.tabPage2.Controls.Add(this.lbllimitKredytowy);
      this.tabPage2.Controls.Add(this.label10);
      this.tabPage2.Controls.Add(this.txtEmail);
      this.tabPage2.Controls.Add(this.label12);
      this.tabPage2.Controls.Add(this.txtFax);
      this.tabPage2.Controls.Add(this.label13);
      this.tabPage2.Controls.Add(this.txtTel);
      this.tabPage2.Controls.Add(this.cmbDocPay);
      this.tabPage2.Controls.Add(this.cmbDocTerm);
      this.tabPage2.Controls.Add(this.lbl3);
      this.tabPage2.Controls.Add(this.lbl5);
      this.tabPage2.Controls.Add(this.cmbRabat);
      this.tabPage2.Controls.Add(this.lbl6);
      this.tabPage2.Location = new System.Drawing.Point(0, 0);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Size = new System.Drawing.Size(232, 242);
      this.tabPage2.Text = "Inne";
      // 
      // nudLimitKredytowy
      // 
      this.nudLimitKredytowy.DecimalPlaces = 2;
      this.nudLimitKredytowy.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.nudLimitKredytowy.Location = new System.Drawing.Point(75, 140);
      this.nudLimitKredytowy.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
      this.nudLimitKredytowy.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudLimitKredytowy.MinusButton.Visible = false; 
      this.nudLimitKredytowy.Name = "nudLimitKredytowy";
      this.nudLimitKredytowy.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudLimitKredytowy.PlusButton.Visible = false; 
      this.nudLimitKredytowy.Size = new System.Drawing.Size(78, 20);
      this.nudLimitKredytowy.TabIndex = 83;
      // 
      // nudRabat
      // 
      this.nudRabat.DecimalPlaces = 2;
      this.nudRabat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.nudRabat.Location = new System.Drawing.Point(75, 52);
      this.nudRabat.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.nudRabat.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudRabat.MinusButton.Visible = false; 
      this.nudRabat.Name = "nudRabat";
      this.nudRabat.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudRabat.PlusButton.Visible = false; 
      this.nudRabat.Size = new System.Drawing.Size(78, 20);
      this.nudRabat.TabIndex = 82;
      // 
      // nudDocTerm
      // 
      this.nudDocTerm.DecimalPlaces = 0;
      this.nudDocTerm.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.nudDocTerm.Location = new System.Drawing.Point(75, 30);
      this.nudDocTerm.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.nudDocTerm.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudDocTerm.MinusButton.Visible = false; 
      this.nudDocTerm.Name = "nudDocTerm";
      this.nudDocTerm.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudDocTerm.PlusButton.Visible = false; 
      this.nudDocTerm.Size = new System.Drawing.Size(78, 20);
      this.nudDocTerm.TabIndex = 81;
      // 
      // lbllimitKredytowy
      // 
      this.lbllimitKredytowy.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.lbllimitKredytowy.Location = new System.Drawing.Point(3, 143);
      this.lbllimitKredytowy.Name = "lbllimitKredytowy";
      this.lbllimitKredytowy.Size = new System.Drawing.Size(70, 16);
      this.lbllimitKredytowy.Text = "Limit kredyt.:";
      // 
      // label10
      // 
      this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label10.Location = new System.Drawing.Point(3, 121);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(70, 16);
      this.label10.Text = "E-mail:";
      // 
      // txtEmail
      // 
      this.txtEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtEmail.Location = new System.Drawing.Point(75, 119);
      this.txtEmail.MaxLength = 40;
      this.txtEmail.Name = "txtEmail";
      this.txtEmail.Size = new System.Drawing.Size(156, 19);
      this.txtEmail.TabIndex = 3;
      // 
      // label12
      // 
      this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label12.Location = new System.Drawing.Point(3, 99);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(70, 16);
      this.label12.Text = "Faks:";
      // 
      // txtFax
      // 
      this.txtFax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtFax.Location = new System.Drawing.Point(75, 97);
      this.txtFax.MaxLength = 40;
      this.txtFax.Name = "txtFax";
      this.txtFax.Size = new System.Drawing.Size(156, 19);
      this.txtFax.TabIndex = 5;
      // 
      // label13
      // 
      this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.label13.Location = new System.Drawing.Point(3, 77);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(70, 16);
      this.label13.Text = "Telefon:";
      // 
      // txtTel
      // 
      this.txtTel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.txtTel.Location = new System.Drawing.Point(75, 75);
      this.txtTel.MaxLength = 20;
      this.txtTel.Name = "txtTel";
      this.txtTel.Size = new System.Drawing.Size(156, 19);
      this.txtTel.TabIndex = 7;
      // 
      // cmbDocPay
      // 
      this.cmbDocPay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDocPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.cmbDocPay.Items.Add("Gotówka");
      this.cmbDocPay.Items.Add("Przelew");
      this.cmbDocPay.Items.Add("Kredyt");
      this.cmbDocPay.Location = new System.Drawing.Point(75, 7);
      this.cmbDocPay.Name = "cmbDocPay";
      this.cmbDocPay.Size = new System.Drawing.Size(80, 20);
      this.cmbDocPay.TabIndex = 11;
      // 
      // cmbDocTerm
      // 
      this.cmbDocTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDocTerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.cmbDocTerm.Location = new System.Drawing.Point(155, 30);
      this.cmbDocTerm.Name = "cmbDocTerm";
      this.cmbDocTerm.Size = new System.Drawing.Size(56, 20);
      this.cmbDocTerm.TabIndex = 12;
      this.cmbDocTerm.SelectedIndexChanged += new System.EventHandler(this.cmbDocTerm_SelectedIndexChanged);
      // 
      // lbl3
      // 
      this.lbl3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.lbl3.Location = new System.Drawing.Point(3, 11);
      this.lbl3.Name = "lbl3";
      this.lbl3.Size = new System.Drawing.Size(70, 16);
      this.lbl3.Text = "Płatność:";
      // 
      // lbl5
      // 
      this.lbl5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.lbl5.Location = new System.Drawing.Point(3, 32);
      this.lbl5.Name = "lbl5";
      this.lbl5.Size = new System.Drawing.Size(70, 16);
      this.lbl5.Text = "Term. płat.:";
      // 
      // cmbRabat
      // 
      this.cmbRabat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbRabat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.cmbRabat.Location = new System.Drawing.Point(155, 52);
      this.cmbRabat.Name = "cmbRabat";
      this.cmbRabat.Size = new System.Drawing.Size(56, 20);
      this.cmbRabat.TabIndex = 16;
      this.cmbRabat.SelectedIndexChanged += new System.EventHandler(this.cmbRabat_SelectedIndexChanged);
      // 
      // lbl6
      // 
      this.lbl6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
      this.lbl6.Location = new System.Drawing.Point(3, 54);
      this.lbl6.Name = "lbl6";
      this.lbl6.Size = new System.Drawing.Size(70, 16);
      this.lbl6.Text = "Rabat %:";
      // 
      // tabpage3
      // 
      this.tabpage3.Controls.Add(this.txtUwagiG);
      this.tabpage3.Location = new System.Drawing.Point(0, 0);
      this.tabpage3.Name = "tabpage3";
      this.tabpage3.Size = new System.Drawing.Size(232, 242);
      this.tabpage3.Text = "Uwagi";
      // 
      // txtUwagiG
      // 
      this.txtUwagiG.BackColor = System.Drawing.Color.White;
      this.txtUwagiG.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtUwagiG.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.txtUwagiG.Location = new System.Drawing.Point(0, 0);
      this.txtUwagiG.MaxLength = 255;
      this.txtUwagiG.Multiline = true;
      this.txtUwagiG.Name = "txtUwagiG";
      this.txtUwagiG.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtUwagiG.Size = new System.Drawing.Size(232, 242);
      this.txtUwagiG.TabIndex = 0;
      // 
      // tabPage4
      // 
      this.tabPage4.Controls.Add(this.advMain);
      this.tabPage4.Controls.Add(this.panelMarza);
      this.tabPage4.Location = new System.Drawing.Point(0, 0);
      this.tabPage4.Name = "tabPage4";
      this.tabPage4.Size = new System.Drawing.Size(240, 245);
      this.tabPage4.Text = "Rabaty";
      // 
      // advMain
      // 
      this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.advMain.DataRows.Clear(); 
      this.advMain.DelayLoad = true;
      this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(2, (System.Collections.IList)new string[] {
        resources.GetString("advMain.HeaderRow"),
        resources.GetString("advMain.HeaderRow1")});
      this.advMain.Location = new System.Drawing.Point(0, 27);
      this.advMain.Name = "advMain";
      this.advMain.SelectedTemplateIndex = 1;
      this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.MultiSelection;
      this.advMain.ShowHeader = true;
      this.advMain.Size = new System.Drawing.Size(240, 218);
      this.advMain.TabIndex = 3;
      this.advMain.Templates.Add(this.rowTemplate1);
      this.advMain.Templates.Add(this.rowTemplate2);
      this.advMain.Templates.Add(this.rowTemplate3);
      this.advMain.RowSelect += new Resco.Controls.AdvancedList.RowEventHandler(this.advMain_RowSelect);
      // 
      // rowTemplate1
      // 
      this.rowTemplate1.BackColor = System.Drawing.Color.White;
      this.rowTemplate1.CellTemplates.Add(this.textCell1);
      this.rowTemplate1.CellTemplates.Add(this.textCell4);
      this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
      this.rowTemplate1.Name = "rowTemplate1";
      // 
      // textCell1
      // 
      this.textCell1.CellSource.ColumnIndex = 0;
      this.textCell1.DesignName = "textCell1";
      this.textCell1.Location = new System.Drawing.Point(0, 0);
      this.textCell1.Size = new System.Drawing.Size(180, 16);
      // 
      // textCell4
      // 
      this.textCell4.CellSource.ColumnIndex = 1;
      this.textCell4.DesignName = "textCell4";
      this.textCell4.FormatString = "{0:0.00} %";
      this.textCell4.Location = new System.Drawing.Point(180, 0);
      this.textCell4.Size = new System.Drawing.Size(-1, 16);
      // 
      // rowTemplate2
      // 
      this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(((int)(192)), ((int)(192)), ((int)(255)));
      this.rowTemplate2.CellTemplates.Add(this.textCell2);
      this.rowTemplate2.CellTemplates.Add(this.textCell5);
      this.rowTemplate2.ForeColor = System.Drawing.Color.Black;
      this.rowTemplate2.Name = "rowTemplate2";
      // 
      // textCell2
      // 
      this.textCell2.CellSource.ColumnIndex = 0;
      this.textCell2.DesignName = "textCell2";
      this.textCell2.Location = new System.Drawing.Point(0, 0);
      this.textCell2.Size = new System.Drawing.Size(180, 16);
      // 
      // textCell5
      // 
      this.textCell5.CellSource.ColumnIndex = 1;
      this.textCell5.DesignName = "textCell5";
      this.textCell5.FormatString = "{0:0.00} %";
      this.textCell5.Location = new System.Drawing.Point(180, 0);
      this.textCell5.Size = new System.Drawing.Size(-1, 16);
      // 
      // rowTemplate3
      // 
      this.rowTemplate3.BackColor = System.Drawing.SystemColors.Control;
      this.rowTemplate3.CellTemplates.Add(this.textCell3);
      this.rowTemplate3.CellTemplates.Add(this.Rabat);
      this.rowTemplate3.Name = "rowTemplate3";
      // 
      // textCell3
      // 
      this.textCell3.DesignName = "textCell3";
      this.textCell3.Location = new System.Drawing.Point(0, 0);
      this.textCell3.Name = "Grupy artykułowe";
      this.textCell3.Size = new System.Drawing.Size(180, 16);
      // 
      // Rabat
      // 
      this.Rabat.DesignName = "Rabat";
      this.Rabat.FormatString = "";
      this.Rabat.Location = new System.Drawing.Point(180, 0);
      this.Rabat.Name = "Rabat";
      this.Rabat.Size = new System.Drawing.Size(-1, 16);
      // 
      // panelMarza
      // 
      this.panelMarza.Controls.Add(this.buttonChange);
      this.panelMarza.Controls.Add(this.nudRabCst);
      this.panelMarza.Controls.Add(this.label7);
      this.panelMarza.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelMarza.Location = new System.Drawing.Point(0, 0);
      this.panelMarza.Name = "panelMarza";
      this.panelMarza.Size = new System.Drawing.Size(240, 27);
      // 
      // buttonChange
      // 
      this.buttonChange.BorderEnabled = true;
      this.buttonChange.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Custom; 
      this.buttonChange.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.buttonChange.Location = new System.Drawing.Point(182, 3);
      this.buttonChange.Name = "buttonChange";
      this.buttonChange.Size = new System.Drawing.Size(57, 20);
      this.buttonChange.TabIndex = 144;
      this.buttonChange.TextDefault = "Zmień";
      this.buttonChange.VistaButtonInflate = new System.Drawing.Size(-1, -1);
      this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
      // 
      // nudRabCst
      // 
      this.nudRabCst.DecimalPlaces = 2;
      this.nudRabCst.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.nudRabCst.Location = new System.Drawing.Point(46, 4);
      this.nudRabCst.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.nudRabCst.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudRabCst.Name = "nudRabCst";
      this.nudRabCst.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.None; 
      this.nudRabCst.Size = new System.Drawing.Size(68, 20);
      this.nudRabCst.TabIndex = 141;
      // 
      // label7
      // 
      this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
      this.label7.Location = new System.Drawing.Point(1, 7);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(39, 14);
      this.label7.Text = "Rabat:";
      // 
      // FCstAdd
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(240, 268);
      this.ControlBox = false;
      this.Controls.Add(this.tabMain);
      this.Controls.Add(this.tbrMain);
      this.Name = "FCstAdd";
      this.Text = "Ładowanie...";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FCstAdd_Closing);
      this.tabMain.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.tabpage3.ResumeLayout(false);
      this.tabPage4.ResumeLayout(false);
      this.panelMarza.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.buttonChange)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Call before each showing. Any code other than an empty string is treated as an existing
    /// customer and read from Cst. PopulateRabaty is run only on that path; the empty-code path
    /// clears the discount list instead.
    /// </summary>
    public void LoadDoc(string kod)
    {
      this.Text = "Klient";

      tabMain.SelectedIndex = 0;
      txtKod.Text = kod;

      if (kod.Length == 0)
      {
        flgNew = true;
        
        txtKod.Text = "";
        txtNazwa.Text = "";
        txtNazwa2.Text = "";
        txtAdres.Text = "";
        txtPKod.Text = "";
        txtMiasto.Text = "";
        txtNip.Text = "";
        nudRabat.Value = 0;
        nudDocTerm.Value = 0;
        cmbDocPay.SelectedIndex = 0;
        txtTel.Text = "";
        txtFax.Text = "";
        txtEmail.Text = "";
        txtUwagiG.Text = "";
        nudLimitKredytowy.Value = 0;
        advMain.DataRows.Clear();
      }
      else
      {
        flgNew = false;

        // CBase.rdr is a shared reader. It is closed below on both outcomes of Read. The code is
        // passed through CTools.GetProperString before going into the quoted literal.
        CBase.rdr = CBase.ExecuteReader(string.Format("SELECT * FROM Cst WHERE Kod='{0}'", CTools.GetProperString(kod)));

        if (CBase.rdr.Read())
        {
          try
          {
            txtNazwa.Text = CBase.rdr["Nazwa"].ToString();
            txtNazwa2.Text = CBase.rdr["Nazwa2"].ToString();
            txtAdres.Text = CBase.rdr["Adres"].ToString();
            txtPKod.Text = CBase.rdr["PKod"].ToString();
            txtMiasto.Text = CBase.rdr["Miasto"].ToString();
            txtNip.Text = CBase.rdr["Nip"].ToString();
            // Rabat and LimitKredytu are cast straight to decimal. If a value of another type or
            // DBNull comes back, the cast throws. The catch blocks then report it, and the later
            // fields stay as they were.
            nudRabat.Value = (decimal)CBase.rdr["Rabat"];
            // PlTyp is stored as the cmbDocPay index (0 Gotówka, 1 Przelew, 2 Kredyt). SaveCst
            // writes SelectedIndex back the same way.
            cmbDocPay.SelectedIndex = Convert.ToInt16(CBase.rdr["PlTyp"].ToString());
            nudDocTerm.Value = CTools.GetDecimal(CBase.rdr["PlTrm"].ToString());
            txtTel.Text = CBase.rdr["Tel"].ToString();
            txtFax.Text = CBase.rdr["Fax"].ToString();
            txtEmail.Text = CBase.rdr["Email"].ToString();
            txtUwagiG.Text = CBase.rdr["Uwagi"].ToString();
            nudLimitKredytowy.Value = (decimal)CBase.rdr["LimitKredytu"];
            // Uses txtKod.Text, which was set to this code above, to fetch this customer's
            // discounts.
            PopulateRabaty();
          }
          catch (SqlCeException sqlex)
          {
            CErr.ShowSqlErr(sqlex);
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
      }

      // Check paints empty required fields LightSalmon and nothing else clears that. Loading a
      // customer is where the colours return to normal.
      Color normalColor = SystemColors.Window;

      txtKod.BackColor = normalColor;
      txtNazwa.BackColor = normalColor;
      txtNazwa2.BackColor = normalColor;
      txtAdres.BackColor = normalColor;
      txtPKod.BackColor = normalColor;
      txtMiasto.BackColor = normalColor;
      txtNip.BackColor = normalColor;

      // An existing customer's code is the key used by the UPDATE, so it cannot be edited.
      txtKod.Enabled = flgNew;

      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Returns true only when Check passes and the SQL runs without an exception. A false result
    /// keeps the form open in tbrMain_ButtonClick.
    /// </summary>
    private bool SaveCst()
    {
      bool flag = true;

      if (Check())
      {
        Cursor.Current = Cursors.WaitCursor;
        // Commits any text typed into the numeric fields, so that Value below reflects what the
        // user sees.
        nudRabat.UpdateValue();
        nudDocTerm.UpdateValue();
        nudLimitKredytowy.UpdateValue();
        
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        if (flgNew)
        {
          stringBuilder.Append("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,PKod,Miasto,Nip,Saldo,Rabat,PlTyp,PlTrm,Tel,Fax,Email,Uwagi,LimitKredytu) VALUES (");
          stringBuilder.Append("'"); stringBuilder.Append(CTools.GetProperString(txtKod.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtNazwa.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtNazwa2.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtAdres.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtPKod.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtMiasto.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtNip.Text));
          // A new customer always starts with Saldo 0. Decimal fields go through
          // CTools.GetDecimalSql, while nudDocTerm has 0 decimal places and is written as plain
          // text such as "14".
          stringBuilder.Append("',0,"); stringBuilder.Append(CTools.GetDecimalSql(nudRabat.Value.ToString()));
          stringBuilder.Append(","); stringBuilder.Append(cmbDocPay.SelectedIndex);
          stringBuilder.Append(","); stringBuilder.Append(nudDocTerm.Value.ToString());
          stringBuilder.Append(",'"); stringBuilder.Append(CTools.GetProperString(txtTel.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtFax.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtEmail.Text));
          stringBuilder.Append("','"); stringBuilder.Append(CTools.GetProperString(txtUwagiG.Text));
          stringBuilder.Append("',"); stringBuilder.Append(CTools.GetDecimalSql(nudLimitKredytowy.Value.ToString()));
          stringBuilder.Append(")");
        }
        else
        {
          stringBuilder.Append("UPDATE Cst SET");
          stringBuilder.Append(" Nazwa='"); stringBuilder.Append(CTools.GetProperString(txtNazwa.Text));
          stringBuilder.Append("',Nazwa2='"); stringBuilder.Append(CTools.GetProperString(txtNazwa2.Text));
          stringBuilder.Append("',Adres='"); stringBuilder.Append(CTools.GetProperString(txtAdres.Text));
          stringBuilder.Append("',PKod='"); stringBuilder.Append(CTools.GetProperString(txtPKod.Text));
          stringBuilder.Append("',Miasto='"); stringBuilder.Append(CTools.GetProperString(txtMiasto.Text));
          stringBuilder.Append("',Nip='"); stringBuilder.Append(CTools.GetProperString(txtNip.Text));
          stringBuilder.Append("',Rabat="); stringBuilder.Append(CTools.GetDecimalSql(nudRabat.Value.ToString()));
          stringBuilder.Append(",PlTyp="); stringBuilder.Append(cmbDocPay.SelectedIndex);
          stringBuilder.Append(",PlTrm="); stringBuilder.Append(nudDocTerm.Value.ToString());
          stringBuilder.Append(",Tel='"); stringBuilder.Append(CTools.GetProperString(txtTel.Text));
          stringBuilder.Append("',Fax='"); stringBuilder.Append(CTools.GetProperString(txtFax.Text));
          stringBuilder.Append("',Email='"); stringBuilder.Append(CTools.GetProperString(txtEmail.Text));
          stringBuilder.Append("',Uwagi='"); stringBuilder.Append(CTools.GetProperString(txtUwagiG.Text));
          stringBuilder.Append("',LimitKredytu="); stringBuilder.Append(CTools.GetDecimalSql(nudLimitKredytowy.Value.ToString()));
          // The code is the row key; on edit it is only used to find the row, which is why
          // LoadDoc locks it.
          stringBuilder.Append(" WHERE Kod='" + CTools.GetProperString(txtKod.Text) + "'");
        }
        
        try
        {
          CBase.ExecuteSql(stringBuilder.ToString());
        }
        catch (SqlCeException sqlex)
        {
          int errorCode = sqlex.NativeError;
          // Native error 25016 is reported here as a repeated customer code; any error returns
          // false and keeps the form open.
          if (errorCode == 25016)
          {
            CErr.ShowErrMsg("Powtórzony kod klienta!");
          }
          else
          {
            CErr.ShowSqlErr(sqlex);
          }
          flag = false;
        }
        catch (Exception ex)
        {
          CErr.ShowStdErr(ex);
          flag = false;
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
      else
      {
        flag = false;
        CMessages.MessageOk("Wypełnij wymagane pola!");
      }

      return flag;
    }

    /// <summary>
    /// Every required field is tested without stopping early, so all empty ones are highlighted at
    /// once. Nazwa2 and the contact fields are optional. A field that gets filled in stays
    /// highlighted until the next LoadDoc.
    /// </summary>
    private bool Check()
    {
      bool flag = true;
      Color color = Color.LightSalmon;
      if (txtKod.Text.Length == 0)
      {
        txtKod.BackColor = color;
        flag = false;
      }
      if (txtNazwa.Text.Length == 0)
      {
        txtNazwa.BackColor = color;
        flag = false;
      }
      if (txtAdres.Text.Length == 0)
      {
        txtAdres.BackColor = color;
        flag = false;
      }
      if (txtPKod.Text.Length == 0)
      {
        txtPKod.BackColor = color;
        flag = false;
      }
      if (txtMiasto.Text.Length == 0)
      {
        txtMiasto.BackColor = color;
        flag = false;
      }
      if (txtNip.Text.Length == 0)
      {
        txtNip.BackColor = color;
        flag = false;
      }
      
      return flag;
    }

    /// <summary>
    /// Cancelling the close keeps the form and its controls alive. It is only hidden, ready for the
    /// next LoadDoc.
    /// </summary>
    private void FCstAdd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      e.Cancel = true;
      this.Hide();
    }

    private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      // Index 0 is tbrOK and index 1 is tbrClose, following the Buttons.Add order in
      // InitializeComponent. On a failed save the form stays visible so the user can correct the
      // fields.
      switch (tbrMain.Buttons.IndexOf(e.Button))
      {
        case 0:
          if (SaveCst())
          {
            XCst.frm.PopulateList();
            this.Hide();
          }
          break;
        case 1:
          this.Hide();
          break;
      }
    }

    private void cmbRabat_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Index 4 ("3%") gives 3, which goes to nudRabat. Resetting to index 0 re-enters this
      // handler, where -1 skips the assignment and no further reset happens.
      int value = cmbRabat.SelectedIndex - 1;
      if (value != -1)
      {
        nudRabat.Value = value;
      }

      if (cmbRabat.SelectedIndex > 0)
      {
        cmbRabat.SelectedIndex = 0;
      }
      
      nudRabat.Focus();
    }

    private void cmbDocTerm_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      int value;

      // Maps the preset entries to days, for example index 5 ("14 dni") sets nudDocTerm to 14.
      // Index 0 maps to -1, which means leave the value alone. As in
      // cmbRabat_SelectedIndexChanged, the reset to 0 re-enters this handler harmlessly.
      switch (cmbDocTerm.SelectedIndex)
      {
        case 0: value = -1; break;
        case 1: value =  0; break;
        case 2: value =  1; break;
        case 3: value =  3; break;
        case 4: value =  7; break;
        case 5: value =  14; break;
        case 6: value =  21; break;
        case 7: value =  28; break;
        case 8: value =  35; break;
        default: value = 0; break;
      }

      if (value != -1)
      {
        nudDocTerm.Value = value;
      }

      if (cmbDocTerm.SelectedIndex > 0)
      {
        cmbDocTerm.SelectedIndex = 0;
      }
    
      nudDocTerm.Focus();
    }

    /// <summary>
    /// The LEFT JOIN lists each distinct non-empty Art.Grupa, and the CASE shows 0 where this
    /// customer has no Rab row. Query column 0 (group) and column 1 (discount) feed the ColumnIndex
    /// values of the row templates.
    /// </summary>
    private void PopulateRabaty()
    {
      Cursor.Current = Cursors.WaitCursor;

      advMain.DbConnector.Command = CBase.GetSqlCmd(string.Format("SELECT DISTINCT Art.Grupa,CASE WHEN Rab.Rabat IS NULL THEN 0 ELSE Rab.Rabat END FROM Art LEFT JOIN Rab ON Art.Grupa=Rab.Kod AND Rab.Cst='{0}' WHERE DATALENGTH(Art.Grupa)>0 ORDER BY Art.Grupa", CTools.GetProperString(txtKod.Text)));

      advMain.Reload();

      Cursor.Current = Cursors.Default;
    }

    private void advMain_RowSelect(object sender, Resco.Controls.AdvancedList.RowEventArgs e)
    {
      Row row = advMain.SelectedRow;
      if (row != null)
      {
        // Copies the selected group's current discount into nudRabCst, so "Zmień" starts from the
        // stored value.
        nudRabCst.Value = (decimal)row[1];
      }
    }

    /// <summary>
    /// Needs a customer code and a selected row, otherwise it shows a message. The discount is
    /// written to Rab immediately, without waiting for the OK button. The list is then reloaded so
    /// it shows the new value.
    /// </summary>
    private void buttonChange_Click(object sender, System.EventArgs e)
    {
      if (txtKod.Text.Length > 0)
      {
        Row row = advMain.SelectedRow;
        if (row != null)
        {
          nudRabCst.UpdateValue();
          
          // Counts the Rab rows for this (group, customer) pair. A count of 0 leads to an INSERT
          // with Typ 1, and any other count updates the existing row's Rabat.
          int iCount = CBase.GetRecordInt(string.Format("SELECT COUNT(*) FROM Rab WHERE Kod='{0}' AND Cst='{1}'", CTools.GetProperString(row[0].ToString()), CTools.GetProperString(txtKod.Text)));

          if (iCount == 0)
          {
            CBase.ExecuteSql(string.Format("INSERT INTO Rab (Kod,Cst,Rabat,Typ) VALUES ('{0}','{1}',{2},1)", CTools.GetProperString(row[0].ToString()), CTools.GetProperString(txtKod.Text), CTools.GetDecimal(nudRabCst.Value)));
          }
          else
          {
            CBase.ExecuteSql(string.Format("UPDATE Rab SET Rabat={2} WHERE Kod='{0}' AND Cst='{1}'", CTools.GetProperString(row[0].ToString()), CTools.GetProperString(txtKod.Text), CTools.GetDecimal(nudRabCst.Value)));
          }

          PopulateRabaty();
        }
        else
        {
          CMessages.MessageOk("Wybierz pozycję!");
        }
      }
      else
      {
        CMessages.MessageOk("Wpisz kod klienta!");
      }
    }
  }
}
