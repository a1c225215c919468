/*
 * Shows a report screen: toolbarTop picks sales, purchase or margin reports,
 * toolbarTop_ItemEntered fills cmbZst with that group's report names, and the Wykonaj button runs
 * btnOK_Click, which turns the tab index, combo index and date range into SQL. Table reports go to
 * smartMain through its DbConnector command and SmartLoad. Summary reports are read through the
 * shared CBase.rdr reader and written as text into lblMain, which covers the grid's place.
 * SetCstZst switches to a single-customer summary by hiding cmbZst, LoadDoc shows it again, and
 * btnOK_Click picks its mode from that visibility.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Resco.Controls.OutlookControls;
using Resco.Controls.SmartGrid;

namespace Pocket_Seller
{
	public class FZst : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.Label lbl1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbZst;
		private System.Windows.Forms.Label lblMain;
		private System.Windows.Forms.ToolBarButton tbrPrint;
		private Resco.Controls.SmartGrid.SmartGrid smartMain;
		private System.Windows.Forms.DateTimePicker dtpData1;
		private System.Windows.Forms.DateTimePicker dtpData2;
		private System.Windows.Forms.Panel panel1;
		private Resco.Controls.OutlookControls.ImageButton buttonOk;
		/// <summary>
		/// Styles are looked up by these Name strings in SmartLoad, so the names set in
		/// InitializeComponent must stay as they are; the Alt variants give the light blue
		/// alternating rows.
		/// </summary>
		private Resco.Controls.SmartGrid.Style styleNumeric;
		private Resco.Controls.SmartGrid.Style styleNumericAlt;
		private Resco.Controls.SmartGrid.Style styleText;
		private Resco.Controls.SmartGrid.Style styleTextAlt;
		private Resco.Controls.SmartGrid.Style styleDate;
		private Resco.Controls.SmartGrid.Style styleDateAlt;
		private Resco.Controls.CommonControls.ToolbarControl toolbarTop;
		private Resco.Controls.CommonControls.ToolbarItem toolbarItem2;
		private Resco.Controls.CommonControls.ToolbarItem toolbarItem4;
		private Resco.Controls.CommonControls.ToolbarItem toolbarItem5;
		private System.Windows.Forms.ImageList imgMain;
		/// <summary>
		/// Customer code from the last SetCstZst call; btnOK_Click reuses it while the form is in
		/// customer mode. Starts empty.
		/// </summary>
		private string cstKod = "";

		#region PPC generated code
		/// <summary>
		/// Builds and wires the controls; smartMain and lblMain both fill the space below panel1,
		/// and the date pickers get a fixed starting value that the constructor replaces.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FZst));
			this.styleNumeric = new Resco.Controls.SmartGrid.Style();
			this.styleNumericAlt = new Resco.Controls.SmartGrid.Style();
			this.styleText = new Resco.Controls.SmartGrid.Style();
			this.styleTextAlt = new Resco.Controls.SmartGrid.Style();
			this.imgMain = new System.Windows.Forms.ImageList();
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.tbrPrint = new System.Windows.Forms.ToolBarButton();
			this.lbl1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbZst = new System.Windows.Forms.ComboBox();
			this.lblMain = new System.Windows.Forms.Label();
			this.smartMain = new Resco.Controls.SmartGrid.SmartGrid();
			this.styleDate = new Resco.Controls.SmartGrid.Style();
			this.styleDateAlt = new Resco.Controls.SmartGrid.Style();
			this.dtpData1 = new System.Windows.Forms.DateTimePicker();
			this.dtpData2 = new System.Windows.Forms.DateTimePicker();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonOk = new Resco.Controls.OutlookControls.ImageButton();
			this.toolbarTop = new Resco.Controls.CommonControls.ToolbarControl();
			this.toolbarItem2 = new Resco.Controls.CommonControls.ToolbarItem();
			this.toolbarItem4 = new Resco.Controls.CommonControls.ToolbarItem();
			this.toolbarItem5 = new Resco.Controls.CommonControls.ToolbarItem();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonOk)).BeginInit();
			this.SuspendLayout();
			// 
			// styleNumeric
			// 
			this.styleNumeric.FormatString = "{0:### ##0.00}";
			this.styleNumeric.Name = "styleNumeric";
			this.styleNumeric.TextAlignment = Resco.Controls.SmartGrid.Alignment.Right;
			// 
			// styleNumericAlt
			// 
			this.styleNumericAlt.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.styleNumericAlt.FormatString = "{0:### ##0.00}";
			this.styleNumericAlt.Name = "styleNumericAlt";
			this.styleNumericAlt.TextAlignment = Resco.Controls.SmartGrid.Alignment.Right;
			// 
			// styleText
			// 
			this.styleText.Name = "styleText";
			// 
			// styleTextAlt
			// 
			this.styleTextAlt.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.styleTextAlt.Name = "styleTextAlt";
			// 
			// imgMain
			// 
			this.imgMain.ImageSize = new System.Drawing.Size(12, 12);
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Buttons.Add(this.tbrPrint);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			// 
			// lbl1
			// 
			this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl1.Location = new System.Drawing.Point(2, 30);
			this.lbl1.Name = "lbl1";
			this.lbl1.Size = new System.Drawing.Size(57, 16);
			this.lbl1.Text = "Okres od:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(138, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(17, 16);
			this.label2.Text = "do:";
			// 
			// cmbZst
			// 
			this.cmbZst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbZst.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbZst.Location = new System.Drawing.Point(3, 3);
			this.cmbZst.Name = "cmbZst";
			this.cmbZst.Size = new System.Drawing.Size(180, 20);
			this.cmbZst.TabIndex = 2;
			// 
			// lblMain
			// 
			this.lblMain.BackColor = System.Drawing.Color.White;
			this.lblMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMain.ForeColor = System.Drawing.Color.Black;
			this.lblMain.Location = new System.Drawing.Point(0, 85);
			this.lblMain.Name = "lblMain";
			this.lblMain.Size = new System.Drawing.Size(240, 183);
			// 
			// smartMain
			// 
			this.smartMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.smartMain.ForeColor = System.Drawing.Color.Black;
			this.smartMain.HeaderForeColor = System.Drawing.Color.Black;
			this.smartMain.Location = new System.Drawing.Point(0, 85);
			this.smartMain.Name = "smartMain";
			this.smartMain.Size = new System.Drawing.Size(240, 183);
			this.smartMain.Styles.Add(this.styleNumeric);
			this.smartMain.Styles.Add(this.styleNumericAlt);
			this.smartMain.Styles.Add(this.styleText);
			this.smartMain.Styles.Add(this.styleTextAlt);
			this.smartMain.Styles.Add(this.styleDate);
			this.smartMain.Styles.Add(this.styleDateAlt);
			this.smartMain.TabIndex = 0;
			// 
			// styleDate
			// 
			this.styleDate.FormatString = "{0:dd-MM-yyyy}";
			this.styleDate.Name = "styleDate";
			// 
			// styleDateAlt
			// 
			this.styleDateAlt.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.styleDateAlt.FormatString = "{0:dd-MM-yyyy}";
			this.styleDateAlt.Name = "styleDateAlt";
			// 
			// dtpData1
			// 
			this.dtpData1.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtpData1.CustomFormat = "dd-MM-yyyy";
			this.dtpData1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtpData1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpData1.Location = new System.Drawing.Point(57, 26);
			this.dtpData1.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.dtpData1.Name = "dtpData1";
			this.dtpData1.Size = new System.Drawing.Size(76, 20);
			this.dtpData1.TabIndex = 21;
			this.dtpData1.Value = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			// 
			// dtpData2
			// 
			this.dtpData2.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtpData2.CustomFormat = "dd-MM-yyyy";
			this.dtpData2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.dtpData2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpData2.Location = new System.Drawing.Point(162, 26);
			this.dtpData2.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.dtpData2.Name = "dtpData2";
			this.dtpData2.Size = new System.Drawing.Size(76, 20);
			this.dtpData2.TabIndex = 22;
			this.dtpData2.Value = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonOk);
			this.panel1.Controls.Add(this.cmbZst);
			this.panel1.Controls.Add(this.dtpData2);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.dtpData1);
			this.panel1.Controls.Add(this.lbl1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 34);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 51);
			// 
			// buttonOk
			// 
			this.buttonOk.BorderEnabled = true;
			this.buttonOk.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.VistaButton;
			this.buttonOk.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.buttonOk.Location = new System.Drawing.Point(188, 3);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(50, 20);
			this.buttonOk.TabIndex = 26;
			this.buttonOk.TextDefault = "Wykonaj";
			this.buttonOk.VistaButtonInflate = new System.Drawing.Size(-1, -1);
			this.buttonOk.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// toolbarTop
			// 
			this.toolbarTop.ArrowsTransparency = 140;
			this.toolbarTop.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("toolbarTop.BackgroundImage")));
			this.toolbarTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolbarTop.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolbarTop.Items.Add(this.toolbarItem2);
			this.toolbarTop.Items.Add(this.toolbarItem4);
			this.toolbarTop.Items.Add(this.toolbarItem5);
			this.toolbarTop.Location = new System.Drawing.Point(0, 0);
			this.toolbarTop.Name = "toolbarTop";
			this.toolbarTop.SelectedIndex = -1;
			this.toolbarTop.Size = new System.Drawing.Size(240, 34);
			this.toolbarTop.StretchBackgroundImage = true;
			this.toolbarTop.TabIndex = 1;
			this.toolbarTop.ItemEntered += new System.EventHandler(this.toolbarTop_ItemEntered);
			// 
			// toolbarItem2
			// 
			this.toolbarItem2.BackColor = System.Drawing.Color.Transparent;
			this.toolbarItem2.CustomSize = new System.Drawing.Size(80, 32);
			this.toolbarItem2.FocusedColor = System.Drawing.Color.Maroon;
			this.toolbarItem2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.toolbarItem2.ForeColor = System.Drawing.Color.White;
			this.toolbarItem2.ItemSizeType = Resco.Controls.CommonControls.ToolbarItemSizeType.Custom;
			this.toolbarItem2.Name = "toolbarItem2";
			this.toolbarItem2.Text = "Sprzedaż";
			// 
			// toolbarItem4
			// 
			this.toolbarItem4.BackColor = System.Drawing.Color.Transparent;
			this.toolbarItem4.CustomSize = new System.Drawing.Size(80, 32);
			this.toolbarItem4.FocusedColor = System.Drawing.Color.Maroon;
			this.toolbarItem4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.toolbarItem4.ForeColor = System.Drawing.Color.White;
			this.toolbarItem4.ItemSizeType = Resco.Controls.CommonControls.ToolbarItemSizeType.Custom;
			this.toolbarItem4.Name = "toolbarItem4";
			this.toolbarItem4.Text = "Zakup";
			// 
			// toolbarItem5
			// 
			this.toolbarItem5.BackColor = System.Drawing.Color.Transparent;
			this.toolbarItem5.CustomSize = new System.Drawing.Size(80, 32);
			this.toolbarItem5.FocusedColor = System.Drawing.Color.Maroon;
			this.toolbarItem5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.toolbarItem5.ForeColor = System.Drawing.Color.White;
			this.toolbarItem5.ItemSizeType = Resco.Controls.CommonControls.ToolbarItemSizeType.Custom;
			this.toolbarItem5.Name = "toolbarItem5";
			this.toolbarItem5.Text = "Marża";
			// 
			// FZst
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lblMain);
			this.Controls.Add(this.smartMain);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbrMain);
			this.Controls.Add(this.toolbarTop);
			this.Name = "FZst";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FZst_Closing);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonOk)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Only the base disposal runs; the form adds no cleanup of its own.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public FZst()
		{	
			InitializeComponent();

			// The layout is designed for a 240-pixel-wide client; any other width is taken as a
			// double-size screen, and the factor is stored globally in COptions.AppScale.
			int scale = (this.ClientSize.Width == 240) ? 1 : 2;
			COptions.AppScale = scale;
			
			// Both ends of the range start at today, replacing the designer values.
			dtpData1.Value = DateTime.Today;
			dtpData2.Value = DateTime.Today;			

			// The label takes the grid's exact bounds so that toggling the two Visible flags swaps
			// a text summary for a table in the same place.
			this.lblMain.Bounds = this.smartMain.Bounds;

			System.Windows.Forms.ImageList imgLst = new ImageList();

			if(scale == 2)
			{
				imgLst.ImageSize = new Size(32,32);	
			}

			// The image order matches the ImageIndex values below: 0 for close, 1 for print.
			imgLst.Images.Add(CTools.GetIcon("BCancel"));
			imgLst.Images.Add(CTools.GetIcon("BPrint"));
			this.tbrMain.ImageList = imgLst;

			this.tbrClose.ImageIndex = 0;
			this.tbrPrint.ImageIndex = 1;
			
			// ItemEnter(0) enters the first tab, whose report list toolbarTop_ItemEntered
			// supplies, so the form opens on the sales reports.
			this.toolbarTop.SelectedIndex = 0;
			this.toolbarTop.ItemEnter(0);
		}

		#endregion			

		/// <summary>
		/// Returns the form to report-list mode: making cmbZst visible is what makes btnOK_Click
		/// run the chosen report instead of the customer summary set up by SetCstZst. DoEvents lets
		/// the new title and combo box paint before the wait cursor is cleared.
		/// </summary>
		public void LoadDoc()
		{			
			Cursor.Current = Cursors.WaitCursor;			
			
			this.Text = "Zestawienia";			
			this.cmbZst.Visible = true;

			Application.DoEvents();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Buttons are told apart by their position in tbrMain.Buttons, in the order
		/// InitializeComponent adds them; Hide keeps the instance alive, as FZst_Closing does.
		/// </summary>
		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch(this.tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0: 
					this.Hide();
					break;
				case 1:
					Print();
					break;
			}
		}
		
		/// <summary>
		/// Rebuilds the grid from whatever command is set on smartMain.DbConnector, so a new
		/// command must be assigned before each call. Old columns are cleared, LoadData(true) loads
		/// the result, and styles are then set by name. The first column gets plain text styles
		/// whatever it holds; every other column gets the right-aligned ### ##0.00 format. All
		/// columns are set to 60 wide.
		/// </summary>
		private void SmartLoad()
		{							
			string strStStyle = "styleText";
			string strStSelStyle = "styleTextAlt";
			string strStStyle2 = "styleNumeric";
			string strStSelStyle2 = "styleNumericAlt";						

			smartMain.Columns.Clear();
			smartMain.LoadData(true);
			
			smartMain.Columns[0].Style = strStStyle;
			smartMain.Columns[0].AlternatingStyle = strStSelStyle;
			smartMain.Columns[0].SelectionStyle = strStStyle;
			smartMain.Columns[0].Width = 60;
			
			for(int i = 1; i < smartMain.Columns.Count; i++)
			{
				smartMain.Columns[i].Style = strStStyle2;
				smartMain.Columns[i].SelectionStyle = strStStyle2;
				smartMain.Columns[i].AlternatingStyle = strStSelStyle2;
				smartMain.Columns[i].Width = 60;
			}			
		}

		/// <summary>
		/// Runs the report chosen by toolbarTop and cmbZst. When cmbZst is hidden, the form is in
		/// customer mode and the summary for cstKod is rebuilt with the current dates instead.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{						
			Cursor.Current = Cursors.WaitCursor;			
			
			// The grid is shown by default; the text-summary cases below hide it again and show
			// lblMain.
			this.smartMain.Visible =  true;
			this.lblMain.Visible = false;			
			
			if (this.cmbZst.Visible)
			{
				string sSql;
				decimal dWNet;
				decimal dWBrt;
				decimal dVat;
				decimal dWZysk;
				decimal dWZyskBr;
				decimal dIlosc;
				decimal dWGot;
				decimal dWKarta;
				decimal dCalaWGot;
				string strWGot;
				string strWKarta;
				string strSql;
				int[] iIlosc;
				int iIloscLp;

				string[] strTmp = new string[5];
				strTmp[0] = "SELECT {0} AS Pozycja,";
				strTmp[1] = "SUM(ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc) AS S1,";
				strTmp[2] = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2) *(";
				strTmp[3] = CTools.GetVat() + "+100)/100) AS S2 , 5 AS Ilosc ";
				strTmp[4] = "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE DocDta " + CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value) + " AND DocTyp IN(0,1,3) GROUP BY {0}";
				sSql = String.Concat(strTmp);	

				// Tab 0 holds sales reports, tab 1 purchases and tab 2 margin, matching the
				// toolbar item texts.
				switch (this.toolbarTop.SelectedIndex) 
				{
					case 0: switch (this.cmbZst.SelectedIndex) 
						{
							// Daily, monthly and yearly reports differ only in the expression
							// given to CBase.ObliczaSpr. Style 120 turns DocDta into yyyy-mm-dd
							// hh:mi:ss text, and NVARCHAR(10), (7) or (4) keeps the day, month or
							// year part. ObliczaSpr runs before CBase.sqlZst is read into the grid
							// command.
							case 0: CBase.ObliczaSpr(this.dtpData1.Value, dtpData2.Value, "CONVERT(NVARCHAR(10), Doc.DocDta, 120)");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Sprzedaż dzienna
								break;
							case 1: CBase.ObliczaSpr(this.dtpData1.Value, dtpData2.Value, "CONVERT(NVARCHAR(7),Doc.DocDta,120)");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst);	this.SmartLoad(); //Sprzedaż miesięczna
								break;
							case 2: CBase.ObliczaSpr(this.dtpData1.Value, dtpData2.Value, "CONVERT(NVARCHAR(4),Doc.DocDta,120)");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst);	this.SmartLoad(); //Sprzedaż roczna
								break;
							case 3: //Sprzedaż w okresie
								this.smartMain.Visible = false;
								this.lblMain.Visible = true;
								this.lblMain.Text = "Sprzedaż w okresie \nod " + this.dtpData1.Value.ToString("dd-MM-yyyy") + " do " + this.dtpData2.Value.ToString("dd-MM-yyyy") + "\n";
								this.lblMain.Text += "-----------------------------------------------------\n";

								String[] SPRE = new String[9];
								// Net per line is the unit price less the discount, rounded to 2
								// places, then times quantity: 10.00 at Rabat 5 gives 9.50, and
								// times 3 gives 28.50. Gross multiplies the net by (rate+100)/100,
								// with the rate text coming from CTools.GetVat(); at 23 the 28.50
								// becomes 35.055. S4 and S5 subtract Zakup times quantity for net
								// and gross profit. Only document types 0, 1 and 3 count.
								SPRE[0] = "SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1,(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((";
								SPRE[1] = CTools.GetVat();
								SPRE[2] = "+100)/100)) AS S2," +
										  "SUM(Pos.Ilosc) AS S3," +
										  "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)-SUM(Zakup*Pos.Ilosc) AS S4," +
										  "(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((";

								SPRE[3] = CTools.GetVat();
								SPRE[4] = "+100)/100))-(SUM(ROUND((Zakup*Ilosc),2))*(("; 
								SPRE[5] = CTools.GetVat();
								SPRE[6] = "+100)/100)) AS S5 FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr INNER JOIN Art ON Art.Kod=Pos.Kod WHERE DocTyp IN(0,1,3) AND DocDta ";
								SPRE[7] = CTools.GetBetweenDate(this.dtpData1.Value,this.dtpData2.Value);
								SPRE[8] = " GROUP BY Pos.Vat";

								// The query returns one row per Pos.Vat, so the loop adds the rows
								// into single totals; the shared reader is closed before CBase.rdr
								// is reused.
								CBase.rdr = CBase.ExecuteReader(String.Concat(SPRE));
								dWNet = 0.00M;					
								dWBrt = 0.00M;
								dWZysk = 0.00M;
								dWZyskBr = 0.00M;
								dIlosc = 0.00M;
								while(CBase.rdr.Read()) 
								{
									dWNet += (decimal)CBase.rdr[0];  
									dWBrt += (decimal)CBase.rdr[1];
									dIlosc += (decimal)CBase.rdr[2];
									dWZysk += (decimal)CBase.rdr[3];
									dWZyskBr += (decimal)CBase.rdr[4];
								}
								CBase.rdr.Close();
								
								this.lblMain.Text += "Wartość netto: " + CTools.GetDecimalFormatted(dWNet.ToString()) + " zł\n";
								this.lblMain.Text += "Wartość brutto: " + CTools.GetDecimalFormatted(dWBrt.ToString()) + " zł\n";
								this.lblMain.Text += "Zysk netto: " + CTools.GetDecimalFormatted(dWZysk.ToString()) + " zł\n";
								this.lblMain.Text += "Zysk brutto: " + CTools.GetDecimalFormatted(dWZyskBr.ToString()) + " zł\n";
								this.lblMain.Text += "Sprzedana ilość: " + CTools.GetDecimalFormatted(dIlosc.ToString()) + "\n"; 
								this.lblMain.Text += "-----------------------------------------------------\n";
								break;  							
							// Customer, article and group reports take the same ObliczaSpr path,
							// with CstName, Pos.[Nazwa] or Art.[Grupa] as the expression passed
							// in.
							case 4: CBase.ObliczaSpr(this.dtpData1.Value, dtpData2.Value, "CstName");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Sprzedaż wg klientów
								break;
							case 5: CBase.ObliczaSpr(this.dtpData1.Value, dtpData2.Value, "Pos.[Nazwa]");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Sprzedaż wg artykułów
								break; 						
							case 6: CBase.ObliczaSpr(this.dtpData1.Value, dtpData2.Value, "Art.[Grupa]");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Sprzedaż wg grup
								break; 					
							case 7: // Raport kasowy w okresie
								this.smartMain.Visible = false;
								this.lblMain.Visible = true;
								this.lblMain.Text = "Raport kasowy w okresie \nod " + this.dtpData1.Value.ToString("dd-MM-yyyy") + " do " + this.dtpData2.Value.ToString("dd-MM-yyyy") + "\n";
								this.lblMain.Text += "-----------------------------------------------------\n";

								// Pobrano adds the Zaplata totals of type 5 documents and of type
								// 0 documents with PlTyp 0. Wydano is the Zaplata total of type 6.
								// SUM over no rows gives NULL, which reads as empty text, so such
								// a total stays 0.00.
								dWGot = 0.00M;
								dWKarta = 0.00M;
								dCalaWGot = 0.00M;

								CBase.rdr = CBase.ExecuteReader("SELECT SUM(Zaplata) AS S1 FROM Doc WHERE DocTyp=5 AND DocDta " + CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value));
								if(CBase.rdr.Read() && ((CBase.rdr[0].ToString().Length > 0)))
								{
									dWGot = CTools.GetDecimal(CBase.rdr[0].ToString());
								}
								CBase.rdr.Close();
								CBase.rdr = CBase.ExecuteReader("SELECT SUM(Zaplata) FROM Doc WHERE DocTyp = 0 AND PlTyp = 0 AND DocDta " + CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value));
								if(CBase.rdr.Read() && (CBase.rdr[0].ToString().Length > 0))
								{
									dWKarta = CTools.GetDecimal(CBase.rdr[0].ToString());
								}
								CBase.rdr.Close();
								dCalaWGot = dWGot + dWKarta;
								strWGot = "0.00";
                                strWGot = CTools.GetDecimalFormatted(dCalaWGot.ToString());
								this.lblMain.Text += "Pobrano: " + strWGot + " zł\n";
								CBase.rdr = CBase.ExecuteReader("SELECT SUM(Zaplata) AS S1 FROM Doc WHERE DocTyp=6 AND DocDta " + CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value));
								// The Wydano line is written only when the query returns a row,
								// and it shows 0.00 when the sum is empty.
								if(CBase.rdr.Read())
								{
									strWKarta = "0.00";
									if(CBase.rdr[0].ToString().Length > 0)
									{
										strWKarta = CTools.GetDecimalFormatted(CBase.rdr[0].ToString());
									}
									this.lblMain.Text += "Wydano: " + strWKarta + " zł\n";
								}
								CBase.rdr.Close();
								this.lblMain.Text += "-----------------------------------------------------\n";								
								break;
							case 8: //Stan magazynowy
								// The gross price is Cena raised by the article rate from
								// CTools.GetVatArt() and rounded to 2 places: 10.00 at 23 gives
								// 12.30.
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Kod,Nazwa,Stan,Cena AS [C.Netto],ROUND(Cena*(1+" + CTools.GetVatArt() + "/100),2) AS [C.Brutto] FROM Art ORDER BY Kod");
								this.SmartLoad();
								break; 
							case 9: //Sprzedaż wg stawek VAT								
								// String.Format puts the rate expression from CTools.GetVat() into
								// {0}, so rows are labelled and grouped by it. The Vat column is
								// the net unit price times rate/100, rounded per unit and then
								// multiplied by quantity: 9.50 at 23 gives 2.185, which rounds to
								// 2.19, and times 3 gives 6.57.
								strTmp = new string[7];
								strTmp[0] = "SELECT {0} AS Stawka,SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS [Netto],";
								strTmp[1] = "(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((" + CTools.GetVat();
								strTmp[2] = "+100)/100)) AS [Brutto],SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(" + CTools.GetVat();
								strTmp[3] = "/100),2)*Pos.Ilosc) AS Vat FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr ";
								strTmp[4] =	"WHERE DocTyp IN(0,1,3) AND DocDta ";
								strTmp[5] = CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value);
								strTmp[6] =	" GROUP BY {0}, Vat ORDER BY {0}";

								strSql = String.Concat(strTmp);
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(String.Format(strSql, CTools.GetVat()));
								this.SmartLoad();
								break;
							case 10: //Sprzedaż wg typów dokumentu
								// Counts for document types 0 to 3 are fetched with one query each
								// and later written into the grid SQL as literals. A type with an
								// empty count, or one that fails to convert, stays 0, the array's
								// default.
								iIlosc = new int[4];
								for (iIloscLp = 0; (iIloscLp < 4); iIloscLp += 1)
								{
									CBase.rdr = CBase.ExecuteReader(string.Concat(new object[] { "SELECT Count(DocTyp) From Doc Where DocTyp =", iIloscLp, "AND DocDta ", CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value) }));
									if (CBase.rdr.Read())
									{
										try
										{
											if (CBase.rdr[0].ToString().Length > 0)
											{
												iIlosc[iIloscLp] = Convert.ToInt32(CBase.rdr[0].ToString());
											}
										}
										catch
										{
											iIlosc[iIloscLp] = 0;
										}
									}
									CBase.rdr.Close();
								}
								// The CASE expressions turn each DocTyp into a label and its count
								// from iIlosc. The LEFT JOIN keeps documents with no lines, whose
								// sums come out NULL. Grouping by DocTyp and Vat can give one row
								// per type and rate.
								object[] objSql = new object[13]{ "SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS Netto, (SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((", CTools.GetVat(), "+100)/100)) AS Brutto, (CASE DocTyp WHEN 0 Then 'Faktura Vat' WHEN 1 Then 'Wyd Zewnętrzne' WHEN 2 Then 'Zam klienta' WHEN 3 Then 'Sp paragonowa' END) AS Pozycja, (CASE DocTyp WHEN 0 Then ", iIlosc[0], " WHEN 1 Then ", iIlosc[1], " WHEN 2 Then ", iIlosc[2], " WHEN 3 Then ", iIlosc[3], " END) AS Ilość FROM Doc Left JOIN Pos ON Doc.DocNr=Pos.DocNr Where DocTyp<4 AND DocDta ", CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value), " GROUP BY DocTyp, Vat ORDER BY DocTyp" };
								strSql = string.Concat(objSql);
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(strSql); this.SmartLoad();
								break;
							case 11: //Sprzedaż wg wystawionych dokumentów
								strTmp = new string[5];
								// Lists each sales document by date, number and customer, with one
								// row per VAT rate on it. A Pos.Vat of -1 is shown and applied as
								// rate 0 in the Stawka and Vat columns, while Brutto uses the
								// CTools.GetVat() text.
								strTmp[0] = "SELECT DocDta AS [Data],Doc.DocNr AS [Numer],CstName AS [Klient],CASE Pos.Vat WHEN -1 THEN 0 ELSE Pos.Vat END AS Stawka,";
								strTmp[1] = "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS Netto,(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(((CASE Pos.Vat WHEN -1 THEN 0 ELSE Pos.Vat END))/100))) AS Vat,";
								strTmp[2] = "(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*((" + CTools.GetVat();
								strTmp[3] = "+100)/100))) AS Brutto FROM Doc Left JOIN Pos ON Doc.DocNr=Pos.DocNr ";
								strTmp[4] ="Where DocTyp IN (0,1,3) AND DocDta " + CTools.GetBetweenDate(this.dtpData1.Value, this.dtpData2.Value) + " GROUP BY Pos.Vat,Doc.DocDta,Doc.DocNr,CstName ORDER BY Doc.DocDta";

								strSql = String.Concat(strTmp);
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(strSql); this.SmartLoad();
								break;
							case 12: //Cennik
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Kod,Nazwa,Cena FROM Art ORDER BY Kod");
								this.SmartLoad();
								break; 
							case 13: //Należności klientów
								// Lists only open entries, where Saldo differs from Rozl and NrOdw
								// is empty. W/M reads Wn when Saldo is above Rozl and Ma
								// otherwise. Dates are cut to their yyyy-mm-dd part.
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Cst.Nazwa AS [Klient],CASE WHEN (Roz.Saldo > Roz.Rozl) THEN 'Wn' ELSE 'Ma' END AS [W/M],DocNr AS [Nr dokumentu],CONVERT(NVARCHAR(10),DtaWyst,120) AS [Data wyst.],CONVERT(NVARCHAR(10),DtaTerm,120) AS [Termin],Roz.Saldo AS [Kwota],Roz.Rozl AS [Rozlicz.] FROM Roz INNER JOIN Cst ON Roz.Kod=Cst.Kod WHERE (Roz.Saldo-Roz.Rozl)<> 0 AND NrOdw ='' ORDER BY Cst.Nazwa,DtaTerm");
								this.SmartLoad();
								break; 
							case 14: // Remanent
								// Stock value per article is Cena times Stan, rounded to 2 places:
								// 12.50 times 4 gives 50.00.
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Nazwa,Jm AS [J.m.],Stan,Cena AS [C.Netto],ROUND(Cena*Stan,2) AS [W.Netto] FROM Art ORDER BY Nazwa");
								this.SmartLoad();
								break; 					
						}										
						break;
					case 1: switch (cmbZst.SelectedIndex) 
						{
							// Purchase reports mirror the sales ones through CBase.ObliczaZak,
							// using the same expressions; this list only has entries 0 to 6.
							case 0: CBase.ObliczaZak(this.dtpData1.Value, dtpData2.Value, "CONVERT(NVARCHAR(10), Doc.DocDta, 120)");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Zakup dzienny
								break;
							case 1: CBase.ObliczaZak(this.dtpData1.Value, dtpData2.Value, "CONVERT(NVARCHAR(7),Doc.DocDta,120)");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst);	this.SmartLoad(); //Zakup miesięczny
								break;
							case 2: CBase.ObliczaZak(this.dtpData1.Value, dtpData2.Value, "CONVERT(NVARCHAR(4),Doc.DocDta,120)");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst);	this.SmartLoad(); //Zakup roczny
								break;
							case 3: //Zakup w okresie
								this.smartMain.Visible = false;
								this.lblMain.Visible = true;
								this.lblMain.Text = "Zakup w okresie \nod " + this.dtpData1.Value.ToShortDateString() + " do " + this.dtpData2.Value.ToShortDateString() + "\n";
								this.lblMain.Text += "-----------------------------------------------------\n";

								String[] SPRE2 = new String[9];
								// Uses the same formulas as the sales period summary, but only
								// document type 4 counts.
								SPRE2[0] = "SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1,(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((";
								SPRE2[1] = CTools.GetVat();
								SPRE2[2] = "+100)/100)) AS S2," +
											"SUM(Pos.Ilosc) AS S3," +
											"SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)-SUM(Zakup*Pos.Ilosc) AS S4," +
											"(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((";

								SPRE2[3] = CTools.GetVat();
								SPRE2[4] = "+100)/100))-(SUM(ROUND((Zakup*Ilosc),2))*(("; 
								SPRE2[5] = CTools.GetVat();
								SPRE2[6] = "+100)/100)) AS S5 FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr INNER JOIN Art ON Art.Kod=Pos.Kod WHERE DocTyp IN(4) AND DocDta ";
								SPRE2[7] = CTools.GetBetweenDate(this.dtpData1.Value,this.dtpData2.Value);
								SPRE2[8] = " GROUP BY Pos.Vat";

								CBase.rdr = CBase.ExecuteReader(String.Concat(SPRE2));
								// One row per VAT rate, added into single totals as in the sales
								// summary.
								dWNet = 0.00M;
								dWBrt = 0.00M;
								dIlosc = 0.00M;
								while(CBase.rdr.Read()) 
								{
									dWNet += (decimal)CBase.rdr[0];
									dWBrt += (decimal)CBase.rdr[1];
									dIlosc += (decimal)CBase.rdr[2];
								}
								CBase.rdr.Close();
								this.lblMain.Text += "Zakup netto: " + CTools.GetDecimalFormatted(dWNet.ToString()) + " zł\n";  
								this.lblMain.Text += "Zakup brutto: " + CTools.GetDecimalFormatted(dWBrt.ToString()) + " zł\n";
								this.lblMain.Text += "Zakupiona ilość: " + CTools.GetDecimalFormatted(dIlosc.ToString()) + "\n"; 
								this.lblMain.Text += "-----------------------------------------------------\n";
								break;  							
							case 4: CBase.ObliczaZak(this.dtpData1.Value, dtpData2.Value, "CstName");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Zakup wg klientów
								break;
							case 5: CBase.ObliczaZak(this.dtpData1.Value, dtpData2.Value, "Pos.[Nazwa]");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Zakup wg artykułów
								break; 						
							case 6: CBase.ObliczaZak(this.dtpData1.Value, dtpData2.Value, "Art.[Grupa]");
								this.smartMain.DbConnector.Command = CBase.GetSqlCmd(CBase.sqlZst); this.SmartLoad(); //Zakup wg grup
								break; 
						}			
						break;
					case 2: 
						// Margin of the sales documents: net sales less the purchase value (Art.Zakup times
						// the quantity sold), and the margin as a percentage of net sales as FArt shows it.
						// For example, 100.00 net with a purchase value of 80.00 gives 20.00 and 20%.
						// {0} is the row label, and the grouping of the article and group reports.
						strTmp = new string[4];
						strTmp[0] = "SELECT {0} AS Pozycja,ROUND(SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc),2) AS Netto,ROUND(SUM(Art.Zakup*Pos.Ilosc),2) AS Zakup,";
						strTmp[1] = "ROUND(SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)-SUM(Art.Zakup*Pos.Ilosc),2) AS Marża,";
						strTmp[2] = "CASE WHEN SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)=0 THEN 0 ELSE ROUND((SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)-SUM(Art.Zakup*Pos.Ilosc))*100/SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc),2) END AS [Marża %] ";
						strTmp[3] = "FROM Pos INNER JOIN Art ON Art.Kod=Pos.Kod INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE Doc.DocDta BETWEEN @Data1 AND @Data2 AND Doc.DocTyp IN(0,1,3)";
						strSql = String.Concat(strTmp);
						// Index 0 puts the literal 'Razem' into {0} without a GROUP BY, so the
						// whole period sums into one row. Indexes 1 and 2 append GROUP BY and
						// ORDER BY on the article name or group.
						switch (this.cmbZst.SelectedIndex) 
						{
							case 0: //Marża w okresie
								strSql = String.Format(strSql, "'Razem'");
								break;
							case 1: //Marża wg artykułów							
								strSql = String.Format(strSql + " GROUP BY {0} ORDER BY {0}", "Pos.[Nazwa]");
								break;
							case 2: //Marża wg grup artykułów							
								strSql = String.Format(strSql + " GROUP BY {0} ORDER BY {0}", "Art.[Grupa]");
								break;
						}
						// The dates go in as parameters, the end date up to the last second of its day as
						// in CTools.GetBetweenDate.
						SqlCeCommand cmdMarza = CBase.GetSqlCmd(strSql);
						cmdMarza.Parameters.AddWithValue("@Data1", this.dtpData1.Value.Date);
						cmdMarza.Parameters.AddWithValue("@Data2", this.dtpData2.Value.Date.AddDays(1).AddSeconds(-1));
						this.smartMain.DbConnector.Command = cmdMarza;
						this.SmartLoad();
						break;
				}	
			}else
			{
				// Customer mode: cstKod holds the code from the last SetCstZst call, and the
				// summary reruns with the current date pickers.
				SetCstZst(this.cstKod);
			}			
			
			Cursor.Current = Cursors.Default;
		}
			
		/// <summary>
		/// Switches to customer mode and writes a sales summary for one customer code. Hiding
		/// cmbZst is the flag btnOK_Click checks, and the code kept in cstKod lets a later click
		/// rerun it; LoadDoc leaves this mode. Single quotes are doubled before the code goes into
		/// the SQL text, and null becomes empty text, so the name query then asks for Kod=''.
		/// </summary>
		public void SetCstZst(string cst) 
		{			
			this.cmbZst.Visible = false;
			this.smartMain.Visible = false;
			this.lblMain.Visible =  true;
			this.cstKod = cst;
			string cstSql = (cst == null) ? "" : cst.Replace("'", "''");
			this.lblMain.Text = "Sprzedaż w okresie \nod " + this.dtpData1.Value.ToShortDateString() + " do " + this.dtpData2.Value.ToShortDateString() + "\n";
			this.lblMain.Text += "Klient: " + CBase.GetRecordStr("SELECT Nazwa FROM Cst WHERE Kod='" + cstSql + "'") + "\n";
			this.lblMain.Text += "-----------------------------------------------------\n";
						
			string[] strTmp = new string[6];
			strTmp[0] = "SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1,";
			// Here gross is rounded per unit before the quantity is applied: 9.50 at rate 23 gives
			// 11.685, which rounds to 11.69, and times 3 gives 35.07. Every document type below 4
			// counts.
			strTmp[1] = "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS S2,";
			strTmp[2] = "SUM(Pos.Ilosc) AS S3 FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE Cst='";
			strTmp[3] = cstSql + "' AND DocTyp<4 AND DocDta ";
			strTmp[4] = CTools.GetBetweenDate(dtpData1.Value,dtpData2.Value);
			
			// The sixth slot is never set; String.Concat joins a null entry as empty text.
			CBase.rdr = CBase.ExecuteReader(String.Concat(strTmp));
			// An aggregate without GROUP BY returns one row even when no lines match, and its NULL
			// sums then reach CTools.GetDecimalFormatted as empty text.
			if(CBase.rdr.Read()) 
			{
				this.lblMain.Text += "Wartość netto: " + CTools.GetDecimalFormatted(CBase.rdr[0].ToString()) + " zł\n";  
				this.lblMain.Text += "Wartość brutto: " + CTools.GetDecimalFormatted(CBase.rdr[1].ToString()) + " zł\n";
				this.lblMain.Text += "Sprzedana ilość: " + CTools.GetDecimalFormatted(CBase.rdr[2].ToString()) + "\n";
			}
			CBase.rdr.Close();
			this.lblMain.Text += "-----------------------------------------------------\n";
		}

		/// <summary>
		/// Closing is always cancelled and the form hidden, so the same instance keeps its dates
		/// and mode for the next show.
		/// </summary>
		private void FZst_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Asks for confirmation, then prints through CPrt with the date range and cmbZst's index
		/// only, not the toolbar tab. Any exception from creating, printing or ShutDown is shown as
		/// an error message instead of reaching the caller.
		/// </summary>
		private void Print()
		{
			if(CMessages.MessageYesNo("Drukować?") == DialogResult.Yes)
			{
				try
				{
					CPrt objDrk = new CPrt(true,COptions.PrintType);
					objDrk.PrintDoc(this.dtpData1.Value,dtpData2.Value,this.cmbZst.SelectedIndex);
					objDrk.ShutDown();
				}
				catch(Exception ex)
				{
					CMessages.MessageError("Błąd podczas drukowania! " + ex.Message);
				}
			}		
		}

		/// <summary>
		/// Refills cmbZst for the tab just entered: 15 sales entries, 7 purchase entries or 3
		/// margin entries. Each entry's position is the case number btnOK_Click switches on, and
		/// the index Print passes on, so adding or reordering entries changes which report runs.
		/// Selecting index 0 at the end leaves a report chosen after every refill.
		/// </summary>
		private void toolbarTop_ItemEntered(object sender, System.EventArgs e)
		{
			this.cmbZst.Items.Clear();

			switch (this.toolbarTop.SelectedIndex) 
			{
				case 0: 
					this.cmbZst.Items.Add("1.Sprzedaż dzienna");
					this.cmbZst.Items.Add("2.Sprzedaż miesięczna");
					this.cmbZst.Items.Add("3.Sprzedaż roczna");
					this.cmbZst.Items.Add("4.Sprzedaż w okresie");
					this.cmbZst.Items.Add("5.Sprzedaż wg klientów");
					this.cmbZst.Items.Add("6.Sprzedaż wg artykułów");
					this.cmbZst.Items.Add("7.Sprzedaż wg grup art.");
					this.cmbZst.Items.Add("8.Raport kasowy w okresie");
					this.cmbZst.Items.Add("9.Stan magazynowy");
					this.cmbZst.Items.Add("10.Sprzedaż wg stawek VAT");
					this.cmbZst.Items.Add("11.Sprzedaż wg typów dokumentów");
					this.cmbZst.Items.Add("12.Raport dla księgowości");
					this.cmbZst.Items.Add("13.Cennik");
					this.cmbZst.Items.Add("14.Należności klientów");
					this.cmbZst.Items.Add("15.Remanent");
					break;
				case 1: 
					this.cmbZst.Items.Add("1.Zakup dzienny");
					this.cmbZst.Items.Add("2.Zakup miesięczna");
					this.cmbZst.Items.Add("3.Zakup roczny");
					this.cmbZst.Items.Add("4.Zakup w okresie");
					this.cmbZst.Items.Add("5.Zakup wg klientów");
					this.cmbZst.Items.Add("6.Zakup wg artykułów");
					this.cmbZst.Items.Add("7.Zakup wg grup art.");
					break;
				case 2: 
					this.cmbZst.Items.Add("1.Marża w okresie");
					this.cmbZst.Items.Add("2.Marża wg artykułów");
					this.cmbZst.Items.Add("3.Marża wg grup art.");
					break;
			}
			this.cmbZst.SelectedIndex = 0;
		}
	}
}
