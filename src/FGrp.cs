/*
 * A form that lists every non-empty article group from Art with its discount from Grp, lets the
 * user store a new discount for the selected group, and copies the chosen group name into
 * XArtAdd.frm.txtGrupa. The constructor builds the controls and the toolbar. LoadDoc then sets the
 * title and fills the list. Selecting a row loads its discount into nudRabat, and the Change
 * button writes that value back and reloads the list. Closing only hides the form, so one instance
 * is reused.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using Resco.Controls.NumericUpDown;

namespace Pocket_Seller
{
    public class FGrp : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ToolBar tbrMain;
        private System.Windows.Forms.ToolBarButton tbrClose;
        private Resco.Controls.AdvancedList.AdvancedList advMain;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
        private Resco.Controls.AdvancedList.TextCell textCell1;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
        private Resco.Controls.AdvancedList.TextCell textCell2;
        private Resco.Controls.AdvancedList.RowTemplate rowTemplate3;
        private Resco.Controls.AdvancedList.TextCell textCell3;
        private Resco.Controls.AdvancedList.TextCell textCell4;
        private Resco.Controls.AdvancedList.TextCell textCell5;
        private Resco.Controls.AdvancedList.TextCell Rabat;
        private Panel panelMarza;
        private Resco.Controls.NumericUpDown.NumericUpDown nudRabat;
        private Label label5;
        private Resco.Controls.OutlookControls.ImageButton buttonChange;
        private ToolBarButton tbrOK;
     
        private void InitializeComponent()
{
	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FGrp));
	this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
	this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
	this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
	this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
	this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
	this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
	this.rowTemplate3 = new Resco.Controls.AdvancedList.RowTemplate();
	this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
	this.Rabat = new Resco.Controls.AdvancedList.TextCell();
	this.tbrMain = new System.Windows.Forms.ToolBar();
	this.tbrOK = new System.Windows.Forms.ToolBarButton();
	this.tbrClose = new System.Windows.Forms.ToolBarButton();
	this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
	this.panelMarza = new System.Windows.Forms.Panel();
	this.buttonChange = new Resco.Controls.OutlookControls.ImageButton();
	this.nudRabat = new Resco.Controls.NumericUpDown.NumericUpDown();
	this.label5 = new System.Windows.Forms.Label();
	this.panelMarza.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.buttonChange)).BeginInit();
	this.SuspendLayout();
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
	this.rowTemplate2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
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
	this.Rabat.Location = new System.Drawing.Point(180, 0);
	this.Rabat.Name = "Rabat";
	this.Rabat.Size = new System.Drawing.Size(-1, 16);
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
	this.advMain.DelayLoad = true;
	this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
	this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(2, new string[] {
															 resources.GetString("advMain.HeaderRow"),
															 resources.GetString("advMain.HeaderRow1")});
	this.advMain.Location = new System.Drawing.Point(0, 27);
	this.advMain.Name = "advMain";
	this.advMain.SelectedTemplateIndex = 1;
	this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.SelectOne;
	this.advMain.ShowHeader = true;
	this.advMain.Size = new System.Drawing.Size(242, 241);
	this.advMain.TabIndex = 2;
	this.advMain.Templates.Add(this.rowTemplate1);
	this.advMain.Templates.Add(this.rowTemplate2);
	this.advMain.Templates.Add(this.rowTemplate3);
	this.advMain.RowSelect += new Resco.Controls.AdvancedList.RowEventHandler(this.advMain_RowSelect);
	// 
	// panelMarza
	// 
	this.panelMarza.Controls.Add(this.buttonChange);
	this.panelMarza.Controls.Add(this.nudRabat);
	this.panelMarza.Controls.Add(this.label5);
	this.panelMarza.Dock = System.Windows.Forms.DockStyle.Top;
	this.panelMarza.Location = new System.Drawing.Point(0, 0);
	this.panelMarza.Name = "panelMarza";
	this.panelMarza.Size = new System.Drawing.Size(242, 27);
	// 
	// buttonChange
	// 
	this.buttonChange.BorderEnabled = true;
	this.buttonChange.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.ButtonRaised;
	this.buttonChange.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
	this.buttonChange.Location = new System.Drawing.Point(182, 3);
	this.buttonChange.Name = "buttonChange";
	this.buttonChange.Size = new System.Drawing.Size(57, 20);
	this.buttonChange.TabIndex = 144;
	this.buttonChange.TextDefault = "Zmień";
	this.buttonChange.VistaButtonInflate = new System.Drawing.Size(-1, -1);
	this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
	// 
	// nudRabat
	// 
	this.nudRabat.DecimalPlaces = 2;
	this.nudRabat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
	this.nudRabat.Location = new System.Drawing.Point(46, 4);
	this.nudRabat.Maximum = new System.Decimal(new int[] {
															 99,
															 0,
															 0,
															 0});
	this.nudRabat.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
	this.nudRabat.Name = "nudRabat";
	this.nudRabat.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
	this.nudRabat.Size = new System.Drawing.Size(68, 20);
	this.nudRabat.TabIndex = 141;
	// 
	// label5
	// 
	this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
	this.label5.Location = new System.Drawing.Point(1, 7);
	this.label5.Name = "label5";
	this.label5.Size = new System.Drawing.Size(39, 14);
	this.label5.Text = "Rabat:";
	// 
	// FGrp
	// 
	this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
	this.ClientSize = new System.Drawing.Size(242, 268);
	this.ControlBox = false;
	this.Controls.Add(this.advMain);
	this.Controls.Add(this.panelMarza);
	this.Controls.Add(this.tbrMain);
	this.Name = "FGrp";
	this.Text = "Ładowanie...";
	this.Closing += new System.ComponentModel.CancelEventHandler(this.FGrp_Closing);
	this.panelMarza.ResumeLayout(false); ((System.ComponentModel.ISupportInitialize)(this.buttonChange)).EndInit();
	this.ResumeLayout(false);

}
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }
		
        public FGrp()
        {
            Cursor.Current = Cursors.WaitCursor;
            
            InitializeComponent();

            // A client width of exactly 240 gives scale 1, and any other width gives 2.
            // COptions.AppScale is shared, and UButtonMain reads it to size its buttons.
            int scale = ClientSize.Width == 240 ? 1: 2;

            //Set scale
            COptions.AppScale = scale;
            ImageList iList = new ImageList();
            if (scale == 2)
            {
                // At scale 2 the icons are 32x32. At scale 1 the ImageList keeps its default image
                // size.
                iList.ImageSize = new Size(32, 32);
            }

            //Set Icons in top Menu Tool Bar
            iList.Images.Add(CTools.GetIcon("BOK"));
            iList.Images.Add(CTools.GetIcon("BCancel"));
            tbrMain.ImageList = iList;
            // These indices follow the order the images were added: 0 is BOK and 1 is BCancel.
            tbrOK.ImageIndex = 0;
            tbrClose.ImageIndex = 1;
        }

        /// <summary>
        /// The title replaces the loading text before the list is filled.
        /// </summary>
        public void LoadDoc()
        {
            this.Text = "Grupy";
            PopulateList();
            Cursor.Current = Cursors.Default;
        }

        private void PopulateList()
        {
            Cursor.Current = Cursors.WaitCursor;
            
            // The LEFT JOIN keeps groups that have no Grp row and shows 0 for them. For example,
            // an Art group "A" with no Grp entry appears as ("A", 0). Column 0 is the group and
            // column 1 is the discount, matching ColumnIndex 0 and 1 in the cell templates.
            advMain.DbConnector.Command = CBase.GetSqlCmd("SELECT DISTINCT Art.Grupa,CASE WHEN Grp.Rabat IS NULL THEN 0 ELSE Grp.Rabat END FROM Art LEFT JOIN Grp ON Art.Grupa=Grp.Grupa WHERE DATALENGTH(Art.Grupa)>0 ORDER BY Art.Grupa");
            advMain.Reload();

            Cursor.Current = Cursors.Default;
        }

        private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // The index is the button's position in tbrMain.Buttons: 0 is tbrOK and 1 is tbrClose,
            // as added in InitializeComponent.
            switch (tbrMain.Buttons.IndexOf(e.Button))
            {
                case 0:
                    //Potwierdzenie
                    Row rowF = advMain.SelectedRow;
                    if (rowF != null)
                    {
                        // The user is asked to confirm only when the target field already holds a
                        // different, non-empty group. An empty field or the same group is
                        // overwritten without asking.
                        if (XArtAdd.frm.txtGrupa.Text.Length > 0 && XArtAdd.frm.txtGrupa.Text!=rowF[0].ToString())
                        {
                            if (CMessages.MessageYesNo(String.Format("Zmienić grupę {0} na {1}?",XArtAdd.frm.txtGrupa.Text,rowF[0])) == DialogResult.Yes)
                            {
                                XArtAdd.frm.txtGrupa.Text = rowF[0].ToString();
                                Hide();
                            }
                        }
                        else
                        {
                            XArtAdd.frm.txtGrupa.Text = rowF[0].ToString();
                            Hide();
                        }
                    }
                    else
                    {
                        CMessages.MessageOk("Wybierz pozycję!");
                    }
                    break;
                case 1:
                    //Zamknij
                    Hide();
                    break;
            }
        }

        private void FGrp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding instead keeps this instance alive for the next time
            // it is shown.
            e.Cancel = true;
            Hide();
        }

        private void buttonChange_Click(object sender, EventArgs e)
        {
            //Ustaw rabat w Grp (insert or update)

            Row rowF = advMain.SelectedRow;
            if (rowF != null)
            {
                nudRabat.UpdateValue();
                // Single quotes are doubled because the name is placed inside SQL string literals.
                // For example, O'Neil becomes O''Neil.
                string grupa = rowF[0].ToString().Replace("'", "''");
                // The count decides between INSERT and UPDATE, so this path adds a Grp row for a
                // group only when none exists.
                int recExist = CBase.GetRecordInt(String.Format("SELECT COUNT(*) FROM Grp WHERE Grupa='{0}'",grupa));
                if (recExist == 0)
                    CBase.ExecuteSql(String.Format("INSERT INTO Grp (Grupa,Rabat) VALUES ('{0}',{1})",grupa,CTools.GetDecimal(nudRabat.Value)));
                else
                    CBase.ExecuteSql(String.Format("UPDATE Grp SET Rabat={1} WHERE Grupa='{0}'",grupa,CTools.GetDecimal(nudRabat.Value)));
                // The list is reloaded so the changed discount appears in column 1.
                PopulateList();
            }
            else
            {
                CMessages.MessageOk("Wybierz pozycję!");
            }
        }

        private void advMain_RowSelect(object sender, Resco.Controls.AdvancedList.RowEventArgs e)
        {
            Row rowF = advMain.SelectedRow;
            if (rowF != null)
            {
                // The stored discount is copied into the editor, so pressing Change without
                // editing writes the same value back.
                nudRabat.Value = (decimal)rowF[1];
            }
        }
    }
}
