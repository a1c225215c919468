/*
 * Shows the stored documents in a date window, lets the user print, mail, save, edit, delete or
 * create them, and toggles a document's send status. The constructor wires menus and icons, then
 * calls LoadDoc, which runs PopulateList. PopulateList queries the Doc table for the range set by
 * the date picker and the days-back field, reloads the list and refreshes the footer total. Each
 * action reads the list's selected row and opens XDoc, XKpw or XZbr, or changes the database
 * through CBase. Any action that changes data calls PopulateList again. Closing the form only
 * hides it, so the same instance is reused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlServerCe;
using Microsoft.WindowsCE.Forms;
using Resco.Controls.AdvancedList;
using Resco.IO;
using Resco.IO.Zip;

namespace Pocket_Seller
{
	/// <summary>
	/// Zawiera listę wszystkich dokumentów
	/// </summary>
	
	public class FLst : System.Windows.Forms.Form
	{
		#region "Składowe WizD"

		private System.Windows.Forms.ToolBarButton tbrAdd;
		private System.Windows.Forms.ToolBarButton tbrEdt;
		private System.Windows.Forms.ToolBarButton tbrDel;
		private System.Windows.Forms.ToolBarButton tbrSep1;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.ContextMenu cmnuMain;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.MenuItem cmnuEdt;
		private System.Windows.Forms.MenuItem cmnuDel;
		private AdvancedList advMain;
		private Label lbl1;
		private ToolBarButton tbrSep2;
		private ToolBarButton tbrFlg;
		private ContextMenu cmnuNew;
		private MenuItem cmnuFV;
		private MenuItem cmnuWZ;
		private MenuItem cmnuZK;
		private ToolBarButton tbrPrt;
		private ToolBarButton tbrSep3;
		private ToolBarButton tbrMail;
		private MenuItem cmnuSP;
		private MenuItem cmnuKP;
		private MenuItem cmnuKW;
		private MenuItem cmnuSep1;
		private MenuItem cmnuSep2;
		private MenuItem cmnuSep3;
		private MenuItem cmnuSep4;
		private MenuItem cmnuFZ;
		private MenuItem cmnuPW;
		private MenuItem cmnuFF;
		private DateTimePicker dateTimeMain;
		private Label label1;
		private NumericUpDown numericDay;
		private ToolBarButton tbrSave;
		private SaveFileDialog saveFileDialog;
		/// <summary>
		/// Compact one-line row: status image, number, customer code and date.
		/// </summary>
		private RowTemplate rowTemplate1;
		private ImageCell imageCell1;
		private TextCell textCell1;
		private TextCell textCell2;
		private TextCell textCell3;
		/// <summary>
		/// Three-line row with customer name and remarks, 48 pixels high; the list's
		/// SelectedTemplateIndex of 1 applies it to the selected row.
		/// </summary>
		private RowTemplate rowTemplate2;
		private ImageCell imageCell2;
		private TextCell textCell4;
		private TextCell textCell5;
		private TextCell textCell6;
		private TextCell textCell7;
		private TextCell textCell8;
		private Panel panel1;
		private RowTemplate rowTemplate3;
		/// <summary>
		/// Only cell of the footer template; PopulateSum fills the footer through FooterRow.SetData
		/// with a one-element array.
		/// </summary>
		private TextCell sum_Netto;
		private MenuItem cmnuWW;
		
		#endregion
		
		#region "Metody WizD"

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
			this.imageCell1 = new Resco.Controls.AdvancedList.ImageCell();
			this.imgMain = new System.Windows.Forms.ImageList();
			this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
			this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
			this.imageCell2 = new Resco.Controls.AdvancedList.ImageCell();
			this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell6 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell7 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell8 = new Resco.Controls.AdvancedList.TextCell();
			this.cmnuMain = new System.Windows.Forms.ContextMenu();
			this.cmnuEdt = new System.Windows.Forms.MenuItem();
			this.cmnuDel = new System.Windows.Forms.MenuItem();
			this.tbrMain = new System.Windows.Forms.ToolBar();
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
			this.tbrFlg = new System.Windows.Forms.ToolBarButton();
			this.cmnuNew = new System.Windows.Forms.ContextMenu();
			this.cmnuFV = new System.Windows.Forms.MenuItem();
			this.cmnuWZ = new System.Windows.Forms.MenuItem();
			this.cmnuZK = new System.Windows.Forms.MenuItem();
			this.cmnuSP = new System.Windows.Forms.MenuItem();
			this.cmnuKP = new System.Windows.Forms.MenuItem();
			this.cmnuKW = new System.Windows.Forms.MenuItem();
			this.cmnuFZ = new System.Windows.Forms.MenuItem();
			this.cmnuPW = new System.Windows.Forms.MenuItem();
			this.cmnuWW = new System.Windows.Forms.MenuItem();
			this.cmnuFF = new System.Windows.Forms.MenuItem();
			this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
			this.rowTemplate3 = new Resco.Controls.AdvancedList.RowTemplate();
			this.sum_Netto = new Resco.Controls.AdvancedList.TextCell();
			this.lbl1 = new System.Windows.Forms.Label();
			this.cmnuSep1 = new System.Windows.Forms.MenuItem();
			this.cmnuSep2 = new System.Windows.Forms.MenuItem();
			this.cmnuSep3 = new System.Windows.Forms.MenuItem();
			this.cmnuSep4 = new System.Windows.Forms.MenuItem();
			this.dateTimeMain = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.numericDay = new System.Windows.Forms.NumericUpDown();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rowTemplate1
			// 
			this.rowTemplate1.CellTemplates.Add(this.imageCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell2);
			this.rowTemplate1.CellTemplates.Add(this.textCell3);
			this.rowTemplate1.Name = "rowTemplate1";
			// 
			// imageCell1
			// 
			this.imageCell1.AutoTransparent = true;
			this.imageCell1.CellSource.ColumnName = "Status";
			this.imageCell1.DesignName = "imageCell1";
			this.imageCell1.ImageList = this.imgMain;
			this.imageCell1.Location = new System.Drawing.Point(0, 0);
			this.imageCell1.Size = new System.Drawing.Size(16, 16);
			// 
			// imgMain
			// 
			this.imgMain.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// textCell1
			// 
			this.textCell1.CellSource.ColumnName = "DocNr";
			this.textCell1.DesignName = "textCell1";
			this.textCell1.Location = new System.Drawing.Point(16, 0);
			this.textCell1.Size = new System.Drawing.Size(96, 16);
			// 
			// textCell2
			// 
			this.textCell2.CellSource.ColumnName = "Cst";
			this.textCell2.DesignName = "textCell2";
			this.textCell2.Location = new System.Drawing.Point(112, 0);
			this.textCell2.Size = new System.Drawing.Size(53, 16);
			// 
			// textCell3
			// 
			this.textCell3.CellSource.ColumnName = "DocDta";
			this.textCell3.DesignName = "textCell3";
			this.textCell3.FormatString = "{0:dd-MM-yyyy}";
			this.textCell3.Location = new System.Drawing.Point(165, 0);
			this.textCell3.Size = new System.Drawing.Size(-1, 16);
			// 
			// rowTemplate2
			// 
			this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.rowTemplate2.CellTemplates.Add(this.imageCell2);
			this.rowTemplate2.CellTemplates.Add(this.textCell4);
			this.rowTemplate2.CellTemplates.Add(this.textCell5);
			this.rowTemplate2.CellTemplates.Add(this.textCell6);
			this.rowTemplate2.CellTemplates.Add(this.textCell7);
			this.rowTemplate2.CellTemplates.Add(this.textCell8);
			this.rowTemplate2.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate2.Height = 48;
			this.rowTemplate2.Name = "rowTemplate2";
			// 
			// imageCell2
			// 
			this.imageCell2.AutoTransparent = true;
			this.imageCell2.CellSource.ColumnName = "Status";
			this.imageCell2.DesignName = "imageCell2";
			this.imageCell2.ImageList = this.imgMain;
			this.imageCell2.Location = new System.Drawing.Point(0, 0);
			this.imageCell2.Size = new System.Drawing.Size(16, 16);
			// 
			// textCell4
			// 
			this.textCell4.CellSource.ColumnName = "DocNr";
			this.textCell4.DesignName = "textCell4";
			this.textCell4.Location = new System.Drawing.Point(16, 0);
			this.textCell4.Size = new System.Drawing.Size(96, 16);
			// 
			// textCell5
			// 
			this.textCell5.CellSource.ColumnName = "Cst";
			this.textCell5.DesignName = "textCell5";
			this.textCell5.Location = new System.Drawing.Point(112, 0);
			this.textCell5.Size = new System.Drawing.Size(53, 16);
			// 
			// textCell6
			// 
			this.textCell6.CellSource.ColumnName = "DocDta";
			this.textCell6.DesignName = "textCell6";
			this.textCell6.FormatString = "{0:dd-MM-yyyy}";
			this.textCell6.Location = new System.Drawing.Point(165, 0);
			this.textCell6.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell7
			// 
			this.textCell7.CellSource.ColumnName = "CstName";
			this.textCell7.DesignName = "textCell7";
			this.textCell7.FormatString = "Klient: {0}";
			this.textCell7.Location = new System.Drawing.Point(0, 16);
			this.textCell7.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell8
			// 
			this.textCell8.CellSource.ColumnName = "Uwagi";
			this.textCell8.DesignName = "textCell8";
			this.textCell8.FormatString = "Uwagi: {0}";
			this.textCell8.Location = new System.Drawing.Point(0, 32);
			this.textCell8.Size = new System.Drawing.Size(-1, 16);
			// 
			// cmnuMain
			// 
			this.cmnuMain.MenuItems.Add(this.cmnuEdt);
			this.cmnuMain.MenuItems.Add(this.cmnuDel);
			// 
			// cmnuEdt
			// 
			this.cmnuEdt.Text = "Edytuj...";
			this.cmnuEdt.Click += new System.EventHandler(this.cmnuItmEdt_Click);
			// 
			// cmnuDel
			// 
			this.cmnuDel.Text = "Usuń";
			this.cmnuDel.Click += new System.EventHandler(this.cmnuItmDel_Click);
			// 
			// tbrMain
			// 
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
			this.tbrMain.Buttons.Add(this.tbrFlg);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbarMain_ButtonClick);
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
			// cmnuFV
			// 
			this.cmnuFV.Text = "Faktura VAT";
			this.cmnuFV.Click += new System.EventHandler(this.cmnuFV_Click);
			// 
			// cmnuWZ
			// 
			this.cmnuWZ.Text = "Wydanie zewnętrzne";
			this.cmnuWZ.Click += new System.EventHandler(this.cmnuWZ_Click);
			// 
			// cmnuZK
			// 
			this.cmnuZK.Text = "Zamówienie klienta";
			this.cmnuZK.Click += new System.EventHandler(this.cmnuZK_Click);
			// 
			// cmnuSP
			// 
			this.cmnuSP.Text = "Sprzedaż paragonowa";
			this.cmnuSP.Click += new System.EventHandler(this.cmnuSP_Click);
			// 
			// cmnuKP
			// 
			this.cmnuKP.Text = "Kasa przyjęła";
			this.cmnuKP.Click += new System.EventHandler(this.cmnuKP_Click);
			// 
			// cmnuKW
			// 
			this.cmnuKW.Text = "Kasa wydała";
			this.cmnuKW.Click += new System.EventHandler(this.cmnuKW_Click);
			// 
			// cmnuFZ
			// 
			this.cmnuFZ.Text = "Faktura zakupu";
			this.cmnuFZ.Click += new System.EventHandler(this.cmnuFZ_Click);
			// 
			// cmnuPW
			// 
			this.cmnuPW.Text = "Przyjęcie wewnętrzne";
			this.cmnuPW.Click += new System.EventHandler(this.cmnuPW_Click);
			// 
			// cmnuWW
			// 
			this.cmnuWW.Text = "Wydanie wewnętrzne";
			this.cmnuWW.Click += new System.EventHandler(this.cmnuWW_Click);
			// 
			// cmnuFF
			// 
			this.cmnuFF.Text = "Faktura zbiorcza";
			this.cmnuFF.Click += new System.EventHandler(this.cmnuFF_Click);
			// 
			// advMain
			// 
			this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.advMain.DataRows.Clear();
			this.advMain.DelayLoad = true;
			this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advMain.FooterRow = new Resco.Controls.AdvancedList.HeaderRow(2, new string[0]);
			this.advMain.Location = new System.Drawing.Point(0, 29);
			this.advMain.Name = "advMain";
			this.advMain.SelectedTemplateIndex = 1;
			this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.FullRow;
			this.advMain.ShowFooter = true;
			this.advMain.Size = new System.Drawing.Size(242, 266);
			this.advMain.TabIndex = 3;
			this.advMain.Templates.Add(this.rowTemplate1);
			this.advMain.Templates.Add(this.rowTemplate2);
			this.advMain.Templates.Add(this.rowTemplate3);
			// 
			// rowTemplate3
			// 
			this.rowTemplate3.CellTemplates.Add(this.sum_Netto);
			this.rowTemplate3.Name = "rowTemplate3";
			// 
			// sum_Netto
			// 
			this.sum_Netto.DesignName = "sum_Netto";
			this.sum_Netto.Location = new System.Drawing.Point(0, 0);
			this.sum_Netto.Size = new System.Drawing.Size(-1, 16);
			// 
			// lbl1
			// 
			this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl1.Location = new System.Drawing.Point(-1, 7);
			this.lbl1.Name = "lbl1";
			this.lbl1.Size = new System.Drawing.Size(30, 16);
			this.lbl1.Text = "Data:";
			// 
			// cmnuSep1
			// 
			this.cmnuSep1.Text = "-";
			// 
			// cmnuSep2
			// 
			this.cmnuSep2.Text = "-";
			// 
			// cmnuSep3
			// 
			this.cmnuSep3.Text = "-";
			// 
			// cmnuSep4
			// 
			this.cmnuSep4.Text = "-";
			// 
			// dateTimeMain
			// 
			this.dateTimeMain.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dateTimeMain.CustomFormat = "dd-MM-yyyy";
			this.dateTimeMain.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dateTimeMain.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimeMain.Location = new System.Drawing.Point(32, 4);
			this.dateTimeMain.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.dateTimeMain.Name = "dateTimeMain";
			this.dateTimeMain.Size = new System.Drawing.Size(76, 20);
			this.dateTimeMain.TabIndex = 22;
			this.dateTimeMain.Value = new System.DateTime(2007, 12, 11, 0, 0, 0, 0);
			this.dateTimeMain.ValueChanged += new System.EventHandler(this.dateTimeMain_ValueChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(114, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.Text = "Dni wstecz:       ";
			// 
			// numericDay
			// 
			this.numericDay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.numericDay.ForeColor = System.Drawing.SystemColors.ControlText;
			this.numericDay.Location = new System.Drawing.Point(180, 4);
			this.numericDay.Name = "numericDay";
			this.numericDay.Size = new System.Drawing.Size(56, 20);
			this.numericDay.TabIndex = 28;
			this.numericDay.ValueChanged += new System.EventHandler(this.numericDay_ValueChanged);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "Pliki RTF|*.rtf|Wszystkie pliki|*.*";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.numericDay);
			this.panel1.Controls.Add(this.lbl1);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.dateTimeMain);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(242, 29);
			// 
			// FLst
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(242, 295);
			this.ControlBox = false;
			this.Controls.Add(this.advMain);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbrMain);
			this.Name = "FLst";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FLst_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region "Metody Public"
		
		public FLst()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// A client width of exactly 240 gives scale 1, and any other width gives 2.
			// COptions.AppScale shares the value with other code, such as the toolbar handler that
			// places the new-document menu.
			scale = this.ClientSize.Width == 240 ? 1 : 2;
			COptions.AppScale = scale;
			
			dateTimeMain.Value = System.DateTime.Today;
			
			// WERSJE MENU
			// dodawanie menu nowy przy wersji VAT
			cmnuNew.MenuItems.Add(cmnuFV);
			// Menu order sets the visible groups: sales documents, purchase invoice, cash in and
			// out, internal movements, then the collective invoice, split by the four separator
			// items.
			cmnuNew.MenuItems.Add(cmnuWZ);
			cmnuNew.MenuItems.Add(cmnuZK);
			cmnuNew.MenuItems.Add(cmnuSP);
			
			cmnuNew.MenuItems.Add(cmnuSep1);
			
			cmnuNew.MenuItems.Add(cmnuFZ);
			
			cmnuNew.MenuItems.Add(cmnuSep2);
			
			cmnuNew.MenuItems.Add(cmnuKP);
			cmnuNew.MenuItems.Add(cmnuKW);
			
			cmnuNew.MenuItems.Add(cmnuSep3);
			
			cmnuNew.MenuItems.Add(cmnuPW);
			cmnuNew.MenuItems.Add(cmnuWW);
			
			cmnuNew.MenuItems.Add(cmnuSep4);
			
			cmnuNew.MenuItems.Add(cmnuFF);
			
			//przyporządkowanie context menu do listy
			advMain.ContextMenu = cmnuMain;
			advMain.Font = COptions.DefaultFont;
			
			Icon iconF;
			
			// At scale 2 the list icons are doubled to 32 pixels to match the larger screen.
			if(scale == 2)
			{
				imgMain.ImageSize = new Size(32, 32);
			}

			// These two icons sit at indexes 0 and 1 of imgMain, which is the image list of the
			// image cells bound to the Status column.
			iconF = CTools.GetIcon("BListA0");
			imgMain.Images.Add(iconF);
			iconF = CTools.GetIcon("BListA1");
			imgMain.Images.Add(iconF);
			
			ImageList imgTBar = new ImageList();
			
			if(scale == 2)
			{
				imgTBar.ImageSize = new Size(32, 32);
			}

			// Images are added in the same order as the ImageIndex values set below. Separators
			// get no image.
			iconF = CTools.GetIcon("BCancel");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BSave");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BPrint");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BMail");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BAdd");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BEdit");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BDelete");
			imgTBar.Images.Add(iconF);
			iconF = CTools.GetIcon("BFlg");
			imgTBar.Images.Add(iconF);
			
			tbrMain.ImageList = imgTBar;
			tbrClose.ImageIndex = 0;
			tbrSave.ImageIndex = 1;
			tbrPrt.ImageIndex = 2;
			tbrMail.ImageIndex = 3;
			tbrAdd.ImageIndex = 4;
			tbrEdt.ImageIndex = 5;
			tbrDel.ImageIndex = 6;
			tbrFlg.ImageIndex = 7;
			
			// The title is changed only after the first load, so the designer text "Ładowanie..."
			// stays visible while the list is filled.
			LoadDoc();
		}

		public void LoadDoc()
		{
			PopulateList(); 
			this.Text = "Dokumenty";
		}
		#endregion
		
		#region "Metody Private"
		
		/// <summary>
		/// Metoda opróżnia i wypełnia listę dokumentów
		/// </summary>
		public void PopulateList()
		{
			Cursor.Current = Cursors.WaitCursor; 
			// The window runs from the picker date minus numericDay days up to the picker date.
			// For example, 11-12-2007 with 3 days gives 08-12-2007 to 11-12-2007. The WHERE clause
			// comes from CTools.GetBetweenDate.
			advMain.DbConnector.Command = CBase.GetSqlCmd(
				"SELECT * FROM Doc WHERE DocDta " + CTools.GetBetweenDate(
			    dateTimeMain.Value.AddDays(-(double)numericDay.Value), 
			    dateTimeMain.Value) + 
				" ORDER BY DocDta ASC");
			try
			{
				// Reload errors are swallowed, so a failed query leaves the list as the control
				// has it, and the footer sum is still refreshed.
				advMain.Reload();
			}
			catch
			{}
			
			PopulateSum();
			
			Cursor.Current = Cursors.Default;
		}
		
		private void PopulateSum()
		{
			// The footer is preset to an empty string, so a failed sum query shows a blank footer
			// instead of an error.
			string[] sData = new string[1];
            sData[0] = "";
			try
			{
				sData[0] = CBase.RecordSumLst(dateTimeMain.Value.AddDays(-(double)numericDay.Value), dateTimeMain.Value);
			}
			catch
			{}
            
            this.advMain.FooterRow.SetData(sData);
		}
		
		/// <summary>
		/// Metoda różnymi drogami drukuje dokumenty
		/// </summary>
		private void PrintItem()
		{
			Row rowClicked = advMain.SelectedRow;
			
			if(rowClicked != null)
			{
				if(DialogResult.Yes != CMessages.MessageYesNo("Drukować?"))
				{
					return;
				}
				
				try
				{
					CPrt prtMiniPrt = new CPrt(true, COptions.PrintType);
					
					// Types 5 and 6 (KP and KW) use the cash-document printout. Every other type
					// prints as a regular document with the configured print type.
					switch(int.Parse(rowClicked["DocTyp"].ToString()))
					{
						case 5: //KP
							prtMiniPrt.PrintBaseKpw(rowClicked["DocNr"].ToString());
							break;
						case 6: //KW
							prtMiniPrt.PrintBaseKpw(rowClicked["DocNr"].ToString());
							break;
						default: //Doc
							prtMiniPrt.PrintDoc(rowClicked["DocNr"].ToString(), COptions.PrintType);
							break;
					}
	
					// With print port 9 the output goes to \output.prn and is then moved into the
					// export folder. Slashes in the document number become underscores because '/'
					// cannot appear in a file name, so "FV/12" becomes "FV_12.txt". An existing
					// file is deleted first because File.Move throws when the target exists.
					if(COptions.PrintPort == 9)
					{
						string sNazwaPliku = 
							COptions.PathExport + "\\" + rowClicked["DocNr"].ToString().Replace('/','_') + ".txt";
						
						if(File.Exists(sNazwaPliku))
						{
							File.Delete(sNazwaPliku);
						}
						
						File.Move("\\output.prn", sNazwaPliku);
					}
			
					prtMiniPrt.ShutDown();
				}
				catch
				{
					CMessages.MessageError("Błąd podczas drukowania!");
				}
			}
			else
			{
				CMessages.MessageSelect();
			}
		}
		
		/// <summary>
		/// Metoda wysyła zaznaczony dokument
		/// </summary>
		private void MailItem()
		{
			Row rowClicked = advMain.SelectedRow;
			
			if(rowClicked != null)
			{
				if(DialogResult.Yes != CMessages.MessageYesNo("Wysłać?"))
				{
					return;
				}
				
				try
				{
					// The document number, type and customer code from the selected row are passed
					// to CTools.MailFile. The progress callback lets the UI keep pumping messages
					// while the archive is built.
					CTools.MailFile(rowClicked["DocNr"].ToString(), int.Parse(rowClicked["DocTyp"].ToString()), rowClicked["Cst"].ToString(), 
					                new Resco.IO.Zip.ProgressDelegate(this.ZipProgressDelegate));
				}
				catch
				{
					CMessages.MessageError("Błąd podczas wysyłania!");
				}
			}
			else
			{
				CMessages.MessageSelect();
			}
		}
		
		private void ZipProgressDelegate(object sender, string name, int percent)
		{
			// Processing queued messages at each progress step keeps the form responsive during a
			// long zip operation.
			Application.DoEvents();
		}
		
		/// <summary>
		/// Metoda wywoluje odpowiedni formularz XDoc dla zaznaczonego elementu, w trybie EDYCJI elementu
		/// </summary>
		private void EditItem()
		{
			Row rowClicked = advMain.SelectedRow;
			
			if(rowClicked != null)
			{
				Cursor.Current = Cursors.WaitCursor;
				
				int iTyp;
				iTyp = int.Parse(rowClicked["DocTyp"].ToString());

				// Cash documents (5, 6) open in the XKpw form. All other types open in XDoc with
				// their type, both in edit mode.
				switch(iTyp)
				{
					case 5: //KP
						XKpw.frm.LoadDoc(0, rowClicked["DocNr"].ToString(), CEnums.EnumOpStatus.EDIT, false);
						XKpw.frm.Show();
						break;
					case 6: //KW
						XKpw.frm.LoadDoc(0, rowClicked["DocNr"].ToString(), CEnums.EnumOpStatus.EDIT, false);
						XKpw.frm.Show();
						break;
					default:
						XDoc.frm.LoadDoc(iTyp, rowClicked["DocNr"].ToString(), CEnums.EnumOpStatus.EDIT);
						XDoc.frm.Show();
						break;
				}
			}
			else
			{
				CMessages.MessageSelect();
			}
		}
		
		/// <summary>
		/// Metoda usuwa zaznaczony element
		/// </summary>
		private void DeleteItem()
		{
			Row rowClicked = advMain.SelectedRow;
			
			if(rowClicked != null)
			{
				string sNr;
				// Looks in Roz for a document whose NrOdw field holds this document's number. If
				// its number starts with KP or KW, the document has a linked cash document.
				sNr = CBase.GetRecordStr("SELECT DocNr FROM Roz WHERE NrOdw ='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
				
				//test roz
				if(sNr == "")
				{
					// An empty result becomes "Nie", so the two-character prefix check below has
					// two characters to compare and goes to the plain delete path.
					sNr = "Nie";
				}

				if(sNr.Substring(0, 2) == "KP" || sNr.Substring(0, 2) == "KW")
				{
					if(DialogResult.Yes != CMessages.MessageWrongDelDoc())
					{
						return;
					}
			
					// After the user confirms, every Roz document pointing at this one is deleted
					// first, and then the document itself is deleted below.
					SqlCeDataReader rdr1;
					rdr1 = CBase.ExecuteReader("SELECT DocNr FROM Roz WHERE NrOdw ='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
					while(rdr1.Read())
					{
						CBase.DelDoc(rdr1["DocNr"].ToString());
					}
					rdr1.Close();
				
					//- korekta stanu
					int DocTyp;
					DocTyp = CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
					// Cash documents (5 and 6) carry no stock lines, so stock is corrected only
					// for other types.
					if(DocTyp < 5 || DocTyp > 6)
					{
						string sControl = "";
						// Types 4 and 7 (purchase invoice, internal receipt) added goods, so their
						// removal takes them back out of stock; every other type's lines are added back.
						if(DocTyp == 4 || DocTyp == 7)
						{
							sControl = "-";
						}
						else
						{
							sControl = "+";
						}
			
						int LPos = 0;
						LPos = CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
						// The array is sized from a COUNT query and then filled from a second
						// query on the same table. Row 0 holds the quantity and row 1 holds the
						// article code.
						string[,] arrPodz = new string[2, LPos];
			
						int iR = 0;
						CBase.rdr = CBase.ExecuteReader("SELECT Ilosc,Kod FROM Pos WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
						while(CBase.rdr.Read())
						{
							arrPodz[0, iR] = CBase.rdr[0].ToString();
							arrPodz[1, iR] = CBase.rdr[1].ToString();
							iR++;
						}
						CBase.rdr.Close();
			
						// Type 2 (customer order) leaves stock untouched when COptions.MagZK is 1.
						// Otherwise each line's quantity is applied to Art.Stan. For example,
						// deleting a type-1 document with 3 units of an article runs Stan=Stan+3,
						// and a type-4 document runs Stan=Stan-3.
						if(DocTyp != 2 || COptions.MagZK != 1)
						{
							for(int i = 0; i < LPos; i++)
							{
								CBase.ExecuteSql("UPDATE Art SET Stan=Stan" + sControl + CTools.GetDecimalSql(arrPodz[0, i]) + 
							                 " WHERE Kod='" + CTools.GetProperString(arrPodz[1, i]) + "'");
							}
						}
					}
					
					CBase.DelDoc(rowClicked["DocNr"].ToString());
					
					PopulateList();
					
					return;
				}
				
				// This path runs when there is no linked KP/KW document: a plain delete
				// confirmation, then the same stock correction as above, without touching Roz.
				if(DialogResult.Yes != CMessages.MessageDel())
				{
					return;
				}
				
				//korekta stanu
				int DocTypElse;
				DocTypElse = CBase.GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
				if(DocTypElse < 5 || DocTypElse > 6)
				{
					string sControlElse = "";
					// Same sign rule as the linked path: types 4 and 7 subtract, other types add.
					if(DocTypElse == 4 || DocTypElse == 7)
					{
						sControlElse = "-";
					}
					else
					{
						sControlElse = "+";
					}
			
					int LPosElse = 0;
					LPosElse = CBase.GetRecordInt("SELECT COUNT(*) FROM Pos WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
					string[,] arrPodzElse = new string[2,LPosElse];
			
					int iRElse = 0;
					CBase.rdr = CBase.ExecuteReader("SELECT Ilosc,Kod FROM Pos WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
					while(CBase.rdr.Read())
					{
						arrPodzElse[0,iRElse] = CBase.rdr[0].ToString();
						arrPodzElse[1,iRElse] = CBase.rdr[1].ToString();
						iRElse++;
					}
					CBase.rdr.Close();
			
					if(DocTypElse != 2 || COptions.MagZK != 1)
					{
						for(int i = 0; i < LPosElse; i++)
						{
							CBase.ExecuteSql("UPDATE Art SET Stan=Stan" + sControlElse + CTools.GetDecimalSql(arrPodzElse[0,i]) + 
						                 " WHERE Kod='" + CTools.GetProperString(arrPodzElse[1,i]) + "'");
						}
					}
				}
				
				CBase.DelDoc(rowClicked["DocNr"].ToString());
					
				PopulateList();
			}
			else
			{
				CMessages.MessageSelect();
			}
		}
		
		/// <summary>
		/// metoda wywołuje odpowiedni formularz XDoc w trybie dodawania
		/// </summary>
		/// <param name="docType"> Typ dokumentu </param>
		/// <param name="kod"> Kod przekazywany do formularza </param>
		private void AddItem(int docType, string kod)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			XDoc.frm.LoadDoc(docType, kod, CEnums.EnumOpStatus.ADD);
			XDoc.frm.Show();
		}
		
		/// <summary>
		/// metoda wywołuje odpowiedni formularz XKpw w trybie dodawania
		/// </summary>
		/// <param name="docType"> Typ dokumentu </param>
		/// <param name="kod"> Kod przekazywany do formularza </param>
		private void AddKpw(int docType, string kod)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			XKpw.frm.LoadDoc(docType, kod, CEnums.EnumOpStatus.ADD, false);
			XKpw.frm.Show();
		}
		
		#endregion
		
		#region "Metody Event"
		
		private void tbarMain_ButtonClick(object sender, 
		                                  System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separators occupy indexes 1, 5 and 9 in the button collection, which is why the
			// cases skip them.
			switch (this.tbrMain.Buttons.IndexOf(e.Button)) 
			{
				case 0: //zamknij
					this.Hide();
					break;
				case 2: //zapisz
					Save();
					break;
				case 3: //druk
					PrintItem();
					break;
				case 4: //mail
					MailItem();
					break;
				case 6: //dodaj
					// Sets a flag on FDoc before the new-document menu opens. The menu position is
					// multiplied by AppScale, so scale 2 places it at (140, 242).
					FDoc.NewDokDodaj = true;
					cmnuNew.Show(this, new Point(70 * COptions.AppScale, 121 * COptions.AppScale));
					break;
				case 7: //edytuj
					EditItem();
					break;
				case 8: //usuń 
					DeleteItem();
					break;
				case 10: //zmień status
					ChangeStatus();
					break;
			}
		}
		
		private void Save()
		{
			
			try
			{
				// With no row selected, reading from the null row throws. The catch then shows the
				// save error instead of the select-a-row message that the other actions use.
				Row rowClicked = advMain.SelectedRow;

				string sNazwaPliku = CTools.SaveFile(rowClicked["DocNr"].ToString(), saveFileDialog);
				
				CMessages.MessageOk("Dokument zapisany do pliku: " + sNazwaPliku);
			}
			catch
			{
				CMessages.MessageError("Błąd zapisu!");
			}
		}
		
		private void cmnuItmEdt_Click(object sender, System.EventArgs e)
		{
			EditItem();
		}

		private void cmnuItmDel_Click(object sender, System.EventArgs e)
		{
			DeleteItem();
		}

		/// <summary>
		/// Przełącza status wysyłki dokumentu
		/// </summary>
		private void ChangeStatus()
		{
			Row rowClicked = advMain.SelectedRow;
			
			if(rowClicked != null)
			{
				if(DialogResult.Yes != CMessages.MessageYesNo("Zmienić status wysyłki dokumentu?"))
				{
					return;
				}
				
				string iStatus;
				// A status of "0" becomes "1" and any other value becomes "0". The list is then
				// reloaded, so the status icon shows the new state.
				iStatus = rowClicked["Status"].ToString() == "0" ? "1" : "0";
				
				CBase.ExecuteSql("UPDATE Doc SET Status=" + iStatus + " WHERE DocNr='" + CTools.GetProperString(rowClicked["DocNr"].ToString()) + "'");
				PopulateList();
			}
			else
			{
				CMessages.MessageSelect();
			}
		}
		
		private void OnCDTPickerValueChanged(object sender, System.EventArgs e)
		{
			PopulateList();
		}
		
		private void cmnuFV_Click(object sender, System.EventArgs e)
		{
			AddItem(0, "");
		}
		private void cmnuWZ_Click(object sender, System.EventArgs e)
		{
			AddItem(1, "");
		}
		private void cmnuZK_Click(object sender, System.EventArgs e)
		{
			AddItem(2, "");
		}
		private void cmnuSP_Click(object sender, System.EventArgs e)
		{
			AddItem(3, "");
		}
		private void cmnuFZ_Click(object sender, System.EventArgs e)
		{
			AddItem(4, "");
		}
		private void cmnuKP_Click(object sender, System.EventArgs e)
		{
			// KP and KW are created in the XKpw form, and the other types in XDoc through AddItem.
			AddKpw(5, "");
		}
		private void cmnuKW_Click(object sender, System.EventArgs e)
		{
			AddKpw(6, "");
		}
		private void cmnuPW_Click(object sender, System.EventArgs e)
		{
			AddItem(7, "");
		}
		private void cmnuWW_Click(object sender, System.EventArgs e)
		{
			AddItem(8, "");
		}
		
		/// <summary>
		/// metoda wywołuje odpowiedni formularz XZbr w trybie dodawania
		/// </summary>
		private void cmnuFF_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			// The collective invoice opens in its own form, XZbr, with no type or code passed in.
			XZbr.frm.LoadDoc();
			XZbr.frm.Show();
		}
		
		private void FLst_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close and hiding the form keeps the instance, its filter values and
			// its loaded list for the next time it is shown.
			e.Cancel = true;
			this.Hide();
		}
		
		private void numericDay_ValueChanged(object sender, System.EventArgs e)
		{
			PopulateList();
		}
		
		private void dateTimeMain_ValueChanged(object sender, System.EventArgs e)
		{
			PopulateList();
		}
		
		private void lblSum_ParentChanged(object sender, System.EventArgs e)
		{
			
		}
		#endregion 
		#endregion
		
		#region "Metody WybrD"
		/// <summary>
		/// Holds 1 or 2, set once in the constructor from the client width.
		/// </summary>
		private int scale = 1;
		#endregion
	}
}
