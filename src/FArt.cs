/*
 * Lets the user browse the Art table and, when a document is loaded, add, change or remove that
 * document's lines in the Pos table. A LoadDoc overload picks the mode: preview, with no document,
 * or document editing with DocNr, DocId, a starting discount and the flgAddStan direction.
 * PopulateList builds a LIKE query from the search box, field combo, group combo and options, and
 * binds it to the grid. The Art.Img column is shared state: MakeSelection and ClearSelection set
 * it to 0 for articles already on the document and -1 otherwise, and the add and select handlers
 * read it to choose between insert and update. Selecting a row fills quantity, discount, net price
 * and VAT, from which CalculateRabat and CalculateMarza derive the shown prices and margin. With
 * warehouse control on, each line change moves Art.Stan in step, and scanner events run a search
 * on the Ean column.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Resco.Controls.AdvancedList;

namespace Pocket_Seller
{
	public class FArt : System.Windows.Forms.Form
	{
		/// <summary>
		/// Window whose handle is given to the scanner calls in FArt_Activated and Inserted as the
		/// target for their notification messages.
		/// </summary>
		private CMsgArt MsgWin;
		/// <summary>
		/// Handle of the open scanner device. 0 means none is open, and FArt_Activated only
		/// initialises the scanner while it is 0.
		/// </summary>
		private UInt32 hScaner;
		/// <summary>
		/// Number of the document being edited. It is empty in preview mode, and the add and delete
		/// handlers take its first two characters as the document type.
		/// </summary>
		private string DocNr;
		private int	DocId;
		/// <summary>
		/// Set by the parameterless LoadDoc. While true, adding and deleting lines do nothing and
		/// closing skips the refresh of the document form.
		/// </summary>
		private bool flgPreview;
		/// <summary>
		/// Toggled by the Brutto toolbar button together with tbrBrutto.Pushed. CalculateMarza
		/// reads this flag, while CalculateRabat reads Pushed.
		/// </summary>
		private bool flgBrutto;
		private bool flgMarza;
		/// <summary>
		/// Customer code used for the Rab discount lookup and for history. When it is empty,
		/// closing does not call PopulateCst.
		/// </summary>
		private string CstKod = "";
		/// <summary>
		/// When true, lines reduce Stan, the start price is Art.Cena and group discounts apply.
		/// When false, lines increase Stan and the start price is Art.Zakup.
		/// </summary>
		private bool flgAddStan = true;
		/// <summary>
		/// Set whenever nudNetto changes value. Nothing in this form resets it.
		/// </summary>
		public bool ZmiaWczytNetto = false;
		/// <summary>
		/// Last values read from nudRabat and nudNetto. CalculateRabat keeps them when reading a
		/// control throws.
		/// </summary>
		private decimal rabat;
		private decimal netto;
		private decimal brutto;
		/// <summary>
		/// VAT percent of the selected row: the line's own for a row on the document, the article's
		/// otherwise. Both the gross price and txtBrutto's conversion back to net use it.
		/// </summary>
		private decimal cVat;
		private System.Windows.Forms.ComboBox cmbMain;
		private System.Windows.Forms.TextBox txtSelect;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.ContextMenu cmnuMain;
		private System.Windows.Forms.MenuItem cmnuItmAdd;
		private System.Windows.Forms.MenuItem cmnuItmDel;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.ToolBarButton tbrSep1;
		private Resco.Controls.AdvancedList.AdvancedList advMain;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbCena;
		private System.Windows.Forms.TextBox txtRabat;
		private System.Windows.Forms.ToolBarButton tbrAdd;
		private System.Windows.Forms.ToolBarButton tbrEdt;
		private System.Windows.Forms.ToolBarButton tbrDel;
		private System.Windows.Forms.ToolBarButton tbrSep2;
		private System.Windows.Forms.ToolBarButton tbrTool;
		private System.Windows.Forms.ContextMenu cmnuTool;
		private System.Windows.Forms.MenuItem mnuInStr;
		private System.Windows.Forms.ToolBarButton tbrSep3;
		private System.Windows.Forms.ToolBarButton tbrBrutto;
		private System.Windows.Forms.ComboBox cmbGrp;
		private System.Windows.Forms.ToolBarButton tbrHis;
		private System.Windows.Forms.ToolBarButton tbrMarza;
		private System.Windows.Forms.TextBox txtCenaZak;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private RowTemplate rowTemplate4;
		private ImageCell imageCell3;
		private TextCell textCell14;
		private TextCell textCell15;
		private TextCell textCell16;
		private RowTemplate rowTemplate5;
		private ImageCell imageCell4;
		private TextCell textCell17;
		private TextCell textCell18;
		private TextCell textCell19;
		private TextCell textCell20;
		private TextCell textCell21;
		private TextCell textCell22;
		private TextCell textCell23;
		private RowTemplate rowTemplate6;
		private TextCell textCell24;
		private TextCell textCell25;
		private TextCell textCell26;
		private Panel panel1;
		private Resco.Controls.OutlookControls.ImageButton buttonSearch;
		private Resco.Controls.OutlookControls.ImageButton buttonAdd;
		private Resco.Controls.OutlookControls.ImageButton imageButton1;
		private Resco.Controls.NumericUpDown.NumericUpDown nudMarza;
		private Resco.Controls.NumericUpDown.NumericUpDown nudRabat;
		private Resco.Controls.NumericUpDown.NumericUpDown nudIlosc;
		private Resco.Controls.NumericUpDown.NumericUpDown numericUpDown1;
		private Resco.Controls.NumericUpDown.NumericUpDown nudNetto;
		private Panel panelMarza;
		private TextBox txtBrutto;

		/// <summary>
		/// Row templates map cells by column index to PopulateList's SELECT: 0 Img as icon, 1 Kod,
		/// 2 Nazwa, 3 Stan, and in the two-line selected template also 4 Jm, 5 Vat, 6 Cena and 7
		/// Brutto. Template 2 has no image cell. HideKodTwr and HideIloscTwr address these cells by
		/// position, so their order here must stay. txtBrutto sits on top of nudNetto at the same
		/// spot, and both the add button and the Dodaj menu item call btnAdd_Click.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FArt));
            this.rowTemplate4 = new Resco.Controls.AdvancedList.RowTemplate();
            this.imageCell3 = new Resco.Controls.AdvancedList.ImageCell();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.textCell14 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell15 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell16 = new Resco.Controls.AdvancedList.TextCell();
            this.rowTemplate5 = new Resco.Controls.AdvancedList.RowTemplate();
            this.imageCell4 = new Resco.Controls.AdvancedList.ImageCell();
            this.textCell17 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell18 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell19 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell20 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell21 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell22 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell23 = new Resco.Controls.AdvancedList.TextCell();
            this.rowTemplate6 = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell24 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell25 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell26 = new Resco.Controls.AdvancedList.TextCell();
            this.cmnuMain = new System.Windows.Forms.ContextMenu();
            this.cmnuItmAdd = new System.Windows.Forms.MenuItem();
            this.cmnuItmDel = new System.Windows.Forms.MenuItem();
            this.cmbMain = new System.Windows.Forms.ComboBox();
            this.txtSelect = new System.Windows.Forms.TextBox();
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.tbrSep1 = new System.Windows.Forms.ToolBarButton();
            this.tbrAdd = new System.Windows.Forms.ToolBarButton();
            this.tbrEdt = new System.Windows.Forms.ToolBarButton();
            this.tbrDel = new System.Windows.Forms.ToolBarButton();
            this.tbrSep2 = new System.Windows.Forms.ToolBarButton();
            this.tbrTool = new System.Windows.Forms.ToolBarButton();
            this.tbrSep3 = new System.Windows.Forms.ToolBarButton();
            this.tbrBrutto = new System.Windows.Forms.ToolBarButton();
            this.tbrMarza = new System.Windows.Forms.ToolBarButton();
            this.tbrHis = new System.Windows.Forms.ToolBarButton();
            this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbCena = new System.Windows.Forms.Label();
            this.txtRabat = new System.Windows.Forms.TextBox();
            this.cmbGrp = new System.Windows.Forms.ComboBox();
            this.cmnuTool = new System.Windows.Forms.ContextMenu();
            this.mnuInStr = new System.Windows.Forms.MenuItem();
            this.txtBrutto = new System.Windows.Forms.TextBox();
            this.txtCenaZak = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nudNetto = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudRabat = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.nudIlosc = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.buttonAdd = new Resco.Controls.OutlookControls.ImageButton();
            this.buttonSearch = new Resco.Controls.OutlookControls.ImageButton();
            this.nudMarza = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.imageButton1 = new Resco.Controls.OutlookControls.ImageButton();
            this.numericUpDown1 = new Resco.Controls.NumericUpDown.NumericUpDown();
            this.panelMarza = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
            this.panelMarza.SuspendLayout();
            this.SuspendLayout();
            // 
            // rowTemplate4
            // 
            this.rowTemplate4.BackColor = System.Drawing.Color.White;
            this.rowTemplate4.CellTemplates.Add(this.imageCell3);
            this.rowTemplate4.CellTemplates.Add(this.textCell14);
            this.rowTemplate4.CellTemplates.Add(this.textCell15);
            this.rowTemplate4.CellTemplates.Add(this.textCell16);
            this.rowTemplate4.ForeColor = System.Drawing.Color.Black;
            this.rowTemplate4.Name = "rowTemplate4";
            // 
            // imageCell3
            // 
            this.imageCell3.AutoTransparent = true;
            this.imageCell3.CellSource.ColumnIndex = 0;
            this.imageCell3.DesignName = "imageCell3";
            this.imageCell3.ImageList = this.imgMain;
            this.imageCell3.Location = new System.Drawing.Point(0, 0);
            this.imageCell3.Size = new System.Drawing.Size(16, 16);
            // 
            // imgMain
            // 
            this.imgMain.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // textCell14
            // 
            this.textCell14.CellSource.ColumnIndex = 1;
            this.textCell14.DesignName = "textCell14";
            this.textCell14.Location = new System.Drawing.Point(16, 0);
            this.textCell14.Size = new System.Drawing.Size(44, 16);
            // 
            // textCell15
            // 
            this.textCell15.CellSource.ColumnIndex = 2;
            this.textCell15.DesignName = "textCell15";
            this.textCell15.Location = new System.Drawing.Point(60, 0);
            this.textCell15.Size = new System.Drawing.Size(140, 16);
            // 
            // textCell16
            // 
            this.textCell16.Alignment = Resco.Controls.AdvancedList.Alignment.Right;
            this.textCell16.CellSource.ColumnIndex = 3;
            this.textCell16.DesignName = "textCell16";
            this.textCell16.FormatString = "{0:0.00}";
            this.textCell16.Location = new System.Drawing.Point(200, 0);
            this.textCell16.Size = new System.Drawing.Size(-1, 16);
            // 
            // rowTemplate5
            // 
            this.rowTemplate5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.rowTemplate5.CellTemplates.Add(this.imageCell4);
            this.rowTemplate5.CellTemplates.Add(this.textCell17);
            this.rowTemplate5.CellTemplates.Add(this.textCell18);
            this.rowTemplate5.CellTemplates.Add(this.textCell19);
            this.rowTemplate5.CellTemplates.Add(this.textCell20);
            this.rowTemplate5.CellTemplates.Add(this.textCell21);
            this.rowTemplate5.CellTemplates.Add(this.textCell22);
            this.rowTemplate5.CellTemplates.Add(this.textCell23);
            this.rowTemplate5.ForeColor = System.Drawing.Color.Black;
            this.rowTemplate5.Height = 32;
            this.rowTemplate5.Name = "rowTemplate5";
            // 
            // imageCell4
            // 
            this.imageCell4.AutoTransparent = true;
            this.imageCell4.CellSource.ColumnIndex = 0;
            this.imageCell4.DesignName = "imageCell4";
            this.imageCell4.ImageList = this.imgMain;
            this.imageCell4.Location = new System.Drawing.Point(0, 0);
            this.imageCell4.Size = new System.Drawing.Size(16, 16);
            // 
            // textCell17
            // 
            this.textCell17.CellSource.ColumnIndex = 1;
            this.textCell17.DesignName = "textCell17";
            this.textCell17.Location = new System.Drawing.Point(16, 0);
            this.textCell17.Size = new System.Drawing.Size(44, 16);
            // 
            // textCell18
            // 
            this.textCell18.CellSource.ColumnIndex = 2;
            this.textCell18.DesignName = "textCell18";
            this.textCell18.Location = new System.Drawing.Point(60, 0);
            this.textCell18.Size = new System.Drawing.Size(140, 16);
            // 
            // textCell19
            // 
            this.textCell19.Alignment = Resco.Controls.AdvancedList.Alignment.Right;
            this.textCell19.CellSource.ColumnIndex = 3;
            this.textCell19.DesignName = "textCell19";
            this.textCell19.FormatString = "{0:0.00}";
            this.textCell19.Location = new System.Drawing.Point(200, 0);
            this.textCell19.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell20
            // 
            this.textCell20.CellSource.ColumnIndex = 4;
            this.textCell20.DesignName = "textCell20";
            this.textCell20.FormatString = "Jm: {0}";
            this.textCell20.Location = new System.Drawing.Point(16, 16);
            this.textCell20.Size = new System.Drawing.Size(60, 16);
            // 
            // textCell21
            // 
            this.textCell21.CellSource.ColumnIndex = 5;
            this.textCell21.DesignName = "textCell21";
            this.textCell21.FormatString = "Vat: {0}%";
            this.textCell21.Location = new System.Drawing.Point(60, 16);
            this.textCell21.Size = new System.Drawing.Size(120, 16);
            // 
            // textCell22
            // 
            this.textCell22.CellSource.ColumnIndex = 6;
            this.textCell22.DesignName = "textCell22";
            this.textCell22.FormatString = "Net: {0:0.00}";
            this.textCell22.Location = new System.Drawing.Point(124, 17);
            this.textCell22.Size = new System.Drawing.Size(58, 16);
            // 
            // textCell23
            // 
            this.textCell23.CellSource.ColumnIndex = 7;
            this.textCell23.DesignName = "textCell23";
            this.textCell23.FormatString = "Br: {0:0.00}";
            this.textCell23.Location = new System.Drawing.Point(182, 17);
            this.textCell23.Size = new System.Drawing.Size(-1, 15);
            // 
            // rowTemplate6
            // 
            this.rowTemplate6.BackColor = System.Drawing.SystemColors.Control;
            this.rowTemplate6.CellTemplates.Add(this.textCell24);
            this.rowTemplate6.CellTemplates.Add(this.textCell25);
            this.rowTemplate6.CellTemplates.Add(this.textCell26);
            this.rowTemplate6.Name = "rowTemplate6";
            // 
            // textCell24
            // 
            this.textCell24.DesignName = "textCell24";
            this.textCell24.Location = new System.Drawing.Point(16, 0);
            this.textCell24.Size = new System.Drawing.Size(60, 16);
            // 
            // textCell25
            // 
            this.textCell25.DesignName = "textCell25";
            this.textCell25.Location = new System.Drawing.Point(60, 0);
            this.textCell25.Size = new System.Drawing.Size(140, 16);
            // 
            // textCell26
            // 
            this.textCell26.DesignName = "textCell26";
            this.textCell26.Location = new System.Drawing.Point(200, 0);
            this.textCell26.Size = new System.Drawing.Size(-1, 16);
            // 
            // cmnuMain
            // 
            this.cmnuMain.MenuItems.Add(this.cmnuItmAdd);
            this.cmnuMain.MenuItems.Add(this.cmnuItmDel);
            // 
            // cmnuItmAdd
            // 
            this.cmnuItmAdd.Text = "Dodaj";
            this.cmnuItmAdd.Click += new System.EventHandler(this.cmnuItmAdd_Click);
            // 
            // cmnuItmDel
            // 
            this.cmnuItmDel.Text = "Usuń";
            this.cmnuItmDel.Click += new System.EventHandler(this.cmnuItmDel_Click);
            // 
            // cmbMain
            // 
            this.cmbMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.cmbMain.Items.Add("Kod");
            this.cmbMain.Items.Add("Nazwa");
            this.cmbMain.Items.Add("Ean");
            this.cmbMain.Location = new System.Drawing.Point(184, 3);
            this.cmbMain.Name = "cmbMain";
            this.cmbMain.Size = new System.Drawing.Size(52, 20);
            this.cmbMain.TabIndex = 2;
            // 
            // txtSelect
            // 
            this.txtSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtSelect.Location = new System.Drawing.Point(3, 3);
            this.txtSelect.Name = "txtSelect";
            this.txtSelect.Size = new System.Drawing.Size(56, 19);
            this.txtSelect.TabIndex = 3;
            this.txtSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelect_KeyDown);
            // 
            // tbrMain
            // 
            this.tbrMain.Buttons.Add(this.tbrClose);
            this.tbrMain.Buttons.Add(this.tbrSep1);
            this.tbrMain.Buttons.Add(this.tbrAdd);
            this.tbrMain.Buttons.Add(this.tbrEdt);
            this.tbrMain.Buttons.Add(this.tbrDel);
            this.tbrMain.Buttons.Add(this.tbrSep2);
            this.tbrMain.Buttons.Add(this.tbrTool);
            this.tbrMain.Buttons.Add(this.tbrSep3);
            this.tbrMain.Buttons.Add(this.tbrBrutto);
            this.tbrMain.Buttons.Add(this.tbrMarza);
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
            // tbrSep3
            // 
            this.tbrSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbrBrutto
            // 
            this.tbrBrutto.ToolTipText = "Brutto";
            // 
            // tbrMarza
            // 
            this.tbrMarza.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbrMarza.ToolTipText = "Pokaż marżę i cene zakupu";
            // 
            // tbrHis
            // 
            this.tbrHis.ToolTipText = "Historia transakcji";
            // 
            // advMain
            // 
            this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.advMain.ContextMenu = this.cmnuMain;
            this.advMain.DataRows.Clear();
            this.advMain.DelayLoad = true;
            this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(2, new string[] {
            resources.GetString("advMain.HeaderRow"),
            resources.GetString("advMain.HeaderRow1"),
            resources.GetString("advMain.HeaderRow2")});
            this.advMain.Location = new System.Drawing.Point(0, 95);
            this.advMain.Name = "advMain";
            this.advMain.SelectedTemplateIndex = 1;
            this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.Strict;
            this.advMain.ShowHeader = true;
            this.advMain.Size = new System.Drawing.Size(240, 173);
            this.advMain.TabIndex = 4;
            this.advMain.Templates.Add(this.rowTemplate4);
            this.advMain.Templates.Add(this.rowTemplate5);
            this.advMain.Templates.Add(this.rowTemplate6);
            this.advMain.RowSelect += new Resco.Controls.AdvancedList.RowEventHandler(this.advMain_RowSelect);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(1, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 14);
            this.label1.Text = "Szt:";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(1, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 14);
            this.label2.Text = "Rab:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(130, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 14);
            this.label3.Text = "Po R:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbCena
            // 
            this.lbCena.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
            this.lbCena.Location = new System.Drawing.Point(130, 29);
            this.lbCena.Name = "lbCena";
            this.lbCena.Size = new System.Drawing.Size(30, 14);
            this.lbCena.Text = "Netto:";
            this.lbCena.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtRabat
            // 
            this.txtRabat.Enabled = false;
            this.txtRabat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtRabat.Location = new System.Drawing.Point(160, 46);
            this.txtRabat.Name = "txtRabat";
            this.txtRabat.Size = new System.Drawing.Size(76, 19);
            this.txtRabat.TabIndex = 1;
            // 
            // cmbGrp
            // 
            this.cmbGrp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.cmbGrp.Location = new System.Drawing.Point(61, 3);
            this.cmbGrp.Name = "cmbGrp";
            this.cmbGrp.Size = new System.Drawing.Size(70, 20);
            this.cmbGrp.TabIndex = 0;
            // 
            // cmnuTool
            // 
            this.cmnuTool.MenuItems.Add(this.mnuInStr);
            // 
            // mnuInStr
            // 
            this.mnuInStr.Text = "Szukaj w środku wyrazu";
            this.mnuInStr.Click += new System.EventHandler(this.mnuInStr_Click);
            // 
            // txtBrutto
            // 
            this.txtBrutto.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtBrutto.Location = new System.Drawing.Point(160, 25);
            this.txtBrutto.Name = "txtBrutto";
            this.txtBrutto.Size = new System.Drawing.Size(76, 20);
            this.txtBrutto.TabIndex = 33;
            this.txtBrutto.LostFocus += new System.EventHandler(this.txtBrutto_LostFocus);
            // 
            // txtCenaZak
            // 
            this.txtCenaZak.Enabled = false;
            this.txtCenaZak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.txtCenaZak.Location = new System.Drawing.Point(160, 4);
            this.txtCenaZak.Name = "txtCenaZak";
            this.txtCenaZak.Size = new System.Drawing.Size(76, 19);
            this.txtCenaZak.TabIndex = 39;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(108, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 14);
            this.label4.Text = "Cena zak:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(1, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(20, 14);
            this.label5.Text = "Mar:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtBrutto);
            this.panel1.Controls.Add(this.nudNetto);
            this.panel1.Controls.Add(this.nudRabat);
            this.panel1.Controls.Add(this.nudIlosc);
            this.panel1.Controls.Add(this.buttonAdd);
            this.panel1.Controls.Add(this.buttonSearch);
            this.panel1.Controls.Add(this.txtSelect);
            this.panel1.Controls.Add(this.lbCena);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cmbMain);
            this.panel1.Controls.Add(this.txtRabat);
            this.panel1.Controls.Add(this.cmbGrp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 68);
            // 
            // nudNetto
            // 
            this.nudNetto.DecimalPlaces = 2;
            this.nudNetto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudNetto.Location = new System.Drawing.Point(160, 25);
            this.nudNetto.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudNetto.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudNetto.Name = "nudNetto";
            this.nudNetto.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudNetto.Size = new System.Drawing.Size(77, 20);
            this.nudNetto.TabIndex = 142;
            this.nudNetto.ValueChanged += new System.EventHandler(this.nudNetto_ValueChanged);
            // 
            // nudRabat
            // 
            this.nudRabat.DecimalPlaces = 2;
            this.nudRabat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudRabat.Location = new System.Drawing.Point(22, 45);
            this.nudRabat.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudRabat.Minimum = new decimal(new int[] {
            999999999,
            0,
            0,
            -2147483648});
            this.nudRabat.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudRabat.Name = "nudRabat";
            this.nudRabat.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudRabat.Size = new System.Drawing.Size(68, 20);
            this.nudRabat.TabIndex = 140;
            this.nudRabat.ValueChanged += new System.EventHandler(this.nudRabat_ValueChanged);
            // 
            // nudIlosc
            // 
            this.nudIlosc.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.nudIlosc.DecimalPlaces = 2;
            this.nudIlosc.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudIlosc.Location = new System.Drawing.Point(22, 24);
            this.nudIlosc.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudIlosc.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudIlosc.Name = "nudIlosc";
            this.nudIlosc.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudIlosc.Size = new System.Drawing.Size(68, 20);
            this.nudIlosc.TabIndex = 139;
            // 
            // buttonAdd
            // 
            this.buttonAdd.BorderEnabled = true;
            this.buttonAdd.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Custom;
            this.buttonAdd.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.buttonAdd.Location = new System.Drawing.Point(92, 25);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(40, 40);
            this.buttonAdd.TabIndex = 49;
            this.buttonAdd.TextDefault = "Dodaj";
            this.buttonAdd.VistaButtonInflate = new System.Drawing.Size(-1, -1);
            this.buttonAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // buttonSearch
            // 
            this.buttonSearch.BorderEnabled = true;
            this.buttonSearch.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Custom;
            this.buttonSearch.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.buttonSearch.Location = new System.Drawing.Point(132, 3);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(50, 20);
            this.buttonSearch.TabIndex = 42;
            this.buttonSearch.TextDefault = "Szukaj";
            this.buttonSearch.VistaButtonInflate = new System.Drawing.Size(-1, -1);
            this.buttonSearch.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // nudMarza
            // 
            this.nudMarza.DecimalPlaces = 2;
            this.nudMarza.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.nudMarza.Location = new System.Drawing.Point(22, 3);
            this.nudMarza.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.nudMarza.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudMarza.Name = "nudMarza";
            this.nudMarza.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.nudMarza.ReadOnly = true;
            this.nudMarza.Size = new System.Drawing.Size(68, 20);
            this.nudMarza.TabIndex = 141;
            // 
            // imageButton1
            // 
            this.imageButton1.BorderEnabled = true;
            this.imageButton1.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Custom;
            this.imageButton1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.imageButton1.Location = new System.Drawing.Point(92, 25);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(40, 40);
            this.imageButton1.TabIndex = 49;
            this.imageButton1.TextDefault = "Dodaj";
            this.imageButton1.VistaButtonInflate = new System.Drawing.Size(-1, -1);
            this.imageButton1.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.DecimalPlaces = 2;
            this.numericUpDown1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.numericUpDown1.Location = new System.Drawing.Point(22, 66);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numericUpDown1.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
            this.numericUpDown1.Size = new System.Drawing.Size(68, 20);
            this.numericUpDown1.TabIndex = 141;
            // 
            // panelMarza
            // 
            this.panelMarza.Controls.Add(this.nudMarza);
            this.panelMarza.Controls.Add(this.txtCenaZak);
            this.panelMarza.Controls.Add(this.label4);
            this.panelMarza.Controls.Add(this.label5);
            this.panelMarza.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMarza.Location = new System.Drawing.Point(0, 68);
            this.panelMarza.Name = "panelMarza";
            this.panelMarza.Size = new System.Drawing.Size(240, 27);
            this.panelMarza.Visible = false;
            // 
            // FArt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.advMain);
            this.Controls.Add(this.panelMarza);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbrMain);
            this.KeyPreview = true;
            this.Name = "FArt";
            this.Text = "Ładowanie...";
            this.Deactivate += new System.EventHandler(this.FArt_Deactivate);
            this.Activated += new System.EventHandler(this.FArt_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FArt_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FArt_KeyDown);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
            this.panelMarza.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Only passes disposal on to the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Prepares icons and toolbar images once. Each LoadDoc overload then sets up every later
		/// showing.
		/// </summary>
		public FArt()
		{
			Cursor.Current = Cursors.WaitCursor;
			
			InitializeComponent();
			MsgWin = new CMsgArt(this);

            // Any client width other than exactly 240 counts as double scale. This doubles icon
            // size to 32 and is stored in COptions.AppScale for the cell and menu positions used
            // later.
            int appScale = this.ClientSize.Width == 240 ? 1 : 2;
            COptions.AppScale = appScale;
            // Hides the margin panel before any row exists. flgMarza starts false, so
            // CalculateMarza would do nothing anyway.
            ShowMarza(false);
            if (appScale == 2)
            {
                imgMain.ImageSize = new System.Drawing.Size(32, 32);
            }
            imgMain.Images.Add(CTools.GetIcon("BListB1"));

            ImageList imgMain2 = new ImageList();
            if (appScale == 2)
            {
                imgMain2.ImageSize = new System.Drawing.Size(32, 32);
            }
            // Toolbar ImageIndex values below rely on this add order: BCancel is 0, BHis is 7.
            imgMain2.Images.Add(CTools.GetIcon("BCancel"));
			imgMain2.Images.Add(CTools.GetIcon("BAdd"));
			imgMain2.Images.Add(CTools.GetIcon("BEdit"));
			imgMain2.Images.Add(CTools.GetIcon("BDelete"));
			imgMain2.Images.Add(CTools.GetIcon("BTool"));
			imgMain2.Images.Add(CTools.GetIcon("BBrutto"));
			imgMain2.Images.Add(CTools.GetIcon("BMarza"));
			imgMain2.Images.Add(CTools.GetIcon("BHis"));
            tbrMain.ImageList = imgMain2;
            tbrClose.ImageIndex = 0;
			tbrAdd.ImageIndex = 1;
			tbrEdt.ImageIndex = 2;
			tbrDel.ImageIndex = 3;
			tbrTool.ImageIndex = 4;
			tbrBrutto.ImageIndex = 5;
			tbrMarza.ImageIndex = 6;
			tbrHis.ImageIndex = 7;
		}

		/// <summary>
		/// Preview mode: no document and no add button or history. It clears every Img marker, so
		/// no row appears to be on a document.
		/// </summary>
		public void LoadDoc()
		{
			// Hiding runs on every load but only shrinks cells. A hidden column stays hidden for
			// the life of the form.
			if (COptions.HideKodTwr == 1)
			{
				HideKodTwr();
			}
			if (COptions.HideIloscTwr == 1)
			{
				HideIloscTwr();
			}
			flgPreview = true;
			buttonAdd.Visible = false;
			tbrHis.Visible = false;
			DocNr = "";
			DocId = 0;
			nudIlosc.Value = 1;
			nudRabat.Value = 0;
			// The combo text is put into the query as a column name, in both the WHERE and the
			// ORDER BY.
			cmbMain.SelectedIndex = COptions.ArtCmb;
			txtSelect.Focus();
			CTools.UnselectRow(advMain);
			PopulateGrp();
			ClearSelection();
			mnuInStr.Checked = COptions.ArtInStr == 1 ? true : false;
			this.Text = "Towary";
			// txtBrutto covers nudNetto, so in gross mode the user types a gross price there
			// instead.
			txtBrutto.Visible = false;
			if (tbrBrutto.Pushed)
			{
				txtBrutto.Visible = true;
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Document mode without a customer. With onlySelect set, the list at once shows only
		/// articles on the document. MakeSelection must run first because that filter reads Img;
		/// without onlySelect the list waits for a search.
		/// </summary>
		public void LoadDoc(string DocNr, int DocId, decimal Rabat, bool onlySelect, bool flgAddStan)
		{
			if (COptions.HideKodTwr == 1)
			{
				HideKodTwr();
			}
			if (COptions.HideIloscTwr == 1)
			{
				HideIloscTwr();
			}
			flgPreview = false;
			this.flgAddStan = flgAddStan;
			buttonAdd.Visible = true;
			tbrHis.Visible = true;
			this.DocNr = DocNr;
			this.DocId = DocId;
			// Clearing the code keeps closing from calling PopulateCst, and makes the Rab lookup
			// in advMain_RowSelect use an empty customer code.
			CstKod = "";
			nudIlosc.Value = 1;
			nudRabat.Value = Rabat;
			cmbMain.SelectedIndex = COptions.ArtCmb;
			txtSelect.Focus();
			CTools.UnselectRow(advMain);
			// No row is selected yet. advMain_RowSelect replaces this with Dodaj or Zmień.
			buttonAdd.TextDefault = "Brak";
			PopulateGrp();
			MakeSelection();
			if (onlySelect)
			{
				PopulateList(onlySelect);
			}
			mnuInStr.Checked = COptions.ArtInStr == 1 ? true : false;
			this.Text = "Towary";
			txtBrutto.Visible = false;
			if (tbrBrutto.Pushed)
			{
				txtBrutto.Visible = true;
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same as the previous overload, but with a customer code for discounts and history. It
		/// leaves tbrHis visibility as the last load set it.
		/// </summary>
		public void LoadDoc(string DocNr, int DocId, decimal Rabat, bool onlySelect, bool flgAddStan, string CstKod)
		{
			if (COptions.HideKodTwr == 1)
			{
				HideKodTwr();
			}
			if (COptions.HideIloscTwr == 1)
			{
				HideIloscTwr();
			}
			flgPreview = false;
			this.flgAddStan = flgAddStan;
			buttonAdd.Visible = true;
			this.DocNr = DocNr;
			this.DocId = DocId;
			this.CstKod = CstKod;
			nudIlosc.Value = 1;
			nudRabat.Value = Rabat;
			cmbMain.SelectedIndex = COptions.ArtCmb;
			txtSelect.Focus();
			CTools.UnselectRow(advMain);
			buttonAdd.TextDefault = "Brak";
			PopulateGrp();
			MakeSelection();
			if (onlySelect)
			{
				PopulateList(onlySelect);
			}
			mnuInStr.Checked = COptions.ArtInStr == 1 ? true : false;
			this.Text = "Towary";
			txtBrutto.Visible = false;
			if (tbrBrutto.Pushed)
			{
				txtBrutto.Visible = true;
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// A zero rectangle hides the Kod cell, and Nazwa moves left to x = 16*scale. Its width is
		/// 140*scale while Stan is shown, otherwise -1, as the designer uses for a row's last cell.
		/// Template 2 has no image cell, so its indexes are one lower. At scale 2 with Stan shown,
		/// Nazwa becomes (32, 0, 280, 32).
		/// </summary>
		private void HideKodTwr()
		{
			int appScale = COptions.AppScale;
			Rectangle hideRect = new Rectangle(0, 0, 0, 0);
			Rectangle Rect = COptions.HideIloscTwr == 0 ? new Rectangle(16 * appScale, 0, 140 * appScale, 16 * appScale)	: new Rectangle(16 * appScale, 0, -1, 16 * appScale);
			advMain.Templates[0].CellTemplates[1].Bounds = hideRect;
			advMain.Templates[0].CellTemplates[2].Bounds = Rect;
			advMain.Templates[1].CellTemplates[1].Bounds = hideRect;
			advMain.Templates[1].CellTemplates[2].Bounds = Rect;
			advMain.Templates[2].CellTemplates[0].Bounds = hideRect;
			advMain.Templates[2].CellTemplates[1].Bounds = Rect;
		}

		/// <summary>
		/// Hides the Stan cell and stretches Nazwa to the row end. Nazwa starts at 40*scale while
		/// Kod is shown and at 16*scale when HideKodTwr has hidden it; 40 at scale 1 still lets
		/// Nazwa overlap the Kod cell.
		/// </summary>
		private void HideIloscTwr()
		{
			int appScale = COptions.AppScale;
			Rectangle hideRect = new Rectangle(0, 0, 0, 0);
			Rectangle Rect = COptions.HideKodTwr == 0 ? new Rectangle(40 * appScale, 0, -1, 16 * appScale) : new Rectangle(16 * appScale, 0, -1, 16 * appScale);
			advMain.Templates[0].CellTemplates[2].Bounds = Rect;
			advMain.Templates[0].CellTemplates[3].Bounds = hideRect;
			advMain.Templates[1].CellTemplates[2].Bounds = Rect;
			advMain.Templates[1].CellTemplates[3].Bounds = hideRect;
			advMain.Templates[2].CellTemplates[1].Bounds = Rect;
			advMain.Templates[2].CellTemplates[2].Bounds = hideRect;
		}

		/// <summary>
		/// Reloads the group list, the Img markers and, if asked, the on-document list after a
		/// purchase-direction change. PopulateGrp resets the group filter to none.
		/// </summary>
		private void LoadDocForAddStan(string DocNr, int DocId, bool onlySelect)
		{
			PopulateGrp();
			MakeSelection();
			if (onlySelect)
			{
				PopulateList(onlySelect);
			}
			Cursor.Current = Cursors.Default;
		}

		public void ClearList()
		{
			advMain.DataRows.Clear();
		}

		/// <summary>
		/// Index 0, "- brak -", means no group filter; PopulateList only filters when SelectedIndex
		/// is above 0. DATALENGTH&gt;0 leaves out empty group names.
		/// </summary>
		public void PopulateGrp()
		{
			Cursor.Current = Cursors.WaitCursor;
			cmbGrp.Items.Clear();
			cmbGrp.Items.Add("- brak -");
			// CBase.rdr is one shared reader, so it must be closed before the next query that uses
			// it.
			CBase.rdr = CBase.ExecuteReader("SELECT DISTINCT Grupa FROM Art WHERE DATALENGTH(Grupa)>0 ORDER BY Grupa");
			while (CBase.rdr.Read())
			{
				cmbGrp.Items.Add(CBase.rdr[0].ToString());
			}
			CBase.rdr.Close();
			cmbGrp.SelectedIndex = 0;
			Cursor.Current = Cursors.Default;
		}

		public void PopulateList()
		{
			PopulateList(false);
		}

		/// <summary>
		/// With field Nazwa, text "ab", mid-word search on and ArtZero 0, this builds "... WHERE
		/// Nazwa LIKE '%ab%' AND Stan&gt;0 ORDER BY Nazwa". Brutto is Cena*(100+Vat)/100, so 10 at
		/// 23% gives 12.3. Column order must match the row templates.
		/// </summary>
		private void PopulateList(bool onlySelect)
		{
			Cursor.Current = Cursors.WaitCursor;
			COptions.Refresh = false;
			StringBuilder strSql = new StringBuilder("SELECT Img,Kod,Nazwa,Stan,Jm,Vat,Cena,(Cena*(100+Vat)/100) as Brutto FROM Art");
			strSql.Append(" WHERE " + cmbMain.Text);
			strSql.Append(" LIKE '");
			if (mnuInStr.Checked)
			{
				strSql.Append("%");
			}
			strSql.Append(CTools.GetProperString(txtSelect.Text));
			strSql.Append("%'");
			if (onlySelect) {
				strSql.Append(" AND Img=0");
			}
			if (COptions.ArtZero == 0)
			{
				strSql.Append(" AND Stan>0");
			}
			if (cmbGrp.SelectedIndex > 0)
			{
				strSql.Append(" AND Grupa='" + CTools.GetProperString(cmbGrp.Text) + "'");
			}
			strSql.Append(" ORDER BY ");
			strSql.Append(cmbMain.Text);
			// Old rows are dropped before the new command is bound and reloaded.
			advMain.DataRows.Clear();
			advMain.DbConnector.Command = CBase.GetSqlCmd(strSql.ToString());
			advMain.Reload();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Writes the selected article to the document. An Img of -1 inserts a new Pos line;
		/// otherwise the existing line is rewritten. Preview mode or no selection does nothing.
		/// Errors are shown by CErr, and the cursor is reset in every case.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Commits any text still being typed in the number editors, so the values read
				// below are current.
				nudIlosc.UpdateValue();
				nudRabat.UpdateValue();
				nudNetto.UpdateValue();
				string Kod = CTools.GetKod(advMain);
				if (Kod.Length > 0 && !flgPreview)
				{
					// {0} is the sign and {1} the quantity, giving for example Stan=Stan-3 for a
					// sale of 3.
					string strUpdateStan = "UPDATE Art SET Stan=Stan{0}{1} WHERE Kod='{2}'";
					string KodSql = CTools.GetProperString(Kod);
					string DocNrSql = CTools.GetProperString(DocNr);
					string Nazwa = CTools.GetProperString(advMain.SelectedRow[2].ToString());
					string StanArt = advMain.SelectedRow[3].ToString();
					string Jm = "";
					string Sww = "";
					string VatArt = "";
					// pobierz jednostkę, pkwiu i vat
					SqlCeDataReader rdrArt = CBase.ExecuteReader(String.Format("SELECT Jm,Sww,Vat FROM Art WHERE Kod='{0}'", KodSql));
					// Jm, Sww and Vat are taken from the Art table, not from the grid. If the Kod
					// is missing they stay empty.
					while (rdrArt.Read())
					{
						Jm = CTools.GetProperString(rdrArt[0].ToString());
						Sww = CTools.GetProperString(rdrArt[1].ToString());
						VatArt = rdrArt[2].ToString();
					}
					rdrArt.Close();
					// insert/update
					if ((int)advMain.SelectedRow[0] == -1 )
					{
						// Warns only when the quantity is above Stan, MagCtrl is on and lines
						// reduce Stan. Answering No stops before anything is written.
						if (nudIlosc.Value > CTools.GetDecimal(StanArt) && COptions.MagCtrl == 1 && flgAddStan)
						{
							if (CMessages.MessageYesNo("Sprzedaż poniżej stanu. Kontynuować?") == DialogResult.No)
							{
								return;
							}
						}
						StringBuilder insertSql = new StringBuilder("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Rabat,Vat,Netto) VALUES (");
						insertSql.Append("'" + DocNrSql + "',");
						insertSql.Append(DocId.ToString() + ",'");
						insertSql.Append(KodSql + "','");
						insertSql.Append(Nazwa + "','");
						insertSql.Append(Sww + "','");
						insertSql.Append(Jm + "',");
						insertSql.Append(CTools.GetDecimalSql(nudIlosc.Value.ToString()) + ",");
						insertSql.Append(CTools.GetDecimalSql(nudRabat.Value.ToString()) + ",");
						insertSql.Append(CTools.GetDecimalSql(VatArt) + ",");
						insertSql.Append(CTools.GetDecimalSql(nudNetto.Value.ToString()) + ")");
						CBase.ExecuteSql(insertSql.ToString());
						// DocNr has at least two characters here: in preview mode (empty DocNr)
						// the handler adds nothing.
						string DocTyp = DocNr.Substring(0, 2);
						// For FZ documents the line's net price also becomes the article's
						// Art.Zakup.
						if (DocTyp == "FZ")
						{
							CBase.ExecuteSql(String.Format("UPDATE Art SET Art.Zakup={0} WHERE Art.Kod='{1}'", CTools.GetDecimalSql(nudNetto.Value.ToString()), KodSql));
						}
						// okresl stan
						if (COptions.MagCtrl == 1)
						{
							// Stan moves only with MagCtrl on, and never for ZK documents while
							// MagZK is 1.
							if (DocTyp != "ZK" || COptions.MagZK != 1)
							{
								if (flgAddStan)
								{
									CBase.ExecuteSql(String.Format(strUpdateStan, "-", CTools.GetDecimalSql(nudIlosc.Value.ToString()), KodSql));
									// Updating the grid cell and StanArt locally shows the new
									// Stan without a reload. Stan 10 minus quantity 3 shows 7.
									advMain.SelectedRow[3] = CTools.GetDecimal(CTools.GetDecimal(StanArt) - nudIlosc.Value);
									StanArt = (CTools.GetDecimal(StanArt) - nudIlosc.Value).ToString();
								}
								else
								{
									CBase.ExecuteSql(String.Format(strUpdateStan, "+", CTools.GetDecimalSql(nudIlosc.Value.ToString()), KodSql));
									advMain.SelectedRow[3] = CTools.GetDecimal(CTools.GetDecimal(StanArt) + nudIlosc.Value);
									StanArt = (CTools.GetDecimal(StanArt) + nudIlosc.Value).ToString();
								}
							}
						}
						buttonAdd.TextDefault = "Zmień";
						cmnuItmAdd.Text = buttonAdd.TextDefault;
						cmnuItmDel.Enabled = true;
						// Marking the row 0 in the grid and in the table makes the next click
						// update this line instead of inserting a second one.
						advMain.SelectedRow[0] = 0;
						MakeSelection();
					}
					else
					{
						// qtyPos is the quantity already on the line, and qtySum is what would be
						// available if it were returned. With Stan 4 and a line of 3, qtySum is 7,
						// so changing the line to 6 raises no warning.
						decimal qtyPos = CTools.GetDecimal(CBase.GetRecordStr(String.Format("SELECT Ilosc FROM Pos WHERE DocNr='{0}' AND Kod='{1}'", DocNrSql, KodSql)));
						decimal qtySum = CTools.GetDecimal(StanArt) + qtyPos;
						if (nudIlosc.Value > qtySum)
						{
							if (COptions.MagCtrl == 1 && flgAddStan)
							{
								if (CMessages.MessageYesNo("Sprzedaż poniżej stanu. Kontynuować?") == DialogResult.No)
								{
									return;
								}
							}
						}
						// przywróć stan
						string DocTyp = DocNr.Substring(0, 2);
						// The old line quantity is first undone on Stan, then the line is
						// rewritten, then the new quantity is applied. qtyPos was read before the
						// Pos UPDATE, so it still holds the old value.
						if (COptions.MagCtrl == 1)
						{
							if (DocTyp != "ZK" || COptions.MagZK != 1)
							{
								if (flgAddStan)
								{
									CBase.ExecuteSql(String.Format(strUpdateStan, "+", CTools.GetDecimal(qtyPos), KodSql));
								}
								else
								{
									CBase.ExecuteSql(String.Format(strUpdateStan, "-", CTools.GetDecimal(qtyPos), KodSql));
								}
							}
						}
						CBase.ExecuteSql("UPDATE Pos SET Ilosc=" + CTools.GetDecimalSql(nudIlosc.Value.ToString()) + ",Rabat=" + CTools.GetDecimalSql(nudRabat.Value.ToString()) + ",Netto=" + CTools.GetDecimalSql(nudNetto.Value.ToString()) + " WHERE DocNr='" + DocNrSql + "' AND Kod='" + KodSql + "'");
						if (DocTyp == "FZ")
						{
							CBase.ExecuteSql(String.Format("UPDATE Art SET Art.Zakup={0} WHERE Art.Kod='{1}'", CTools.GetDecimalSql(nudNetto.Value.ToString()), KodSql));
						}
						// update stan
						if (COptions.MagCtrl == 1)
						{
							if (DocTyp != "ZK" || COptions.MagZK != 1)
							{
								if (flgAddStan)
								{
									CBase.ExecuteSql(String.Format(strUpdateStan, "-", CTools.GetDecimalSql(nudIlosc.Value.ToString()), KodSql));
									// For sales, the new Stan is qtySum minus the new quantity: 7
									// - 6 = 1.
									advMain.SelectedRow[3] = CTools.GetDecimal(qtySum - nudIlosc.Value);
									qtySum = qtySum - nudIlosc.Value;
									StanArt = qtySum.ToString();
								}
								else
								{
									// After a purchase-direction change the markers and
									// on-document list are reloaded.
									CBase.ExecuteSql(String.Format(strUpdateStan, "+", CTools.GetDecimalSql(nudIlosc.Value.ToString()), KodSql));
									advMain.SelectedRow[3] = CTools.GetDecimal(qtySum + nudIlosc.Value);
									qtySum = qtySum + nudIlosc.Value;
									StanArt = qtySum.ToString();
									// odswież
									LoadDocForAddStan(DocNr, DocId, true);
								}
							}
						}
					}
					// Recomputes the shown discounted price from the saved values.
					CalculateRabat(null, null);
				}
			}
			catch (SqlCeException errSql)
			{
				CErr.ShowSqlErr(errSql);
			}
			catch (System.Exception errSys)
			{
				CErr.ShowStdErr(errSys);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void MakeSelection()
		{
			// Img is column-wide state shared with the grid. The grid keeps its old values until
			// the next reload.
			ClearSelection();	// wyczyść wszędzie
			// zaznacz zaznaczone
			CBase.ExecuteSql(String.Format("UPDATE Art SET Img=0 WHERE Art.Kod IN (SELECT Pos.Kod FROM Pos WHERE DocNr='{0}')", CTools.GetProperString(DocNr)));
		}

		private void ClearSelection()
		{
			// Only rows marked 0 are reset, so rows already at -1 are not rewritten.
			CBase.ExecuteSql("UPDATE Art SET Img=-1 WHERE Img=0");  // wyczyść wszędzie
		}

		/// <summary>
		/// Runs the search, then rebuilds the markers for the current document. The markers set by
		/// LoadDoc are already there when the list loads.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			PopulateList();
			MakeSelection();
			Cursor.Current = Cursors.Default;
		}

		private void txtSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter searches with the current markers and does not rebuild them.
			if (e.KeyCode == Keys.Enter)
			{
				PopulateList();
			}
		}

		private void cmnuItmAdd_Click(object sender, System.EventArgs e)
		{
			btnAdd_Click(sender, e);
		}

		/// <summary>
		/// Removes every line of the selected article from the document and resets its marker. With
		/// MagCtrl on, and unless it is a ZK document with MagZK 1, Stan is first given back.
		/// Preview mode does nothing.
		/// </summary>
		private void cmnuItmDel_Click(object sender, System.EventArgs e)
		{
			string Kod = CTools.GetKod(advMain);
			if (Kod.Length > 0 && !flgPreview)
			{
				if (DialogResult.Yes == CMessages.MessageDel())
				{
					string DocTyp = DocNr.Substring(0, 2);
					if (COptions.MagCtrl == 1 && (DocTyp != "ZK" || COptions.MagZK != 1))
					{
						decimal qtyArt = CTools.GetDecimal(CBase.GetRecordStr(String.Format("SELECT Stan FROM Art WHERE Kod='{0}'", CTools.GetProperString(Kod))));
						// SUM covers the case where the article has more than one line on the
						// document.
						decimal qtyPos = CTools.GetDecimal(CBase.GetRecordStr(String.Format("SELECT SUM(Ilosc) FROM Pos WHERE DocNr='{0}' AND Kod='{1}'", CTools.GetProperString(DocNr), CTools.GetProperString(Kod))));
						// Deleting the article's lines reverses their stock effect: for sales their
						// quantity goes back (Stan 2 + Ilosc 5 = 7), otherwise it is taken away.
						// Stan is written as an absolute value computed here, not as an increment.
						decimal qtySum = flgAddStan ? qtyPos + qtyArt : qtyArt - qtyPos;
						CBase.ExecuteSql(String.Format("UPDATE Art SET Stan={0} WHERE Kod='{1}'", CTools.GetDecimalSql(qtySum.ToString()), CTools.GetProperString(Kod)));
						advMain.SelectedRow[3] = CTools.GetDecimal(qtySum);
					}
					// The marker is reset both in the table and in the grid row, so the next add
					// inserts again.
					CBase.ExecuteSql(String.Format("DELETE Pos WHERE DocNr='{0}' AND Kod='{1}'", CTools.GetProperString(DocNr), CTools.GetProperString(Kod)));
					CBase.ExecuteSql(String.Format("UPDATE Art SET Img=-1 WHERE Kod='{0}'", CTools.GetProperString(Kod)));
					advMain.SelectedRow[0] = -1;
					buttonAdd.TextDefault = "Dodaj";
					cmnuItmAdd.Text = buttonAdd.TextDefault;
					cmnuItmDel.Enabled = false;
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Cases are button positions in tbrMain.Buttons, with separators at 1, 5 and 7. They must
		/// follow the add order in InitializeComponent.
		/// </summary>
		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string Kod = CTools.GetKod(advMain);
			switch (tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0:
					// In document mode, closing refreshes the document form's lines and, with a
					// customer, its price-list discounts before the form hides.
					if (flgPreview == false)
					{
						XDoc.frm.PopulatePos();
						if (CstKod != "") XDoc.frm.PopulateCst(CstKod);	// odświeżyć rabaty cennikowe
					}
					Cursor.Current = Cursors.Default;
					this.Hide();
					break;
				case 2:
					Cursor.Current = Cursors.WaitCursor;
					XArtAdd.frm.LoadDoc("");
					XArtAdd.frm.Show();
					break;
				case 3:
					if (Kod.Length > 0)
					{
						Cursor.Current = Cursors.WaitCursor;
						XArtAdd.frm.LoadDoc(Kod);
						XArtAdd.frm.Show();
					}
					else
					{
						CMessages.MessageSelect();
					}
					break;
				case 4:
					if (Kod.Length > 0)
					{
						if (DialogResult.Yes == CMessages.MessageDel())
						{
							// An article is deleted only when no Pos line of any document refers
							// to it.
							int cnt = CBase.GetRecordInt(String.Format("SELECT COUNT(*) FROM Pos WHERE Kod='{0}'", CTools.GetProperString(Kod)));
							if (cnt == 0)
							{
								CBase.ExecuteSql(String.Format("DELETE Art WHERE Kod='{0}'", CTools.GetProperString(Kod)));
								PopulateList();
							}
							else
							{
								CMessages.MessageOk("Nie można usunąć! Towar występuje w wystawionych dokumentach.");
							}
						}
					}
					else
					{
						CMessages.MessageSelect();
					}
					break;
				case 6:
					// The tool menu opens near the toolbar, with its offsets doubled at double
					// scale.
					if (COptions.AppScale == 1) cmnuTool.Show(this, new System.Drawing.Point(70, this.ClientSize.Height - 20));
					if (COptions.AppScale == 2) cmnuTool.Show(this, new System.Drawing.Point(70 * 2, this.ClientSize.Height - 20 * 2));
					break;
				case 8:
					// CalculateRabat reads Pushed and CalculateMarza reads flgBrutto, so both are
					// set to the same value before recalculating.
					flgBrutto = flgBrutto ? false : true;
					tbrBrutto.Pushed = flgBrutto;
					txtBrutto.Visible = flgBrutto;
					lbCena.Text = flgBrutto ? "Brutto" : "Netto";
					CalculateRabat(null, null);
					CalculateMarza(Kod);
					break;
				case 9:
					flgMarza = flgMarza ? false : true;
					ShowMarza(flgMarza);
					break;
				case 10:
					if (Kod.Length > 0)
					{
						// With an article selected, history is narrowed to that article; otherwise
						// it shows the whole customer history.
						XHis.frm.LoadDoc(CstKod, Kod);
					}
					else
					{
						XHis.frm.LoadDoc(CstKod);
					}
					XHis.frm.Show();
					break;
			}
		}

		/// <summary>
		/// Fills the editors for the new row. A row on the document (Img 0) takes quantity,
		/// discount, net price and VAT from its Pos line. Otherwise the start price comes from Art,
		/// and for sales the discount comes from Rab for the group and customer, else the Grp
		/// default. If neither is found, the discount keeps its earlier value. Each Value set fires
		/// a ValueChanged handler, so the closing calls recompute with the final values.
		/// </summary>
		private void advMain_RowSelect(object sender, Resco.Controls.AdvancedList.RowEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			string Kod = CTools.GetKod(advMain);
			if (Kod.Length > 0)
			{
				int imgIdx = (int)advMain.SelectedRow[0];
				buttonAdd.Enabled = true;
				buttonAdd.TextDefault = (imgIdx == -1)?"Dodaj":"Zmień";
				cmnuItmDel.Enabled = true;
				cmnuItmAdd.Enabled = true;
				if (imgIdx == 0)
				{
					CBase.rdr = CBase.ExecuteReader(String.Format("SELECT Ilosc,Rabat,Netto,Vat FROM Pos WHERE DocNr='{0}' AND Kod='{1}'", CTools.GetProperString(DocNr), CTools.GetProperString(Kod)));
					if (CBase.rdr.Read())
					{
						nudIlosc.Value = CTools.GetDecimal(CBase.rdr[0].ToString());
						nudRabat.Value = CTools.GetDecimal(CBase.rdr[1].ToString());
						Decimal netto = CTools.GetDecimal(CBase.rdr[2].ToString());
						nudNetto.Value = netto;
						Decimal vat = CTools.GetDecimal(CBase.rdr[3].ToString());
						cVat = vat;
					}
					CBase.rdr.Close();
				}
				else
				{
					string Grp = "";
					CBase.rdr = CBase.ExecuteReader(String.Format("SELECT Cena,Vat,Grupa,Zakup FROM Art WHERE Kod='{0}'", CTools.GetProperString(Kod)));
					if (CBase.rdr.Read())
					{
						Decimal netto = 0;
						// Sales start from Art.Cena and purchases from Art.Zakup.
						netto = flgAddStan ? CTools.GetDecimal(CBase.rdr[0].ToString()) : CTools.GetDecimal(CBase.rdr[3].ToString());
						nudNetto.Value = netto;
						Decimal vat = CTools.GetDecimal(CBase.rdr[1].ToString());
						cVat = vat;
						Grp = CBase.rdr[2].ToString();
					}
					CBase.rdr.Close();
					if (Grp.Length > 0 && flgAddStan)
					{
						bool rabatOk = false;
						CBase.rdr = CBase.ExecuteReader(String.Format("SELECT Rabat FROM Rab WHERE Kod='{0}' AND Cst='{1}'", CTools.GetProperString(Grp), CTools.GetProperString(CstKod)));
						if (CBase.rdr.Read())
						{
							rabatOk = true;
							// A customer-specific discount for the group wins, and the group
							// default is read only when there is none.
							nudRabat.Value = (decimal)CBase.rdr[0];
						}
						CBase.rdr.Close();
						if (!rabatOk)
						{
							CBase.rdr = CBase.ExecuteReader(String.Format("SELECT Rabat FROM Grp WHERE Grupa='{0}'", CTools.GetProperString(Grp)));
							if (CBase.rdr.Read())
							{
								nudRabat.Value = (decimal)CBase.rdr[0];
							}
							CBase.rdr.Close();
						}
					}
				}
				CalculateRabat(null, null);
				CalculateMarza(Kod);
			}
			else
			{
				// With no article selected, the add and delete actions are turned off.
				cmnuItmDel.Enabled = false;
				cmnuItmAdd.Enabled = false;
				buttonAdd.TextDefault = "Brak";
				buttonAdd.Enabled = false;
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// With a net price of 100 and a discount of 15, the discounted net is 100 * (1 - 15/100) =
		/// 85. An empty catch keeps the last cached value if reading a control throws.
		/// </summary>
		private void CalculateRabat(object sender, System.EventArgs e)
		{
			try
			{
                rabat = nudRabat.Value;
            }
			catch
			{
			}
			try
			{
                netto = nudNetto.Value;
            }
			catch
			{
			}
			Decimal nettoCalc = netto * (1 - rabat / 100);
			if (tbrBrutto.Pushed)
			{
				// Gross after discount applies VAT to the discounted net: 85 with cVat 23 gives
				// 104.55. cVat is the VAT of the selected row: the line's for a row on the
				// document, the article's otherwise.
				Decimal bruttoCalc = (netto * (1 - rabat / 100)) * (100 + cVat) / 100;
				// Gross before discount, 100 at 23% giving 123, fills txtBrutto so the user can
				// edit it.
				brutto = (netto * (cVat + 100)) / 100;
				txtRabat.Text = CTools.GetDecimal(bruttoCalc);
				txtBrutto.Text = CTools.GetDecimal(brutto);
			}
			else
			{
				txtRabat.Text = CTools.GetDecimal(nettoCalc);
			}
		}

		/// <summary>
		/// Finds the purchase price for the margin from Art.Zakup, net or gross by flgBrutto, with
		/// gross rounded to 2 places. If that is 0, it uses the net of the newest Pos line on a
		/// DocTyp 4 document, by DocDta. Only the first row of each query is read. Nothing happens
		/// while flgMarza is false.
		/// </summary>
		private void CalculateMarza(string kod)
		{
			if (flgMarza)
			{
				Decimal cenaZakupu = 0;
				txtCenaZak.Text = "0";
				nudMarza.Value = 0;
				CBase.rdr = CBase.ExecuteReader(String.Format("SELECT Zakup,ROUND(Zakup*(100+Vat)/100,2) FROM Art WHERE Kod='{0}'", CTools.GetProperString(kod)));
				if (CBase.rdr.Read())
				{
					cenaZakupu = (decimal)CBase.rdr[flgBrutto ? 1 : 0];
					CalculateMarza(cenaZakupu);
				}
				CBase.rdr.Close();
				if (cenaZakupu == 0)
				{
					CBase.rdr = CBase.ExecuteReader(String.Format("SELECT Netto,ROUND(Netto*(100+Vat)/100,2) FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE DocTyp=4 AND Kod='{0}' ORDER BY DocDta DESC", CTools.GetProperString(kod)));
					if (CBase.rdr.Read())
					{
						cenaZakupu = (decimal)CBase.rdr[flgBrutto ? 1 : 0];
						CalculateMarza(cenaZakupu);
					}
					CBase.rdr.Close();
				}
			}
		}

		/// <summary>
		/// The margin is a percentage of the selling price shown in txtRabat: a price of 85 and a
		/// purchase of 60 give (85 - 60) / 85 * 100 ≈ 29.41. A purchase of 0 or a price of 0 leaves
		/// the margin at 0. The purchase price is shown formatted, and later value changes read it
		/// back from there.
		/// </summary>
		private void CalculateMarza(decimal zakup)
		{
			if (flgMarza)
			{
				txtCenaZak.Text = "0";
				nudMarza.Value = 0;
				Decimal cena = 0;
				Decimal marza = 0;
				try
				{
					if (txtRabat.Text.Length > 0)
					{
						cena = CTools.GetDecimal(txtRabat.Text);
					}
				}
				catch
				{
				}
				if (zakup > 0 && cena != 0)
				{
					marza = ((cena - zakup) / cena) * 100;
				}
				txtCenaZak.Text = CTools.GetDecimalFormatted(zakup.ToString());
				nudMarza.Value = marza;
			}
		}

		/// <summary>
		/// Cancelling the close and hiding keeps one form instance for reuse. The next LoadDoc
		/// prepares it again.
		/// </summary>
		private void FArt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		private void mnuInStr_Click(object sender, System.EventArgs e)
		{
			// Only flips the check mark. PopulateList reads it at the next search to put % before
			// the text.
			mnuInStr.Checked = mnuInStr.Checked ? false : true;
		}

		private void txtBrutto_LostFocus(object sender, EventArgs e)
		{
			// Turns the typed gross back into net: 123 at 23% gives 123 / 1.23 = 100. Setting
			// nudNetto fires its handler, which recomputes the discounted price and margin.
			netto = CTools.GetDecimal(txtBrutto.Text) / ((cVat + 100) / 100);
			nudNetto.Value = netto;
		}

		/// <summary>
		/// The margin is computed only when the panel is shown and a row is selected.
		/// </summary>
		private void ShowMarza(bool show)
		{
			panelMarza.Visible = show;
			if (show)
			{
				string Kod = CTools.GetKod(advMain);
				if (Kod.Length > 0)
				{
					CalculateMarza(Kod);
				}
			}
		}

		private void nudBrutto_MyValueChanged()
		{
			CalculateRabat(null, null);
			CalculateMarza(CTools.GetDecimal(txtCenaZak.Text));
		}

		private void nudRabat_ValueChanged(object sender, EventArgs e)
		{
			// The margin reuses the purchase price already in txtCenaZak, so no query runs on each
			// change.
			CalculateRabat(null, null);
			CalculateMarza(CTools.GetDecimal(txtCenaZak.Text));
		}

		private void nudNetto_ValueChanged(object sender, EventArgs e)
		{
			CalculateRabat(null, null);
			CalculateMarza(CTools.GetDecimal(txtCenaZak.Text));
			ZmiaWczytNetto = true;
		}

		private void TriggerScaner()
		{
			// A soft trigger needs the handle that Inserted stores. Without scanner support the
			// user gets an error message.
			if (COptions.BarCodeScanner == 1)
			{
				CScaner.ScanTrigger(hScaner);
			}
			else
			{
				CMessages.MessageError("Brak włączonej obsługi skanera!");
			}
		}

		/// <summary>
		/// Stores the device handle, opens the device and asks for data events to be sent to
		/// MsgWin's window.
		/// </summary>
		public void Inserted(UInt32 hScaner)
		{
			this.hScaner = hScaner;
			CScaner.ScanOpenDevice(hScaner);
			CScaner.ScanRequestDataEvents(hScaner, MsgWin.Hwnd, 1027u);
		}

		public void Removed(UInt32 hScaner)
		{
			// Clearing the handle lets FArt_Activated initialise the scanner again.
			CScaner.ScanCloseDevice(hScaner);
			this.hScaner = 0;
		}

		public void ScanData(UInt32 hScaner, UInt32 dataSize)
		{
			//Buffer size is bytes, adjusting for unicode
			StringBuilder sb = new StringBuilder((int)dataSize / 2);
			CScaner.ScanGetData(hScaner, sb, ref dataSize);
			String sScanData = sb.ToString();
			//Only process if there is something...
			if (sScanData.Length > 0)
			{
				// A scan searches on the Ean field, the third combo item, and selects the first
				// match.
				cmbMain.SelectedIndex = 2;
				txtSelect.Text = sScanData;
				btnOK_Click(null, null);
				if (advMain.DataRows.Count > 0)
				{
					// wyzeruj ilość
					if (COptions.BarCodeAdd == 1)
					{
						// With BarCodeAdd on, the quantity is set to 0 and then raised to 1, and
						// the article is added straight away. With it off, the quantity is left as
						// it was.
						nudIlosc.Value = 0;
					}
					advMain.SelectedRow = advMain.DataRows[0];
					if (COptions.BarCodeAdd == 1)
					{
						nudIlosc.Value++;
						btnAdd_Click(null, null);
					}
				}
				Cursor.Current = Cursors.Default;
			}
		}

		private void FArt_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview sends keys here first. Only Enter acts, as a scanner trigger, and Enter
			// in the search box still runs its own search too.
			switch (e.KeyCode)
			{
				case Keys.Tab:
					break;
				case Keys.CapsLock:
					break;
				case Keys.ShiftKey:
					break;
				case Keys.ControlKey:
					break;
				case Keys.Alt:
					break;
				case Keys.RWin:
					break;
				case Keys.LWin:
					break;
				case Keys.Up:
					break;
				case Keys.Left:
					break;
				case Keys.Right:
					break;
				case Keys.Down:
					break;
				case Keys.Enter:
                    if (COptions.BarCodeScanner == 1)
                    {
						TriggerScaner();
					}
					break;
				case Keys.Escape:
					break;
			}
		}

		private void FArt_Activated(object sender, EventArgs e)
		{
			// The scanner is initialised only while this form is active and no device is open.
			if (COptions.BarCodeScanner == 1 && hScaner == 0)
			{
				CScaner.ScanInit(MsgWin.Hwnd, 1025u, 1026u);
			}
		}

		private void FArt_Deactivate(object sender, EventArgs e)
		{
			// Shutting the scanner down on deactivation limits scanning to this form while it is
			// in front.
			if (COptions.BarCodeScanner == 1)
			{
				CScaner.ScanDeinit();
				hScaner = 0;
			}
		}
	}
}
