/*
 * Shows a contact picker listing customers that have an e-mail address. On OK it can copy the
 * selected address into the To box of the form held by XEml. The form is built once and reused,
 * because closing is cancelled and turned into Hide. A caller constructs it and then calls
 * LoadDoc, which stores the target flag and runs PopulateList to reload the list from the
 * database. The constructor leaves the wait cursor on until LoadDoc resets it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using System.Text;


namespace Pocket_Seller
{
    public class FAdr : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ToolBar tbrMain;
        private System.Windows.Forms.ToolBarButton tbrClose;
        /// <summary>
        /// Set by LoadDoc; OK writes the address into XEml.frm.txtTo only when this is 0.
        /// </summary>
        private int adrTo;

        private Resco.Controls.AdvancedList.AdvancedList advMain;
        private System.Windows.Forms.PictureBox picLine1;
        private System.Windows.Forms.Label lblMain;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
        private Resco.Controls.AdvancedList.TextCell textCell1;
        private Resco.Controls.AdvancedList.TextCell textCell2;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
        private Resco.Controls.AdvancedList.TextCell textCell3;
        private Resco.Controls.AdvancedList.TextCell textCell4;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate3;
        private Resco.Controls.AdvancedList.TextCell textCell5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolBarButton tbrOK;

        /// <summary>
        /// The cell column names must match the aliases in PopulateList's query, and the button
        /// order fixes the indexes tbrMain_ButtonClick switches on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FAdr));
            this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
            this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
            this.rowTemplate3 = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrOK = new System.Windows.Forms.ToolBarButton();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
            this.picLine1 = new System.Windows.Forms.PictureBox();
            this.lblMain = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rowTemplate1
            // 
            this.rowTemplate1.BackColor = System.Drawing.Color.White;
            this.rowTemplate1.CellTemplates.Add(this.textCell1);
            this.rowTemplate1.CellTemplates.Add(this.textCell2);
            this.rowTemplate1.Height = 32;
            this.rowTemplate1.Name = "rowTemplate1";
            // 
            // textCell1
            // 
            this.textCell1.CellSource.ColumnName = "FileAs";
            this.textCell1.Location = new System.Drawing.Point(0, 0);
            this.textCell1.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell2
            // 
            this.textCell2.CellSource.ColumnName = "Email1Address";
            this.textCell2.Location = new System.Drawing.Point(0, 16);
            this.textCell2.Size = new System.Drawing.Size(-1, 16);
            // 
            // rowTemplate2
            // 
            this.rowTemplate2.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.rowTemplate2.CellTemplates.Add(this.textCell3);
            this.rowTemplate2.CellTemplates.Add(this.textCell4);
            this.rowTemplate2.Height = 32;
            this.rowTemplate2.Name = "rowTemplate2";
            // 
            // textCell3
            // 
            this.textCell3.CellSource.ColumnName = "FileAs";
            this.textCell3.Location = new System.Drawing.Point(0, 0);
            this.textCell3.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell4
            // 
            this.textCell4.CellSource.ColumnName = "Email1Address";
            this.textCell4.Location = new System.Drawing.Point(0, 16);
            this.textCell4.Size = new System.Drawing.Size(-1, 16);
            // 
            // rowTemplate3
            // 
            this.rowTemplate3.BackColor = SystemColors.Control;
            this.rowTemplate3.CellTemplates.Add(this.textCell5);
            this.rowTemplate3.Name = "rowTemplate3";
            // 
            // textCell5
            // 
            this.textCell5.Location = new System.Drawing.Point(0, 0);
            this.textCell5.Name = "Kontakty";
            this.textCell5.Size = new System.Drawing.Size(-1, 16);
            // 
            // tbrMain
            // 
            this.tbrMain.Buttons.Add(this.tbrOK);
            this.tbrMain.Buttons.Add(this.tbrClose);
            this.tbrMain.Name = "tbrMain";
            this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
            // 
            // advMain
            // 
            this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.advMain.DataRows.Clear();
            this.advMain.DataSource = null;
            this.advMain.DelayLoad = true;
            this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(2, new string[] {
        ((string)(resources.GetString("advMain.HeaderRow")))});
            this.advMain.Location = new System.Drawing.Point(0, 36);
            this.advMain.Name = "advMain";
            this.advMain.SelectedTemplateIndex = 1;
            this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.MultiFlag;
            this.advMain.ShowHeader = true;
            this.advMain.Size = new System.Drawing.Size(242, 232);
            this.advMain.TabIndex = 2;
            this.advMain.Templates.Add(this.rowTemplate1);
            this.advMain.Templates.Add(this.rowTemplate2);
            this.advMain.Templates.Add(this.rowTemplate3);
            // 
            // picLine1
            // 
            this.picLine1.Location = new System.Drawing.Point(4, 18);
            this.picLine1.Name = "picLine1";
            this.picLine1.Size = new System.Drawing.Size(230, 10);
            // 
            // lblMain
            // 
            this.lblMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblMain.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblMain.Location = new System.Drawing.Point(3, 0);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(220, 16);
            this.lblMain.Text = "Kontakty";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picLine1);
            this.panel1.Controls.Add(this.lblMain);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 36);
            // 
            // FAdr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(242, 268);
            this.ControlBox = false;
            this.Controls.Add(this.advMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbrMain);
            this.Name = "FAdr";
            this.Text = "Ładowanie...";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FAdr_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public FAdr()
        {
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            // Any client width other than exactly 240 selects scale 2, which also sets the toolbar
            // icons to 32x32.
            int appScale = ((ClientSize.Width == 240) ? 1 : 2);
            COptions.AppScale = appScale;
            picLine1.Image = CTools.GetBitmap("BLine0");
            System.Windows.Forms.ImageList imagesGrid = new System.Windows.Forms.ImageList();
            if (appScale == 2)
            {
                imagesGrid.ImageSize = new System.Drawing.Size(32, 32);
            }
            imagesGrid.Images.Add(CTools.GetIcon("BOK"));
            imagesGrid.Images.Add(CTools.GetIcon("BCancel"));
            tbrMain.ImageList = imagesGrid;
            // These indexes follow the order in which the icons were added above.
            tbrOK.ImageIndex = 0;
            tbrClose.ImageIndex = 1;
        }

        public void LoadDoc(int adrTo)
        {
            this.adrTo = adrTo;
            this.Text = "Kontakty";

            PopulateList();
            Cursor.Current = Cursors.Default;
        }

        private void PopulateList()
        {
            Cursor.Current = Cursors.WaitCursor;
            // The contacts are the customers that have an e-mail address, under the column names
            // the cells and the OK button read.
            advMain.DbConnector.Command = CBase.GetSqlCmd("SELECT Nazwa AS FileAs, Email AS Email1Address FROM Cst WHERE Email <> '' ORDER BY Nazwa");
            advMain.Reload();
            Cursor.Current = Cursors.Default;
        }

        private void tbrMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            int index = tbrMain.Buttons.IndexOf(e.Button);
            switch (index)
            {
                case 0:
                    Row row = advMain.SelectedRow;
                    // With nothing selected the form stays open and shows a message instead.
                    if (row != null)
                    {
                        if (adrTo == 0)
                        {
                            XEml.frm.txtTo.Text = row["Email1Address"].ToString();
                        }
                        Hide();
                        break;
                    }
                    CMessages.MessageOk("Wybierz pozycję!");
                    break;
                case 1:
                    Hide();
                    break;
            }
        }

        private void FAdr_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the instance alive so it can be shown again.
            e.Cancel = true;
            Hide();
        }
    }

}
