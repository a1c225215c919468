/*
 * Lists a customer's open settlements from the Roz table in an AdvancedList, with customer lines
 * in the header and two sums in the footer, and can open a KP or KW document for the selected row.
 * LoadDoc stores the customer code in KodCst, which PopulateList and PopulateSum read in their
 * queries, so it comes first. Selecting a row stores its document number in DocNr, which the
 * toolbar's KP button then reads. Closing the form only hides it, so the instance stays alive to
 * be loaded again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Xml.Serialization;

namespace Pocket_Seller
{
	public class FRoz : System.Windows.Forms.Form
	{
        /// <summary>
        /// Customer code set by LoadDoc and placed in every query on this form.
        /// </summary>
        private string KodCst;

        private Resco.Controls.AdvancedList.AdvancedList advMain;
        private System.Windows.Forms.ImageList imgMain;
        private System.Windows.Forms.ToolBar tbrMain;
        private System.Windows.Forms.ToolBarButton tbrClose;
        private System.Windows.Forms.ToolBarButton tbrKP;
        private System.Windows.Forms.ToolBarButton tbrSep1;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
        private Resco.Controls.AdvancedList.ImageCell imageCell1;
        private Resco.Controls.AdvancedList.TextCell textCell1;
        private Resco.Controls.AdvancedList.TextCell textCell2;
        private Resco.Controls.AdvancedList.TextCell textCell3;
        private Resco.Controls.AdvancedList.TextCell textCell4;
        private Resco.Controls.AdvancedList.TextCell textCell5;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
        private Resco.Controls.AdvancedList.ImageCell imageCell2;
        private Resco.Controls.AdvancedList.TextCell textCell6;
        private Resco.Controls.AdvancedList.TextCell textCell7;
        private Resco.Controls.AdvancedList.TextCell textCell8;
        private Resco.Controls.AdvancedList.TextCell textCell9;
        private Resco.Controls.AdvancedList.TextCell textCell10;
        private Resco.Controls.AdvancedList.RowTemplate row_Header;
        private Resco.Controls.AdvancedList.TextCell textCell11;
        private Resco.Controls.AdvancedList.TextCell textCell12;
        private Resco.Controls.AdvancedList.RowTemplate row_Footer;
        private Resco.Controls.AdvancedList.TextCell sum_Zobowiazanie;
        private Resco.Controls.AdvancedList.TextCell sum_Naleznosc;
        private System.Windows.Forms.ColumnHeader columnHeader5;

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRoz));
            this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
            this.imageCell1 = new Resco.Controls.AdvancedList.ImageCell();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
            this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
            this.imageCell2 = new Resco.Controls.AdvancedList.ImageCell();
            this.textCell6 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell7 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell8 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell9 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell10 = new Resco.Controls.AdvancedList.TextCell();
            this.row_Header = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell11 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell12 = new Resco.Controls.AdvancedList.TextCell();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
            this.row_Footer = new Resco.Controls.AdvancedList.RowTemplate();
            this.sum_Naleznosc = new Resco.Controls.AdvancedList.TextCell();
            this.sum_Zobowiazanie = new Resco.Controls.AdvancedList.TextCell();
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.tbrSep1 = new System.Windows.Forms.ToolBarButton();
            this.tbrKP = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // rowTemplate1
            // 
            this.rowTemplate1.BackColor = System.Drawing.Color.White;
            this.rowTemplate1.CellTemplates.Add(this.imageCell1);
            this.rowTemplate1.CellTemplates.Add(this.textCell1);
            this.rowTemplate1.CellTemplates.Add(this.textCell2);
            this.rowTemplate1.CellTemplates.Add(this.textCell3);
            this.rowTemplate1.CellTemplates.Add(this.textCell4);
            this.rowTemplate1.CellTemplates.Add(this.textCell5);
            this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
            this.rowTemplate1.Height = 48;
            this.rowTemplate1.Name = "rowTemplate1";
            // 
            // imageCell1
            // 
            this.imageCell1.AutoTransparent = true;
            this.imageCell1.CellSource.ColumnIndex = 0;
            this.imageCell1.DesignName = "imageCell1";
            this.imageCell1.ImageList = this.imgMain;
            this.imageCell1.Location = new System.Drawing.Point(0, 0);
            this.imageCell1.Size = new System.Drawing.Size(16, 16);
            // 
            // imgMain
            // 
            this.imgMain.ImageSize = new System.Drawing.Size(12, 12);
            // 
            // textCell1
            // 
            this.textCell1.CellSource.ColumnIndex = 1;
            this.textCell1.DesignName = "textCell1";
            this.textCell1.FormatString = "Nr dok: {0}";
            this.textCell1.Location = new System.Drawing.Point(16, 0);
            this.textCell1.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell2
            // 
            this.textCell2.Alignment = Resco.Controls.AdvancedList.Alignment.BottomLeft;
            this.textCell2.CellSource.ColumnIndex = 2;
            this.textCell2.DesignName = "textCell2";
            this.textCell2.FormatString = "Data wyst.: {0:dd-MM-yyyy}";
            this.textCell2.Location = new System.Drawing.Point(0, 16);
            this.textCell2.Size = new System.Drawing.Size(120, 16);
            // 
            // textCell3
            // 
            this.textCell3.CellSource.ColumnIndex = 3;
            this.textCell3.DesignName = "textCell3";
            this.textCell3.FormatString = "Należn.: {0:0.00}";
            this.textCell3.Location = new System.Drawing.Point(130, 16);
            this.textCell3.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell4
            // 
            this.textCell4.Alignment = Resco.Controls.AdvancedList.Alignment.BottomLeft;
            this.textCell4.CellSource.ColumnIndex = 4;
            this.textCell4.DesignName = "textCell4";
            this.textCell4.FormatString = "Term. płat.: {0:dd-MM-yyyy}";
            this.textCell4.Location = new System.Drawing.Point(0, 32);
            this.textCell4.Size = new System.Drawing.Size(120, 16);
            // 
            // textCell5
            // 
            this.textCell5.CellSource.ColumnIndex = 5;
            this.textCell5.DesignName = "textCell5";
            this.textCell5.FormatString = "Zobow.: {0:0.00}";
            this.textCell5.Location = new System.Drawing.Point(130, 32);
            this.textCell5.Size = new System.Drawing.Size(-1, 16);
            // 
            // rowTemplate2
            // 
            this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.rowTemplate2.CellTemplates.Add(this.imageCell2);
            this.rowTemplate2.CellTemplates.Add(this.textCell6);
            this.rowTemplate2.CellTemplates.Add(this.textCell7);
            this.rowTemplate2.CellTemplates.Add(this.textCell8);
            this.rowTemplate2.CellTemplates.Add(this.textCell9);
            this.rowTemplate2.CellTemplates.Add(this.textCell10);
            this.rowTemplate2.ForeColor = System.Drawing.Color.Black;
            this.rowTemplate2.Height = 48;
            this.rowTemplate2.Name = "rowTemplate2";
            // 
            // imageCell2
            // 
            this.imageCell2.AutoTransparent = true;
            this.imageCell2.CellSource.ColumnIndex = 0;
            this.imageCell2.DesignName = "imageCell2";
            this.imageCell2.ImageList = this.imgMain;
            this.imageCell2.Location = new System.Drawing.Point(0, 0);
            this.imageCell2.Size = new System.Drawing.Size(16, 16);
            // 
            // textCell6
            // 
            this.textCell6.CellSource.ColumnIndex = 1;
            this.textCell6.DesignName = "textCell6";
            this.textCell6.FormatString = "Nr dok: {0}";
            this.textCell6.Location = new System.Drawing.Point(16, 0);
            this.textCell6.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell7
            // 
            this.textCell7.Alignment = Resco.Controls.AdvancedList.Alignment.BottomLeft;
            this.textCell7.CellSource.ColumnIndex = 2;
            this.textCell7.DesignName = "textCell7";
            this.textCell7.FormatString = "Data wyst.: {0:dd-MM-yyyy}";
            this.textCell7.Location = new System.Drawing.Point(0, 16);
            this.textCell7.Size = new System.Drawing.Size(120, 16);
            // 
            // textCell8
            // 
            this.textCell8.CellSource.ColumnIndex = 3;
            this.textCell8.DesignName = "textCell8";
            this.textCell8.FormatString = "Należn.: {0:0.00}";
            this.textCell8.Location = new System.Drawing.Point(130, 16);
            this.textCell8.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell9
            // 
            this.textCell9.Alignment = Resco.Controls.AdvancedList.Alignment.BottomLeft;
            this.textCell9.CellSource.ColumnIndex = 4;
            this.textCell9.DesignName = "textCell9";
            this.textCell9.FormatString = "Term. płat.: {0:dd-MM-yyyy}";
            this.textCell9.Location = new System.Drawing.Point(0, 32);
            this.textCell9.Size = new System.Drawing.Size(120, 16);
            // 
            // textCell10
            // 
            this.textCell10.CellSource.ColumnIndex = 5;
            this.textCell10.DesignName = "textCell10";
            this.textCell10.FormatString = "Zobow.: {0:0.00}";
            this.textCell10.Location = new System.Drawing.Point(130, 32);
            this.textCell10.Size = new System.Drawing.Size(-1, 16);
            // 
            // row_Header
            // 
            this.row_Header.BackColor = System.Drawing.Color.LightGray;
            this.row_Header.CellTemplates.Add(this.textCell11);
            this.row_Header.CellTemplates.Add(this.textCell12);
            this.row_Header.ForeColor = System.Drawing.Color.Black;
            this.row_Header.Height = 32;
            this.row_Header.Name = "row_Header";
            // 
            // textCell11
            // 
            this.textCell11.DesignName = "textCell11";
            this.textCell11.Location = new System.Drawing.Point(0, 0);
            this.textCell11.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell12
            // 
            this.textCell12.DesignName = "textCell12";
            this.textCell12.Location = new System.Drawing.Point(0, 16);
            this.textCell12.Size = new System.Drawing.Size(-1, 16);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "ColumnHeader";
            this.columnHeader5.Width = 60;
            // 
            // advMain
            // 
            this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.advMain.DataRows.Clear();
            this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advMain.FooterRow = new Resco.Controls.AdvancedList.HeaderRow(3, new string[0]);
            this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(2, new string[] {
            resources.GetString("advMain.HeaderRow"),
            resources.GetString("advMain.HeaderRow1")});
            this.advMain.Location = new System.Drawing.Point(0, 0);
            this.advMain.Name = "advMain";
            this.advMain.SelectedTemplateIndex = 1;
            this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.One;
            this.advMain.ShowFooter = true;
            this.advMain.ShowHeader = true;
            this.advMain.Size = new System.Drawing.Size(242, 295);
            this.advMain.TabIndex = 2;
            this.advMain.Templates.Add(this.rowTemplate1);
            this.advMain.Templates.Add(this.rowTemplate2);
            this.advMain.Templates.Add(this.row_Header);
            this.advMain.Templates.Add(this.row_Footer);
            this.advMain.RowSelect += new Resco.Controls.AdvancedList.RowEventHandler(this.advMain_RowSelect);
            // 
            // row_Footer
            // 
            this.row_Footer.BackColor = System.Drawing.Color.LightGray;
            this.row_Footer.CellTemplates.Add(this.sum_Naleznosc);
            this.row_Footer.CellTemplates.Add(this.sum_Zobowiazanie);
            this.row_Footer.GradientBackColor = new Resco.Controls.AdvancedList.GradientColor(System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, Resco.Controls.AdvancedList.FillDirection.Vertical);
            this.row_Footer.Height = 32;
            this.row_Footer.Name = "row_Footer";
            // 
            // sum_Naleznosc
            // 
            this.sum_Naleznosc.DesignName = "sum_Naleznosc";
            this.sum_Naleznosc.FormatString = "Należność: {0:0.00} zł";
            this.sum_Naleznosc.Location = new System.Drawing.Point(0, 16);
            this.sum_Naleznosc.Name = "sum_Naleznosc";
            this.sum_Naleznosc.Size = new System.Drawing.Size(-1, 16);
            // 
            // sum_Zobowiazanie
            // 
            this.sum_Zobowiazanie.DesignName = "sum_Zobowiazanie";
            this.sum_Zobowiazanie.FormatString = "Zobowiązanie: {0:0.00} zł";
            this.sum_Zobowiazanie.Location = new System.Drawing.Point(0, 0);
            this.sum_Zobowiazanie.Name = "sum_Zobowiazanie";
            this.sum_Zobowiazanie.Size = new System.Drawing.Size(-1, 16);
            // 
            // tbrMain
            // 
            this.tbrMain.Buttons.Add(this.tbrClose);
            this.tbrMain.Buttons.Add(this.tbrSep1);
            this.tbrMain.Buttons.Add(this.tbrKP);
            this.tbrMain.Name = "tbrMain";
            this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
            // 
            // tbrSep1
            // 
            this.tbrSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // FRoz
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(242, 295);
            this.ControlBox = false;
            this.Controls.Add(this.advMain);
            this.Controls.Add(this.tbrMain);
            this.Name = "FRoz";
            this.Text = "Ładowanie...";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FRoz_Closing);
            this.ResumeLayout(false);

		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        /// <summary>
        /// Empty until a row drawn with template 1 is selected, and reset to empty by a row on
        /// template 0.
        /// </summary>
        private string DocNr="";

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null stays null.
        /// </summary>
        private static string Esc(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

		public FRoz()
		{
			InitializeComponent();

            // A client area up to the designed 242 pixels wide (240 on the device's screen) counts
            // as scale 1. A wider one gives 2, and that value is also published to COptions.AppScale.
            int scale = (this.ClientSize.Width <= 242)? 1:2;
            COptions.AppScale = scale;

            if(scale != 1)
            {
                // At scale 2 the row icons grow from 12 to 32 pixels.
                imgMain.ImageSize = new Size(32,32);
            }

            // Order matters: the image cells read query column 0, which is 0 or 1, and use it as
            // the index into this list.
            imgMain.Images.Add(CTools.GetIcon("BListC0"));
            imgMain.Images.Add(CTools.GetIcon("BListC1"));
            // ToolBar ImageList
            ImageList _imgToolbar = new ImageList();
            if (scale != 1)
            {
                _imgToolbar.ImageSize = new Size(32, 32);
            }
            _imgToolbar.Images.Add(CTools.GetIcon("BCancel"));   
            _imgToolbar.Images.Add(CTools.GetIcon("BAdd"));
            tbrMain.ImageList = _imgToolbar;
            // Indexes follow the order the icons were added above.
            tbrClose.ImageIndex=0;
            tbrKP.ImageIndex=1;
		}

		#region Load

		public void LoadDoc( string kodCst)
		{
            this.Text = "Rozliczenia";
            KodCst=kodCst;

			PopulateList();

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}
        #endregion Load
		#region PopulateList

        public void PopulateList()
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            
            // Column order matches the cell templates' ColumnIndex 0 to 5. Only rows whose balance
            // is not fully settled and whose NrOdw is empty are listed; e.g. Saldo 100 and Rozl 40
            // give icon 1 and are listed, while Saldo 50 and Rozl 50 are left out.
            advMain.DbConnector.Command = CBase.GetSqlCmd("SELECT CASE WHEN (Saldo > Rozl) THEN 1 ELSE 0 END,DocNr,DtaWyst,Saldo,DtaTerm,Rozl FROM Roz WHERE Kod='" + Esc(KodCst) + "' AND (Saldo-Rozl)<> 0 AND NrOdw =''");

            advMain.Reload();
            advMain.HeaderRow[0] = "Klient: " + KodCst;
            advMain.HeaderRow[1] = "Nazwa: " + CBase.GetRecordStr("SELECT Nazwa FROM Cst WHERE Kod='" + Esc(KodCst) +"'");
            PopulateSum(KodCst);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        #endregion PopulateList

        /// <summary>
        /// oblicza sume naleznosci (+) i zobowiazan (-) 
        /// na podstawie powiazanych z klientem rozliczen
        /// </summary>
        /// <param name="knt">klient</param>
        public void PopulateSum(string knt)
        {
            // Both sums start at 0 and stay 0 if a query or conversion throws, since the catch
            // blocks swallow the error.
            decimal[] _val = new decimal[2];
            _val[0] = 0;
            _val[1] = 0;

            try
            {
                // Total Saldo for the customer minus the Saldo on rows that carry an NrOdw; e.g.
                // 500 in all with 120 on such rows gives 380.
                _val[0] = CTools.GetDecimal( CBase.GetRecordStr("SELECT SUM(Saldo) FROM Roz WHERE Kod='" + Esc(KodCst) + "'")) - CTools.GetDecimal(CBase.GetRecordStr("SELECT SUM(Saldo) FROM Roz WHERE NrOdw !='' AND Kod='" + Esc(knt) + "'"));
            }
            catch
            {
            }

            try
            {
                // Same subtraction applied to the Rozl column.
                _val[1] = CTools.GetDecimal(CBase.GetRecordStr("SELECT SUM(Rozl) FROM Roz WHERE Kod='" + Esc(KodCst) + "'")) - CTools.GetDecimal(CBase.GetRecordStr("SELECT SUM(Rozl) FROM Roz WHERE NrOdw !='' AND Kod='" + Esc(knt) + "'"));
            }
            catch
            {
            }

            advMain.FooterRow.SetData(_val);
        }

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are matched by position: 0 is close, 1 the separator, 2 the KP button.
			switch(tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0: //wyjdz
                    this.Hide();
                    // Refreshes the list on XCst.frm after this form is hidden.
                    XCst.frm.PopulateList();
                    break;
                case 2: //kp
                    string _pytanie;
                    string _rozliczone="0.00";
                    string _kodCst;
                    int _typ=0;

                    Resco.Controls.AdvancedList.Row _r = advMain.SelectedRow;
                    // Without a selected row the button does nothing.
                    if (_r != null)
                    {
                        _typ= CBase.GetRecordInt("SELECT DocTyp FROM DOC WHERE DocNr='" + Esc(DocNr) + "'");
                        // Type 4 asks about a KW and sums Rozl over rows whose NrOdw is this
                        // document; any other type asks about a KP and sums Saldo instead.
                        if(_typ==4)
                        {//KW
                            _rozliczone = CBase.GetRecordStr("SELECT SUM(Rozl) FROM Roz WHERE NrOdw='" + Esc(DocNr) + "'");
                            _pytanie = "Wystawić KW?";
                        }
                        else
                        {
                            _pytanie = "Wystawić KP?";
                            _rozliczone = CBase.GetRecordStr("SELECT SUM(Saldo) FROM Roz WHERE NrOdw='" + Esc(DocNr) + "'");
                        }

                        if (DialogResult.Yes == CMessages.MessageYesNo(_pytanie))
                        {   
                            _kodCst=CBase.GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='" + Esc(DocNr) + "'");
                                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                // The customer comes from the Doc record, not from KodCst, and the
                                // settled sum is passed as the string the query returned.
                                XKpw.frm.LoadDoc(_kodCst, DocNr, CBase.BruttoDoc(DocNr),_typ,_rozliczone);
                                XKpw.frm.Show();
                        }
                    }
					break;
				default:
					break;
			}	
		}
        #region Event Handlers
        private void FRoz_Closing( object sender, CancelEventArgs e )
		{
            // Cancelling the close keeps the form and its loaded data for later use.
            e.Cancel = true;
            this.Hide();
		}

        #endregion Event Handlers

        private void advMain_RowSelect(object sender, Resco.Controls.AdvancedList.RowEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Template 0 clears the document number; template 1 takes it from data column 1, the
            // DocNr column of the list query. Any other template leaves DocNr unchanged.
            switch (e.DataRow.CurrentTemplateIndex)
            {
                case 0:
                    DocNr="";
                    break;
                case 1:
                    DocNr = e.DataRow[1].ToString();
                    break;
            }
        
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
	}
}
