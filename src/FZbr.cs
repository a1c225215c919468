/*
 * Lists the documents with DocTyp 0 in a date range, optionally for one customer, and merges the
 * marked ones into a new document. LoadDoc fills the customer combo and then the list, and any
 * change to a date or the customer reloads the list and clears the marks. Context-menu commands
 * keep the marked rows' DocNr values in selDoc. The OK button opens XDoc.frm for a new document
 * and copies every position of the marked documents into it, summing quantities of identical
 * lines. Closing only hides the form, so the same instance can be loaded again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Text;

namespace Pocket_Seller
{
    public class FZbr : System.Windows.Forms.Form
    {

        #region Members
        /// <summary>
        /// False until the first LoadDoc finishes, so the SelectedIndex set while PopulateCst fills
        /// the combo does not reload the list before the filters are ready.
        /// </summary>
        bool isLoaded = false;
        private System.Windows.Forms.ToolBar tbrMain;
        private System.Windows.Forms.ToolBarButton tbrClose;
        private System.Windows.Forms.PictureBox picLine1;
        private System.Windows.Forms.Label lblMain;
        private System.Windows.Forms.DateTimePicker dateOd;
        private System.Windows.Forms.Label lbl1;
        private System.Windows.Forms.DateTimePicker dateDo;
        private System.Windows.Forms.Label label1;
        private Resco.Controls.AdvancedList.AdvancedList advMain;
        private System.Windows.Forms.ComboBox comboCst;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenu contextMain;
        private System.Windows.Forms.MenuItem menuSelect;
        private System.Windows.Forms.MenuItem menuUnselect;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuSelectAll;
        private System.Windows.Forms.MenuItem menuUnselectAll;
        private System.Windows.Forms.ImageList imgMain;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
        private Resco.Controls.AdvancedList.ImageCell imageCell1;
        private Resco.Controls.AdvancedList.TextCell textCell1;
        private Resco.Controls.AdvancedList.TextCell textCell2;
        private Resco.Controls.AdvancedList.TextCell textCell3;
        private Resco.Controls.AdvancedList.TextCell textCell4;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
        private Resco.Controls.AdvancedList.ImageCell imageCell2;
        private Resco.Controls.AdvancedList.TextCell textCell5;
        private Resco.Controls.AdvancedList.TextCell textCell6;
        private Resco.Controls.AdvancedList.TextCell textCell7;
        private Resco.Controls.AdvancedList.TextCell textCell8;
        private Resco.Controls.AdvancedList.TextCell textCell9;
        private Resco.Controls.AdvancedList.TextCell textCell10;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolBarButton tbrOK;
        /// <summary>
        /// DocNrs of rows whose column 0 is 0.
        /// </summary>
        private ArrayList selDoc = new ArrayList();
        #endregion

        #region Constructor
        public FZbr()
        {
            // The wait cursor stays on after construction and is put back to default at the end of
            // LoadDoc.
            Cursor.Current = Cursors.WaitCursor;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            //Scale
            //
            dateOd.Value = DateTime.Today;
            // Both pickers start on today, so the first list covers one day. Their handlers are
            // not gated by isLoaded, so each change of value here reloads the list.
            dateDo.Value = dateOd.Value;
            // A client area up to the designed 242 pixels wide (240 on the device's screen) gives
            // scale 1. A wider one gives 2, which doubles the icons from 16 to 32 pixels.
            int scale = (this.ClientSize.Width <= 242) ? 1 : 2;
            COptions.AppScale = scale;
            picLine1.Image = CTools.GetBitmap("BLine0");
            if (scale == 2)
            {
                imgMain.ImageSize = new Size(32, 32);
            }
            // imgMain holds one icon at index 0, which the image cells of both row templates draw
            // from.
            imgMain.Images.Add(CTools.GetIcon("BListB1"));
            ImageList imgButtons = new ImageList();
            if (scale == 2)
            {
                imgButtons.ImageSize = new Size(32, 32);
            }
            imgButtons.Images.Add(CTools.GetIcon("BOK"));
            imgButtons.Images.Add(CTools.GetIcon("BCancel"));
            // The images are added in the same order as the toolbar's buttons, so OK gets index 0
            // and Close gets index 1. tbrMain_ButtonClick switches on those same button indexes.
            tbrMain.ImageList = imgButtons;
            tbrOK.ImageIndex = 0;
            tbrClose.ImageIndex = 1;
        }
        #endregion

        #region Load Doc Method
        /// <summary>
        /// Meant to be called each time the form is opened. It replaces the designer's loading
        /// caption, drops old marks and refills the filters before the list, because PopulateList
        /// reads comboCst.
        /// </summary>
        public void LoadDoc()
        {
            this.Text = "Faktura zbiorcza";
            selDoc.Clear();
            PopulateCst();
            PopulateList();
            isLoaded = true;
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Populate Methods
        private void PopulateCst()
        {
            comboCst.Items.Clear();
            // Index 0 is the no-filter entry. PopulateList adds a customer condition only when
            // SelectedIndex is above 0.
            comboCst.Items.Add("--- Wszyscy ---");
            SqlCeDataReader dr = CBase.ExecuteReader("SELECT Nazwa + Nazwa2 FROM Cst ORDER BY Nazwa");
            while (dr.Read())
            {
                // The names are offered as documents store them in CstName, cut to 40 characters.
                string name = dr[0].ToString();
                if (name.Length > 40) name = name.Substring(0, 40);
                comboCst.Items.Add(name);
            }
            dr.Close();
            comboCst.SelectedIndex = 0;
        }
        private void PopulateList()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Each reload starts with no invoice marked, so one marked before and perhaps no longer
            // listed is not merged.
            selDoc.Clear();
            // Stays empty for the no-filter entry, so the WHERE clause then starts directly with
            // the DocTyp condition.
            string cst = "";
            if (comboCst.SelectedIndex > 0)
            {
                // Each apostrophe in the name is doubled so the SQL literal stays closed. For
                // example, a name with one apostrophe reaches the query with two.
                cst = string.Format("CstName='{0}' AND ", comboCst.Text.Replace("'", "''"));
            }
            // The query is handed to the list's DbConnector, and Reload below runs it and rebuilds
            // the rows.
            advMain.DbConnector.Command = CBase.GetSqlCmd("SELECT * FROM Doc WHERE " 
                + cst + "DocTyp=0 AND DocDta " + CTools.GetBetweenDate(dateOd.Value, dateDo.Value) + " ORDER BY DocDta ASC");
            // Errors are shown to the user and not rethrown, so the cursor below is restored even
            // when the reload fails.
            try
            {
                advMain.Reload();
            }
            catch (SqlCeException ex) { CErr.ShowSqlErr(ex); }
            catch (Exception ex) { CErr.ShowStdErr(ex); }
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Event Handlers
        private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            switch (tbrMain.Buttons.IndexOf(e.Button))
            {
                case 0:
                    // The confirmation comes before the check for marked documents, so an empty
                    // selection still asks first and then shows an error.
                    if (CMessages.MessageYesNo("Wystawić fakture zbiorczą?") == DialogResult.Yes)
                    {
                        if (selDoc.Count > 0)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            // DocId and DocNr are read right after this call, so they are the
                            // values XDoc.frm holds once it is loaded for a new document.
                            XDoc.frm.LoadDoc(0, "", CEnums.EnumOpStatus.ADD);
                            int docIdOut=XDoc.frm.DocId;
                            string docNrOut = XDoc.frm.DocNr;
                            // The command starts without text. Parameters are added in the loop,
                            // and the SQL is set only once the IN list is complete.
                            SqlCeCommand cmdPos = CBase.GetSqlCmd("");
                            string strDoc = "WHERE DocNr IN (";
                            for (int i = 0; i < selDoc.Count; i++)
                             {
                                 strDoc = strDoc + "@Nr" + i + ",";
                                 cmdPos.Parameters.AddWithValue("@Nr" + i, selDoc[i]);
                             }
                             // Drops the trailing comma. For two marked invoices this gives
                             // "WHERE DocNr IN (@Nr0,@Nr1)". This branch only runs when selDoc is
                             // not empty, so the list is never "()".
                             strDoc = strDoc.TrimEnd(',') + ")";
                            // Positions from all marked documents are merged. Rows that match on
                            // code, name, Sww, unit, VAT, net price and discount become one line
                            // with summed quantity. For example, 2 and 3 of one product at the
                            // same price and discount give one line of 5. A different discount
                            // keeps the lines separate.
                            string sql = "SELECT Kod,Nazwa,Sww,Jm,Vat,Netto,Rabat,SUM(Ilosc) AS Sum_Ilosc FROM Pos " + strDoc + " GROUP BY Kod,Nazwa,Sww,Jm,Vat,Netto,Rabat ORDER BY Nazwa";
                            cmdPos.CommandText = sql;
                            SqlCeDataReader drPos = cmdPos.ExecuteReader();
                            while (drPos.Read())
                            {
                                // Text fields go through GetProperString and numbers through
                                // GetDecimalSql, because the INSERT below builds them into the SQL
                                // as literals.
                                string prodKod = CTools.GetProperString(drPos["Kod"].ToString());    
                                string prodName = CTools.GetProperString(drPos["Nazwa"].ToString());
                                string prodSww = CTools.GetProperString(drPos["Sww"].ToString());
                                string prodJm = CTools.GetProperString(drPos["Jm"].ToString());
                                string prodNetto = CTools.GetDecimalSql(drPos["Netto"].ToString());
                                string prodVat = CTools.GetDecimalSql(drPos["Vat"].ToString());
                                string prodRabat = CTools.GetDecimalSql(drPos["Rabat"].ToString());
                                string prodIlosc = CTools.GetDecimalSql(drPos["Sum_Ilosc"].ToString());
                                // Each merged line is inserted under the new document's DocNr and
                                // DocId, which were read from XDoc.frm above.
                                StringBuilder builder = new StringBuilder("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Rabat,Vat,Netto) VALUES (");
                                builder.Append("'" + docNrOut + "',");
                                builder.Append(docIdOut.ToString() + ",'");
                                builder.Append(prodKod + "','");
                                builder.Append(prodName + "','");
                                builder.Append(prodSww + "','");
                                builder.Append(prodJm + "',");
                                builder.Append(prodIlosc + ",");
                                builder.Append(prodRabat + ",");
                                builder.Append(prodVat + ",");
                                builder.Append(prodNetto + ")");
                                CBase.ExecuteSql(builder.ToString());
                            }
                            drPos.Close();
                            // XDoc.frm is refreshed and shown only after every insert has run and
                            // the reader is closed.
                            this.Hide();
                            XDoc.frm.PopulatePos();
                            XDoc.frm.Show();
                         
                        }
                        else
                        {
                            CMessages.MessageError("Wybierz faktury!");
                        }
              
                    }
                    break;
                case 1:
                    // Cancel only hides the form. The marks stay until the next LoadDoc or list
                    // reload.
                    this.Hide();
                      break; 
            }
        }

        private void FZbr_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps this instance from being disposed, so it can be shown and
            // loaded again.
            e.Cancel = true;
            this.Hide();
        }

        private void dateOd_ValueChanged(object sender, System.EventArgs e)
        {
            PopulateList();
        }

        private void dateDo_ValueChanged(object sender, System.EventArgs e)
        {
            PopulateList();
        }

        private void comboCst_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isLoaded)
            {
                PopulateList();
            }
        }

        private void menuSelect_Click(object sender, System.EventArgs e)
        {
            Resco.Controls.AdvancedList.Row row = advMain.SelectedRow;
            if (row != null)
            {
                // A column 0 value of 0 marks the row. The Contains check keeps each DocNr in
                // selDoc only once, even if Zaznacz is chosen twice.
                row[0] = 0;
                if (!selDoc.Contains(row["DocNr"]))
                {
                    selDoc.Add(row["DocNr"]);
                }
            }
        }

        private void menuUnselect_Click(object sender, System.EventArgs e)
        {
            Resco.Controls.AdvancedList.Row row = advMain.SelectedRow;
            if (row != null)
            {
                // A value of -1 unmarks the row. ArrayList.Remove does nothing when the DocNr was
                // never added.
                row[0] = -1;
                selDoc.Remove(row["DocNr"]);
            }
        }

        private void menuSelectAll_Click(object sender, System.EventArgs e)
        {

            foreach (Resco.Controls.AdvancedList.Row row in advMain.DataRows)
            {
                // Only rows not already in selDoc are added, so selDoc gets no duplicate ids.
                if (!selDoc.Contains(row["DocNr"]))
                {
                    selDoc.Add(row["DocNr"]);
                }
                row[0] = 0;
            }
        }
        private void menuUnselectAll_Click(object sender, System.EventArgs e)
        {
            foreach (Resco.Controls.AdvancedList.Row row in advMain.DataRows)
            {
                // Only rows marked with 0 have their DocNr removed. Every row is then set to -1,
                // including rows that were not marked.
                if (int.Parse(row[0].ToString()) == 0)
                {
                    selDoc.Remove(row["DocNr"]);
                }
                row[0] = -1;
            }
        }

        #endregion

        #region Dispose method
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Visible Methods
        /// <summary>
        /// The filter panel is docked at the top and the list fills the rest. rowTemplate2 is the
        /// template for the selected row and adds the customer and notes lines. The zero-sized
        /// DocId cells are not visible.
        /// </summary>
        private void InitializeComponent()
        {     
            this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
            this.imageCell1 = new Resco.Controls.AdvancedList.ImageCell();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
            this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
            this.imageCell2 = new Resco.Controls.AdvancedList.ImageCell();
            this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell6 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell7 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell8 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell9 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell10 = new Resco.Controls.AdvancedList.TextCell();
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrOK = new System.Windows.Forms.ToolBarButton();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.picLine1 = new System.Windows.Forms.PictureBox();
            this.lblMain = new System.Windows.Forms.Label();
            this.dateOd = new System.Windows.Forms.DateTimePicker();
            this.lbl1 = new System.Windows.Forms.Label();
            this.dateDo = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
            this.contextMain = new System.Windows.Forms.ContextMenu();
            this.menuSelect = new System.Windows.Forms.MenuItem();
            this.menuUnselect = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuSelectAll = new System.Windows.Forms.MenuItem();
            this.menuUnselectAll = new System.Windows.Forms.MenuItem();
            this.comboCst = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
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
            this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
            this.rowTemplate1.Name = "rowTemplate1";
            //
            // imageCell1
            //
            this.imageCell1.AutoResize = true;
            this.imageCell1.AutoTransparent = true;
            this.imageCell1.DesignName = "imageCell1";
            this.imageCell1.ImageList = this.imgMain;
            this.imageCell1.Location = new System.Drawing.Point(0, 0);
            this.imageCell1.Name = "Select";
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
            this.textCell1.Name = "DocNr";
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
            // textCell4
            //
            this.textCell4.CellSource.ColumnName = "DocId";
            this.textCell4.DesignName = "textCell4";
            this.textCell4.Location = new System.Drawing.Point(0, 0);
            this.textCell4.Name = "DocId";
            this.textCell4.Size = new System.Drawing.Size(0, 0);
            //
            // rowTemplate2
            //
            this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            this.rowTemplate2.CellTemplates.Add(this.imageCell2);
            this.rowTemplate2.CellTemplates.Add(this.textCell5);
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
            this.imageCell2.AutoResize = true;
            this.imageCell2.AutoTransparent = true;
            this.imageCell2.DesignName = "imageCell2";
            this.imageCell2.ImageList = this.imgMain;
            this.imageCell2.Location = new System.Drawing.Point(0, 0);
            this.imageCell2.Name = "Select";
            this.imageCell2.Size = new System.Drawing.Size(16, 16);
            //
            // textCell5
            //
            this.textCell5.CellSource.ColumnName = "DocNr";
            this.textCell5.DesignName = "textCell5";
            this.textCell5.Location = new System.Drawing.Point(16, 0);
            this.textCell5.Name = "DocNr";
            this.textCell5.Size = new System.Drawing.Size(96, 16);
            //
            // textCell6
            //
            this.textCell6.CellSource.ColumnName = "Cst";
            this.textCell6.DesignName = "textCell6";
            this.textCell6.Location = new System.Drawing.Point(112, 0);
            this.textCell6.Size = new System.Drawing.Size(53, 16);
            //
            // textCell7
            //
            this.textCell7.CellSource.ColumnName = "DocDta";
            this.textCell7.DesignName = "textCell7";
            this.textCell7.FormatString = "{0:dd-MM-yyyy}";
            this.textCell7.Location = new System.Drawing.Point(165, 0);
            this.textCell7.Size = new System.Drawing.Size(-1, 16);
            //
            // textCell8
            //
            this.textCell8.CellSource.ColumnName = "CstName";
            this.textCell8.DesignName = "textCell8";
            this.textCell8.FormatString = "Klient: {0}";
            this.textCell8.Location = new System.Drawing.Point(0, 16);
            this.textCell8.Size = new System.Drawing.Size(-1, 16);
            //
            // textCell9
            //
            this.textCell9.CellSource.ColumnName = "Uwagi";
            this.textCell9.DesignName = "textCell9";
            this.textCell9.FormatString = "Uwagi: {0}";
            this.textCell9.Location = new System.Drawing.Point(0, 32);
            this.textCell9.Size = new System.Drawing.Size(-1, 16);
            //
            // textCell10
            //
            this.textCell10.CellSource.ColumnName = "DocId";
            this.textCell10.DesignName = "textCell10";
            this.textCell10.Location = new System.Drawing.Point(0, 0);
            this.textCell10.Name = "DocId";
            this.textCell10.Size = new System.Drawing.Size(0, 0);
            // 
            // tbrMain
            // 
            this.tbrMain.Buttons.Add(this.tbrOK);
            this.tbrMain.Buttons.Add(this.tbrClose);
            this.tbrMain.Name = "tbrMain";
            this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
            // 
            // picLine1
            // 
            this.picLine1.Location = new System.Drawing.Point(5, 18);
            this.picLine1.Name = "picLine1";
            this.picLine1.Size = new System.Drawing.Size(230, 10);
            // 
            // lblMain
            // 
            this.lblMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblMain.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblMain.Location = new System.Drawing.Point(4, 2);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(220, 16);
            this.lblMain.Text = "Faktura zbiorcza";
            // 
            // dateOd
            // 
            this.dateOd.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dateOd.CustomFormat = "dd-MM-yyyy";
            this.dateOd.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dateOd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateOd.Location = new System.Drawing.Point(41, 32);
            this.dateOd.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateOd.Name = "dateOd";
            this.dateOd.Size = new System.Drawing.Size(76, 20);
            this.dateOd.TabIndex = 24;
            this.dateOd.Value = new System.DateTime(2007, 12, 11, 0, 0, 0, 0);
            this.dateOd.ValueChanged += new System.EventHandler(this.dateOd_ValueChanged);
            // 
            // lbl1
            // 
            this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.lbl1.Location = new System.Drawing.Point(6, 35);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(30, 16);
            this.lbl1.Text = "Od:";
            // 
            // dateDo
            // 
            this.dateDo.CalendarFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dateDo.CustomFormat = "dd-MM-yyyy";
            this.dateDo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.dateDo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateDo.Location = new System.Drawing.Point(159, 32);
            this.dateDo.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateDo.Name = "dateDo";
            this.dateDo.Size = new System.Drawing.Size(76, 20);
            this.dateDo.TabIndex = 26;
            this.dateDo.Value = new System.DateTime(2007, 12, 11, 0, 0, 0, 0);
            this.dateDo.ValueChanged += new System.EventHandler(this.dateDo_ValueChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(123, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 16);
            this.label1.Text = "do:";
            // 
            // advMain
            // 
            this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.advMain.ContextMenu = this.contextMain;
            this.advMain.DataRows.Clear();
            this.advMain.DelayLoad = true;
            this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advMain.Location = new System.Drawing.Point(0, 76);
            this.advMain.Name = "advMain";
            this.advMain.SelectedTemplateIndex = 1;
            this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.MultiSimple;
            this.advMain.Size = new System.Drawing.Size(242, 192);
            this.advMain.TabIndex = 29;
            this.advMain.Templates.Add(this.rowTemplate1);
            this.advMain.Templates.Add(this.rowTemplate2);
            // 
            // contextMain
            // 
            this.contextMain.MenuItems.Add(this.menuSelect);
            this.contextMain.MenuItems.Add(this.menuUnselect);
            this.contextMain.MenuItems.Add(this.menuItem3);
            this.contextMain.MenuItems.Add(this.menuSelectAll);
            this.contextMain.MenuItems.Add(this.menuUnselectAll);
            // 
            // menuSelect
            // 
            this.menuSelect.Text = "Zaznacz";
            this.menuSelect.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // menuUnselect
            // 
            this.menuUnselect.Text = "Odznacz";
            this.menuUnselect.Click += new System.EventHandler(this.menuUnselect_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // menuSelectAll
            // 
            this.menuSelectAll.Text = "Zaznacz wszystko";
            this.menuSelectAll.Click += new System.EventHandler(this.menuSelectAll_Click);
            // 
            // menuUnselectAll
            // 
            this.menuUnselectAll.Text = "Odznacz wszystko";
            this.menuUnselectAll.Click += new System.EventHandler(this.menuUnselectAll_Click);
            // 
            // comboCst
            // 
            this.comboCst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCst.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.comboCst.Location = new System.Drawing.Point(41, 54);
            this.comboCst.Name = "comboCst";
            this.comboCst.Size = new System.Drawing.Size(194, 20);
            this.comboCst.TabIndex = 35;
            this.comboCst.SelectedIndexChanged += new System.EventHandler(comboCst_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(1, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 16);
            this.label2.Text = "Klient:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblMain);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.picLine1);
            this.panel1.Controls.Add(this.comboCst);
            this.panel1.Controls.Add(this.lbl1);
            this.panel1.Controls.Add(this.dateOd);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.dateDo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 76);
            // 
            // FZbr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(242, 268);
            this.ControlBox = false;
            this.Controls.Add(this.advMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbrMain);
            this.KeyPreview = true;
            this.Name = "FZbr";
            this.Text = "Ładowanie...";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FZbr_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

       
    }

}
