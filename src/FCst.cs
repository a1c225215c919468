/*
 * Lists customers from the Cst table in an AdvancedList, filtered by the text typed and the column
 * chosen in the combo box, and lets the user pick, add, edit, delete or inspect one. Callers
 * prepare the form through a LoadDoc overload, which stores the customer code, document number and
 * mode, then loads that one customer or reloads the list when COptions.RefreshCst is set.
 * PopulateList builds the SQL and hands it to the list's connector, and the toolbar handler acts
 * on the selected row's code. In document mode, OK pushes the customer into XDoc.frm and rewrites
 * the Doc and Roz rows of DocNr. Closing only hides the form, so one instance keeps its state
 * between uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Resco.Controls.OutlookControls;
using System.Data.SqlServerCe;
using System.Text;
using Resco.Controls.AdvancedList;
using Resco.Controls.SmartGrid;
using System.Drawing.Printing;

namespace Pocket_Seller
{
	/// <summary>
	/// Opis podsumowujący dla FCst.
	/// </summary>
	public class FCst : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtSelect;
		private System.Windows.Forms.ComboBox cmbMain;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.ToolBarButton tbrSep1;
		public Resco.Controls.AdvancedList.AdvancedList advMain;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.ToolBarButton tbrAdd;
		private System.Windows.Forms.ToolBarButton tbrEdt;
		private System.Windows.Forms.ToolBarButton tbrDel;
		private System.Windows.Forms.ToolBarButton tbrSep2;
		private System.Windows.Forms.ToolBarButton tbrZst;
		private System.Windows.Forms.ToolBarButton tbrCstMore;
		private System.Windows.Forms.ContextMenu cmnuTool;
		private System.Windows.Forms.MenuItem mnuInStr;
		private System.Windows.Forms.ToolBarButton tbrSep3;
		private System.Windows.Forms.ToolBarButton tbrTool;
		/// <summary>
		/// True sends OK down the document path, false down the cash slip path.
		/// </summary>
		private bool flgDoc = true;
		
		/// <summary>
		/// Set only by the parameterless LoadDoc; while true, OK just hides the form.
		/// </summary>
		private bool flgPreview;

		private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
		private Resco.Controls.AdvancedList.ImageCell imageCell1;
		private Resco.Controls.AdvancedList.TextCell textCell1;
		private Resco.Controls.AdvancedList.TextCell textCell2;
		private Resco.Controls.AdvancedList.TextCell textCell3;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
		private Resco.Controls.AdvancedList.ImageCell imageCell2;
		private Resco.Controls.AdvancedList.TextCell textCell4;
		private Resco.Controls.AdvancedList.TextCell textCell5;
		private Resco.Controls.AdvancedList.TextCell textCell6;
		private Resco.Controls.AdvancedList.TextCell textCell7;
		private Resco.Controls.AdvancedList.TextCell textCell8;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Code passed in by the caller; a non-empty one limits the list to that customer and makes
		/// OK ask before reusing it.
		/// </summary>
		private string cstKod = "";
		private string cstNazwa = "";
		/// <summary>
		/// Document whose Doc and Roz rows OK rewrites; the two-argument LoadDoc clears it.
		/// </summary>
		private string DocNr = "";
		private ImageButton buttonSearch;
		private System.Windows.Forms.ToolBarButton tbrOK;

		public FCst()
		{
			// The wait cursor stays until LoadDoc sets it back to Default.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			//
			// Wymagane dla obsługi projektanta Windows Forms
			//
			InitializeComponent();

			// Scale 1 applies up to a client width of 242, the form's designed width (240 on the
			// device's screen); a wider one, for example 480, gives scale 2 and 32x32 icons.
			int scl = (this.ClientSize.Width <= 242 ? 1 : 2);
			COptions.AppScale = scl;
			if (scl == 2)
			{
				imgMain.ImageSize = new Size(32, 32);
			}

			// Image 0 or 1 is picked by query column 0: a customer with Saldo 12.50 gets 1
			// (BListB2), one with Saldo 0 gets 0.
			this.imgMain.Images.Add(CTools.GetIcon("BListB0"));
			this.imgMain.Images.Add(CTools.GetIcon("BListB2"));

			//toolbar
			ImageList imglIcons = new ImageList();
			if (scl == 2)
			{
				imglIcons.ImageSize = new Size(32, 32);
			}
			imglIcons.Images.Add(CTools.GetIcon("BOK"));
			imglIcons.Images.Add(CTools.GetIcon("BCancel"));
			imglIcons.Images.Add(CTools.GetIcon("BAdd"));
			imglIcons.Images.Add(CTools.GetIcon("BEdit"));
			imglIcons.Images.Add(CTools.GetIcon("BDelete"));
			imglIcons.Images.Add(CTools.GetIcon("BRoz"));
			imglIcons.Images.Add(CTools.GetIcon("BKntOdb"));
			imglIcons.Images.Add(CTools.GetIcon("BTool"));

			// Each ImageIndex below is the position of its icon in the order added above.
			tbrMain.ImageList = imglIcons;
			this.tbrOK.ImageIndex = 0;
			this.tbrClose.ImageIndex = 1;
			this.tbrAdd.ImageIndex = 2;
			this.tbrEdt.ImageIndex = 3;
			this.tbrDel.ImageIndex = 4;
			this.tbrZst.ImageIndex = 5;
			this.tbrCstMore.ImageIndex = 6;
			this.tbrTool.ImageIndex = 7;

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Row template 0 shows query columns 0 to 3 in 32 pixels; template 1, set as
		/// SelectedTemplateIndex, adds NIP (column 4) and balance (column 5) in 48 pixels for the
		/// selected row. The combo items' order must match GetColumn's indexes.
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
			this.txtSelect = new System.Windows.Forms.TextBox();
			this.cmbMain = new System.Windows.Forms.ComboBox();
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrOK = new System.Windows.Forms.ToolBarButton();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.tbrSep1 = new System.Windows.Forms.ToolBarButton();
			this.tbrAdd = new System.Windows.Forms.ToolBarButton();
			this.tbrEdt = new System.Windows.Forms.ToolBarButton();
			this.tbrDel = new System.Windows.Forms.ToolBarButton();
			this.tbrSep2 = new System.Windows.Forms.ToolBarButton();
			this.tbrZst = new System.Windows.Forms.ToolBarButton();
			this.tbrCstMore = new System.Windows.Forms.ToolBarButton();
			this.tbrSep3 = new System.Windows.Forms.ToolBarButton();
			this.tbrTool = new System.Windows.Forms.ToolBarButton();
			this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
			this.cmnuTool = new System.Windows.Forms.ContextMenu();
			this.mnuInStr = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonSearch = new Resco.Controls.OutlookControls.ImageButton();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonSearch)).BeginInit();
			this.SuspendLayout();
			// 
			// rowTemplate1
			// 
			this.rowTemplate1.BackColor = System.Drawing.Color.White;
			this.rowTemplate1.CellTemplates.Add(this.imageCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell2);
			this.rowTemplate1.CellTemplates.Add(this.textCell3);
			this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate1.Height = 32;
			this.rowTemplate1.Name = "rowTemplate1";
			// 
			// imageCell1
			// 
			this.imageCell1.AutoResize = true;
			this.imageCell1.AutoTransparent = true;
			this.imageCell1.CellSource.ColumnIndex = 0;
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
			this.textCell1.CellSource.ColumnIndex = 1;
			this.textCell1.DesignName = "textCell1";
			this.textCell1.Location = new System.Drawing.Point(16, 0);
			this.textCell1.Size = new System.Drawing.Size(80, 16);
			// 
			// textCell2
			// 
			this.textCell2.CellSource.ColumnIndex = 2;
			this.textCell2.DesignName = "textCell2";
			this.textCell2.Location = new System.Drawing.Point(96, 0);
			this.textCell2.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell3
			// 
			this.textCell3.CellSource.ColumnIndex = 3;
			this.textCell3.DesignName = "textCell3";
			this.textCell3.Location = new System.Drawing.Point(0, 16);
			this.textCell3.Size = new System.Drawing.Size(-1, 16);
			// 
			// rowTemplate2
			// 
			this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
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
			this.imageCell2.AutoResize = true;
			this.imageCell2.AutoTransparent = true;
			this.imageCell2.CellSource.ColumnIndex = 0;
			this.imageCell2.DesignName = "imageCell2";
			this.imageCell2.ImageList = this.imgMain;
			this.imageCell2.Location = new System.Drawing.Point(0, 0);
			this.imageCell2.Size = new System.Drawing.Size(16, 16);
			// 
			// textCell4
			// 
			this.textCell4.CellSource.ColumnIndex = 1;
			this.textCell4.DesignName = "textCell4";
			this.textCell4.Location = new System.Drawing.Point(16, 0);
			this.textCell4.Size = new System.Drawing.Size(80, 16);
			// 
			// textCell5
			// 
			this.textCell5.CellSource.ColumnIndex = 2;
			this.textCell5.DesignName = "textCell5";
			this.textCell5.Location = new System.Drawing.Point(96, 0);
			this.textCell5.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell6
			// 
			this.textCell6.CellSource.ColumnIndex = 3;
			this.textCell6.DesignName = "textCell6";
			this.textCell6.Location = new System.Drawing.Point(0, 16);
			this.textCell6.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell7
			// 
			this.textCell7.CellSource.ColumnIndex = 4;
			this.textCell7.DesignName = "textCell7";
			this.textCell7.FormatString = "NIP: {0}";
			this.textCell7.Location = new System.Drawing.Point(0, 32);
			this.textCell7.Size = new System.Drawing.Size(120, 16);
			// 
			// textCell8
			// 
			this.textCell8.CellSource.ColumnIndex = 5;
			this.textCell8.DesignName = "textCell8";
			this.textCell8.FormatString = "Saldo: {0:0.00} zł";
			this.textCell8.Location = new System.Drawing.Point(120, 32);
			this.textCell8.Size = new System.Drawing.Size(-1, 16);
			// 
			// txtSelect
			// 
			this.txtSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtSelect.Location = new System.Drawing.Point(3, 3);
			this.txtSelect.Name = "txtSelect";
			this.txtSelect.Size = new System.Drawing.Size(102, 19);
			this.txtSelect.TabIndex = 1;
			this.txtSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelect_KeyDown);
			// 
			// cmbMain
			// 
			this.cmbMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbMain.Items.Add("Kod");
			this.cmbMain.Items.Add("Nazwa");
			this.cmbMain.Items.Add("Miejscowość");
			this.cmbMain.Items.Add("Adres");
			this.cmbMain.Items.Add("Nip");
			this.cmbMain.Location = new System.Drawing.Point(159, 3);
			this.cmbMain.Name = "cmbMain";
			this.cmbMain.Size = new System.Drawing.Size(80, 20);
			this.cmbMain.TabIndex = 0;
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrOK);
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Buttons.Add(this.tbrSep1);
			this.tbrMain.Buttons.Add(this.tbrAdd);
			this.tbrMain.Buttons.Add(this.tbrEdt);
			this.tbrMain.Buttons.Add(this.tbrDel);
			this.tbrMain.Buttons.Add(this.tbrSep2);
			this.tbrMain.Buttons.Add(this.tbrZst);
			this.tbrMain.Buttons.Add(this.tbrCstMore);
			this.tbrMain.Buttons.Add(this.tbrSep3);
			this.tbrMain.Buttons.Add(this.tbrTool);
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
			// tbrCstMore
			// 
			this.tbrCstMore.Visible = false;
			// 
			// tbrSep3
			// 
			this.tbrSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// advMain
			// 
			this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.advMain.DataRows.Clear();
			this.advMain.DelayLoad = true;
			this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advMain.Location = new System.Drawing.Point(0, 26);
			this.advMain.Name = "advMain";
			this.advMain.SelectedTemplateIndex = 1;
			this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.SelectDeselect;
			this.advMain.Size = new System.Drawing.Size(242, 242);
			this.advMain.TabIndex = 2;
			this.advMain.Templates.Add(this.rowTemplate1);
			this.advMain.Templates.Add(this.rowTemplate2);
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
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonSearch);
			this.panel1.Controls.Add(this.cmbMain);
			this.panel1.Controls.Add(this.txtSelect);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(242, 26);
			// 
			// buttonSearch
			// 
			this.buttonSearch.BorderEnabled = true;
			this.buttonSearch.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.VistaButton;
			this.buttonSearch.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.buttonSearch.Location = new System.Drawing.Point(107, 3);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(50, 20);
			this.buttonSearch.TabIndex = 38;
			this.buttonSearch.TextDefault = "Szukaj";
			this.buttonSearch.VistaButtonInflate = new System.Drawing.Size(-1, -1);
			this.buttonSearch.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// FCst
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(242, 268);
			this.ControlBox = false;
			this.Controls.Add(this.advMain);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbrMain);
			this.Name = "FCst";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FCst_Closing);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonSearch)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The flags are set after the call because the overload resets flgPreview to false and
		/// shows OK.
		/// </summary>
		public void LoadDoc() 
		{
			LoadDoc("", true);
			CTools.UnselectRow(this.advMain);
			flgPreview = true;
			this.tbrOK.Visible = false;
		}

		public void LoadDoc(string cstKod,bool flgDoc) 
		{
			this.flgDoc = flgDoc;
			this.cstKod = cstKod;
			this.DocNr = "";
			flgPreview = false;
			this.tbrOK.Visible = true;

			txtSelect.Text = "";
			txtSelect.Focus();

			// COptions.CstCmb must be 0 to 4, within the five combo items.
			cmbMain.SelectedIndex = COptions.CstCmb;

			// With no code, the previous rows stay unless RefreshCst is set; clearing it keeps
			// later opens from reloading.
			if (cstKod.Length > 0)
			{
				PopulateList(cstKod);
			}
			else 
			{
				if (COptions.RefreshCst) 
				{
					PopulateList();
					COptions.RefreshCst = false;
				}
			}

			mnuInStr.Checked = (COptions.CstInStr == 1);

			this.Text = "Klienci";
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Same steps as the two-argument overload, but it also keeps the name and the document
		/// number that OK updates.
		/// </summary>
		public void LoadDoc(string cstKod,string cstNazwa,bool flgDoc,string DocNr) 
		{
			this.flgDoc = flgDoc;
			this.cstKod = cstKod;
			this.cstNazwa = cstNazwa;
			this.DocNr = DocNr;
			flgPreview = false;
			this.tbrOK.Visible = true;

			txtSelect.Text = "";
			txtSelect.Focus();

			cmbMain.SelectedIndex = COptions.CstCmb;

			if (cstKod.Length > 0)
			{
				PopulateList(cstKod);
			}
			else 
			{
				if (COptions.RefreshCst) 
				{
					PopulateList();
					COptions.RefreshCst = false;
				}
			}

			mnuInStr.Checked = (COptions.CstInStr == 1);

			this.Text = "Klienci";
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		public void PopulateList()
		{
			PopulateList("");
		}

		/// <summary>
		/// Query columns map to the cells: 0 icon flag, 1 Kod, 2 name, 3 city and address, 4 Nip, 5
		/// Saldo.
		/// </summary>
		private void PopulateList(string kod)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			COptions.Refresh = false;

			StringBuilder sb = new StringBuilder("SELECT CASE WHEN Saldo<>0 THEN 1 ELSE 0 END,Kod,Nazwa+Nazwa2,Miasto+', '+Adres,Nip,Saldo FROM Cst ");

			// A code gives an exact match and ignores the text box and combo box.
			if(kod.Length > 0)
			{
				sb.Append("WHERE Kod='");
				sb.Append(CTools.GetProperString(kod));
				sb.Append("'");
			}
			else
			{
				sb.Append("WHERE ");
				sb.Append(GetColumn(cmbMain.SelectedIndex));
				sb.Append(" LIKE '");
                // With combo index 2 and text "War", this gives Miasto LIKE 'War%' ORDER BY
                // Miasto, or LIKE '%War%' when in-word search is checked.
                if (mnuInStr.Checked)
                {
                    sb.Append("%");
                }
				sb.Append(CTools.GetProperString(txtSelect.Text));
				sb.Append("%' ORDER BY ");
				sb.Append(GetColumn(cmbMain.SelectedIndex));
			}

            advMain.DbConnector.Command = CBase.GetSqlCmd(sb.ToString());
            advMain.Reload();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Any index outside 0 to 4 returns an empty string.
		/// </summary>
		private string GetColumn(int idx)
		{
			string kol = "";

			switch (idx) 
			{
				case 0:// kod
					kol = "Kod";
					break;
				case 1:
					kol = "Nazwa+Nazwa2";
					break;
				case 2:
					kol = "Miasto";
					break;
				case 3:
					kol = "Adres";
					break;
				case 4:
					kol = "Nip";
					break;
			}

			return kol;
		}

		/// <summary>
		/// Passes no code, so the text box and combo filter apply.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			PopulateList();
		}

		private void txtSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				PopulateList();
			}
		}

		/// <summary>
		/// Cases are positions in tbrMain.Buttons, with separators at 2, 6 and 9, so the button
		/// order in InitializeComponent must stay in step with them.
		/// </summary>
		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The cases below treat an empty code as no row chosen and show MessageSelect.
			string kod = CTools.GetKod(this.advMain);
			switch(this.tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0://OK
					// Outside preview and with a row chosen; otherwise OK only hides the form.
					if (flgPreview == false && kod.Length > 0) 
					{
						if (flgDoc) 
						{
							// Answering No to re-picking the same customer breaks before Hide, so
							// the form stays open.
							if (cstKod.Length>0 && cstKod==kod)
							{
								if (CMessages.MessageYesNo("Uwaga! Wybrany został ten sam klient. Do dokumentu będą przepisane nowe warunki klienta. Kontynuwać?")==DialogResult.No)
								{
									break;
								}
							}

							XDoc.frm.PopulateCst(kod);
							XDoc.frm.PopulateRabat(kod);
						}
						else
						{
							// A cash slip takes the customer on its own form and saves it itself;
							// the document below is neither rewritten nor refreshed.
							XKpw.frm.PopulateCst(kod);
							this.Hide();
							break;
						}

						StringBuilder sb = new StringBuilder();
						sb.Append("UPDATE Doc SET ");
						sb.Append("Cst='"+CTools.GetProperString(kod)+"', ");
						// CstName takes the chosen row's name, cut to 40 characters as documents
						// store it.
						string nazwa = advMain.SelectedRow[2].ToString();
						if (nazwa.Length > 40) nazwa = nazwa.Substring(0,40);
						sb.Append("CstName='"+CTools.GetProperString(nazwa)+"'");
						sb.Append(" WHERE DocNr='"+CTools.GetProperString(DocNr)+"' ");

						StringBuilder sb2 = new StringBuilder();
						sb2.Append("UPDATE Roz SET Kod = '"+CTools.GetProperString(kod)+"'");
						sb2.Append(" WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");

						// Roz is updated before Doc; on an error the message is shown and the
						// document form is still refreshed.
						try
						{
							CBase.ExecuteSql(sb2.ToString());
							CBase.ExecuteSql(sb.ToString());
						}
						catch(SqlCeException ex)
						{
							CErr.ShowSqlErr(ex);
						}
						catch(Exception ex) 
						{
							CErr.ShowStdErr(ex);
						}

                        XDoc.frm.PopulatePos();
						XDoc.frm.PopulateCst(kod);
					}
					this.Hide();
					break;

				case 1://Close
					this.Hide();
					break;


				case 3://add
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
					// An empty code is passed here, while edit passes the selected one.
					XCstAdd.frm.LoadDoc("");
					XCstAdd.frm.Show();
					break;

				case 4://edit
					if (kod.Length > 0)
					{
						System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
						XCstAdd.frm.LoadDoc(kod);
						XCstAdd.frm.Show();
					}
					else 
					{
						CMessages.MessageSelect();
					}
					break;

				case 5://delete
					if(kod.Length > 0)
					{
						if(DialogResult.Yes == CMessages.MessageDel())
						{
							int cnt;
							// Deletion is refused while any Doc row refers to the code; at a count
							// of 0 the customer is deleted and the list reloaded.
							cnt = CBase.GetRecordInt("SELECT COUNT(*) FROM Doc WHERE Cst='"+CTools.GetProperString(kod)+"'");
							if(cnt == 0)
							{
								CBase.ExecuteSql("DELETE Cst WHERE Kod='" + CTools.GetProperString(kod) + "'");
								PopulateList();
							}
							else
							{
								CMessages.MessageOk("Nie można usunąć! Klient występuje w wystawionych dokumentach.");
							}
						}
					}
					else
					{
						CMessages.MessageSelect();
					}
					break;

				case 7://rozl
					if (kod.Length > 0)
					{
						System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
						XRoz.frm.LoadDoc(kod);
						XRoz.frm.Show();
					}
					else 
					{
						CMessages.MessageSelect();
					}
					break;

				// This button is hidden in InitializeComponent.
				case 8://more
					if (kod.Length>0)
					{
						System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
						XCstMore.frm.LoadDoc(kod);
						XCstMore.frm.Show();
					}
					else
					{
						CMessages.MessageSelect();
					}
					break;

				case 10://tools
					// The menu opens at a fixed point in form coordinates.
					this.cmnuTool.Show(this, new Point(70, 249));
					break;
				case 2:break;
				case 6:break;
				case 9:break;
			}
		}

		private void FCst_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the instance alive for the next LoadDoc.
			e.Cancel = true;
			this.Hide();
		}

		private void mnuInStr_Click(object sender, System.EventArgs e)
		{
			// The new state applies to the next PopulateList; LoadDoc resets it from
			// COptions.CstInStr each time.
			mnuInStr.Checked = (!mnuInStr.Checked);
		}
	}
}
