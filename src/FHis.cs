/*
 * Shows a customer's sales history as a grid, one row per article and document, over a chosen date
 * range with a prefix filter on article code or name. The constructor sets up icons and the
 * current-month range, and a caller then runs a LoadDoc overload to bind the customer, optionally
 * preloading an article and querying at once. Closing only hides the form, so the same instance
 * can be loaded again.
 */
namespace Pocket_Seller
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class FHis : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cmbMain;
		private System.Windows.Forms.TextBox txtSelect;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrClose;
        private DateTimePicker dtpData2;
        private DateTimePicker dtpData1;
        private Label lbl1;
        private Label label2;
        private Resco.Controls.SmartGrid.SmartGrid smartMain;
        private Label labelKlient;
        /// <summary>
        /// Customer code; every query filters on it, so it must be set by LoadDoc before Populate
        /// runs.
        /// </summary>
        private string knt = "";
        private Panel panel1;
        private Resco.Controls.OutlookControls.ImageButton buttonSearch;

        private void InitializeComponent() {
            this.imgMain = new System.Windows.Forms.ImageList();
            this.cmbMain = new System.Windows.Forms.ComboBox();
            this.txtSelect = new System.Windows.Forms.TextBox();
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.dtpData2 = new System.Windows.Forms.DateTimePicker();
            this.dtpData1 = new System.Windows.Forms.DateTimePicker();
            this.lbl1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.smartMain = new Resco.Controls.SmartGrid.SmartGrid();
            this.labelKlient = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonSearch = new Resco.Controls.OutlookControls.ImageButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgMain
            // 
            this.imgMain.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // cmbMain
            // 
            this.cmbMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.cmbMain.Items.Add("Kod");
            this.cmbMain.Items.Add("Nazwa");
            this.cmbMain.Location = new System.Drawing.Point(187, 3);
            this.cmbMain.Name = "cmbMain";
            this.cmbMain.Size = new System.Drawing.Size(52, 20);
            this.cmbMain.TabIndex = 2;
            // 
            // txtSelect
            // 
            this.txtSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.txtSelect.Location = new System.Drawing.Point(3, 3);
            this.txtSelect.Name = "txtSelect";
            this.txtSelect.Size = new System.Drawing.Size(125, 19);
            this.txtSelect.TabIndex = 3;
            this.txtSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelect_KeyDown);
            // 
            // tbrMain
            // 
            this.tbrMain.Buttons.Add(this.tbrClose);
            this.tbrMain.Name = "tbrMain";
            this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
            // 
            // dtpData2
            // 
            this.dtpData2.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dtpData2.CustomFormat = "dd-MM-yyyy";
            this.dtpData2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dtpData2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpData2.Location = new System.Drawing.Point(163, 26);
            this.dtpData2.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dtpData2.Name = "dtpData2";
            this.dtpData2.Size = new System.Drawing.Size(76, 20);
            this.dtpData2.TabIndex = 26;
            this.dtpData2.Value = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            // 
            // dtpData1
            // 
            this.dtpData1.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dtpData1.CustomFormat = "dd-MM-yyyy";
            this.dtpData1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dtpData1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpData1.Location = new System.Drawing.Point(58, 26);
            this.dtpData1.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dtpData1.Name = "dtpData1";
            this.dtpData1.Size = new System.Drawing.Size(76, 20);
            this.dtpData1.TabIndex = 25;
            this.dtpData1.Value = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            // 
            // lbl1
            // 
            this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.lbl1.Location = new System.Drawing.Point(3, 30);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(57, 16);
            this.lbl1.Text = "Okres od:";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(139, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 16);
            this.label2.Text = "do:";
            // 
            // smartMain
            // 
            this.smartMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.smartMain.DataSource = null;
            this.smartMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smartMain.Location = new System.Drawing.Point(0, 64);
            this.smartMain.Name = "smartMain";
            this.smartMain.Size = new System.Drawing.Size(240, 204);
            Resco.Controls.SmartGrid.Style style1 = new Resco.Controls.SmartGrid.Style();
            style1.FormatString = "{0:### ##0.00}";
            style1.Name = "styleNumeric";
            style1.TextAlignment = Resco.Controls.SmartGrid.Alignment.MiddleRight;
            Resco.Controls.SmartGrid.Style style2 = new Resco.Controls.SmartGrid.Style();
            style2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            style2.FormatString = "{0:### ##0.00}";
            style2.Name = "styleNumericAlt";
            style2.TextAlignment = Resco.Controls.SmartGrid.Alignment.MiddleRight;
            Resco.Controls.SmartGrid.Style style3 = new Resco.Controls.SmartGrid.Style();
            style3.Name = "styleText";
            Resco.Controls.SmartGrid.Style style4 = new Resco.Controls.SmartGrid.Style();
            style4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            style4.Name = "styleTextAlt";
            this.smartMain.Styles.Add(style1);
            this.smartMain.Styles.Add(style2);
            this.smartMain.Styles.Add(style3);
            this.smartMain.Styles.Add(style4);
            this.smartMain.TabIndex = 29;
            // 
            // labelKlient
            // 
            this.labelKlient.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.labelKlient.Location = new System.Drawing.Point(3, 46);
            this.labelKlient.Name = "labelKlient";
            this.labelKlient.Size = new System.Drawing.Size(235, 16);
            this.labelKlient.Text = "Klient:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonSearch);
            this.panel1.Controls.Add(this.cmbMain);
            this.panel1.Controls.Add(this.labelKlient);
            this.panel1.Controls.Add(this.txtSelect);
            this.panel1.Controls.Add(this.dtpData2);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.dtpData1);
            this.panel1.Controls.Add(this.lbl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 64);
            // 
            // buttonSearch
            // 
            this.buttonSearch.BackColor = System.Drawing.Color.Transparent;
            this.buttonSearch.BorderEnabled = true;
            this.buttonSearch.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.VistaButton;
            this.buttonSearch.Checked = false;
            this.buttonSearch.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.buttonSearch.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.Black, Resco.Controls.OutlookControls.FillDirection.ForwardDiagonal);
            this.buttonSearch.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.Black, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ForwardDiagonal);
            this.buttonSearch.Location = new System.Drawing.Point(134, 3);
            this.buttonSearch.MaxStretchImageSize = new System.Drawing.Size(-1, -1);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(50, 20);
            this.buttonSearch.TabIndex = 39;
            this.buttonSearch.TextDefault = "Szukaj";
            this.buttonSearch.TextLocation = new System.Drawing.Point(-1, -1);
            this.buttonSearch.VistaButtonInflate = new System.Drawing.Size(-1, -1);
            this.buttonSearch.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FHis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.smartMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbrMain);
            this.Name = "FHis";
            this.Text = "Ładowanie...";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FHis_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}
		public FHis()
		{
			// The wait cursor stays on until LoadDoc resets it to the default.
			Cursor.Current = Cursors.WaitCursor;
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DateTime dtpCurDate = DateTime.Today;
			dtpData1.Value = new DateTime(dtpCurDate.Year, dtpCurDate.Month, 1);
			// Last day of this month.
			dtpCurDate = dtpData1.Value.AddMonths(1).AddDays(-1);
			dtpData2.Value = dtpCurDate;

			// A 240-pixel-wide client keeps scale 1; any other width switches to scale 2 and 32x32
			// icons.
			int appScale = this.ClientSize.Width == 240 ? 1 : 2;
	
			COptions.AppScale = appScale;
			
			if (appScale == 2)
			{
				imgMain.ImageSize = new Size(32, 32);
			}

			imgMain.Images.Add(CTools.GetIcon("BListB1"));

            System.Windows.Forms.ImageList imgToolbar = new ImageList();
            if (appScale == 2)
                imgToolbar.ImageSize = new System.Drawing.Size(32, 32);
            imgToolbar.Images.Add(CTools.GetIcon("BCancel"));
            tbrMain.ImageList = imgToolbar;
            tbrClose.ImageIndex = 0;
		}
		public void LoadDoc(string knt)
		{
			// The code is stored before PopulateKnt, which reads it to fetch the customer name.
			this.knt = knt;
			PopulateKnt();
			ClearList();
			cmbMain.SelectedIndex = COptions.ArtCmb;		
			txtSelect.Focus();
			this.Text = "Historia";
            Cursor.Current = Cursors.Default;
		}
        public void LoadDoc(string knt,string twr)
		{
            // The filter text is set before LoadDoc so that the immediate Populate uses it.
            txtSelect.Text = twr;
			this.LoadDoc(knt);
            this.Populate();
		}
		public void ClearList()
		{
            smartMain.Rows.Clear();
		}

		private void PopulateKnt()
		{
            this.labelKlient.Text = CBase.GetRecordStr(String.Format("SELECT Nazwa FROM Cst WHERE Kod='{0}'",(this.knt ?? "").Replace("'", "''")));
		}

		private void Populate()
		{
			// Net is rounded to 2 places after the discount, and gross is computed from that
			// rounded net; e.g. net 10 with a 10% discount gives 9.00, and a VAT figure of 23 then
			// gives 11.07.
			string sSql=String.Format(
					    "SELECT Pos.{0} AS [Artykuł],Doc.DocNr AS [Nr dokumentu],Doc.DocDta AS [Data wyst.],SUM(Pos.Ilosc) AS [Ilość],SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)) AS [C.Netto],SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+" + CTools.GetVat() + @"/100),2)) AS [C.Brutto] FROM Doc INNER JOIN Pos ON Doc.DocNr=Pos.DocNr WHERE DocTyp<4 AND Doc.Cst='{1}' AND DocDta " + CTools.GetBetweenDate(dtpData1.Value,dtpData2.Value) + " GROUP BY Pos.{0},Doc.DocDta,Doc.DocNr ORDER BY Pos.{0},Doc.DocDta,Doc.DocNr",this.cmbMain.Text,(this.knt ?? "").Replace("'", "''"));

			System.Text.StringBuilder stb = new System.Text.StringBuilder(" WHERE ");
			stb.Append(this.cmbMain.Text);
			stb.Append(" LIKE '");
			stb.Append(CTools.GetProperString(this.txtSelect.Text));
			stb.Append("%'");

            // The Replace puts the prefix filter in front of the existing conditions, e.g. "WHERE
            // Kod LIKE 'AB%' AND DocTyp<4 ...".
            this.smartMain.DbConnector.Command = CBase.GetSqlCmd(sSql.Replace("WHERE",stb.ToString() + " AND "));
			this.SmartLoad();
		}
		
		private void SmartLoad() {
            string styleText = "styleText";
            string styleTextAlt = "styleTextAlt";
            string styleNumeric = "styleNumeric";
            string styleNumericAlt = "styleNumericAlt";

            this.smartMain.Columns.Clear();
            this.smartMain.LoadData(true);

            // The query's first three columns are article, document number and date, styled as
            // text; the summed columns from index 3 onward use the numeric format.
            for (int i = 0; i < 3; i++) {
                this.smartMain.Columns[i].Style = styleText;
                this.smartMain.Columns[i].AlternatingStyle = styleTextAlt;
                this.smartMain.Columns[i].SelectionStyle = styleText;
                this.smartMain.Columns[i].Width = 60;
            }
            for (int i = 3; i < this.smartMain.Columns.Count; i++) {
                this.smartMain.Columns[i].Style = styleNumeric;
                this.smartMain.Columns[i].SelectionStyle = styleNumeric;
                this.smartMain.Columns[i].AlternatingStyle = styleNumericAlt;
                this.smartMain.Columns[i].Width = 60;
            }
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Populate();
			Cursor.Current = Cursors.Default;
		}

		private void txtSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return) {
				this.Populate();
			}
		}

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			int index = tbrMain.Buttons.IndexOf(e.Button);
			if(index != 0) return;

			this.Hide();
		}
		private void FHis_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Cancelling keeps the form alive so the next LoadDoc can reuse it.
			e.Cancel = true;
			this.Hide();
		}
	}
}
