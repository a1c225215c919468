/*
 * Shows one customer's documents (number, issue date, gross amount) in a Resco AdvancedList, with
 * the customer code and name in its two header lines. LoadDoc stores the customer code and calls
 * PopulateLst, which points the list's connector at a query filtered by that code and reloads it.
 * Closing and the toolbar button both only hide the form, so the same instance can be loaded
 * again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Pocket_Seller
{
	public class FCstMore : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by LoadDoc and read by PopulateLst, so LoadDoc must run before PopulateLst is called
		/// directly.
		/// </summary>
		private string KodCst;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private Resco.Controls.AdvancedList.AdvancedList advMain;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
		private Resco.Controls.AdvancedList.TextCell textCell1;
		private Resco.Controls.AdvancedList.TextCell textCell2;
		private Resco.Controls.AdvancedList.TextCell textCell3;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate2;
		private Resco.Controls.AdvancedList.TextCell textCell4;
		private Resco.Controls.AdvancedList.TextCell textCell5;
		private Resco.Controls.AdvancedList.TextCell textCell6;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate3;
		private Resco.Controls.AdvancedList.TextCell textCell7;
		private Resco.Controls.AdvancedList.TextCell textCell8;
		private System.Windows.Forms.ColumnHeader columnHeader5;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager advMainResources = new System.ComponentModel.ComponentResourceManager( typeof( FCstMore ) );
			this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
			this.rowTemplate2 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell6 = new Resco.Controls.AdvancedList.TextCell();
			this.rowTemplate3 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell7 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell8 = new Resco.Controls.AdvancedList.TextCell();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.imgMain = new System.Windows.Forms.ImageList();
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
			this.SuspendLayout();
			// 
			// rowTemplate1
			// 
			this.rowTemplate1.BackColor = System.Drawing.Color.White;
			this.rowTemplate1.CellTemplates.Add( this.textCell1 );
			this.rowTemplate1.CellTemplates.Add( this.textCell2 );
			this.rowTemplate1.CellTemplates.Add( this.textCell3 );
			this.rowTemplate1.Height = 32;
			this.rowTemplate1.Name = "rowTemplate1";
			// 
			// textCell1
			// 
			this.textCell1.CellSource.ColumnIndex = 0;
			this.textCell1.FormatString = "Nr dok: {0}";
			this.textCell1.Location = new System.Drawing.Point( 0, 0 );
			this.textCell1.Size = new System.Drawing.Size( 95, 16 );
			// 
			// textCell2
			// 
			this.textCell2.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell2.CellSource.ColumnIndex = 1;
			this.textCell2.FormatString = "Data wyst.: {0:dd-MM-yyyy}";
			this.textCell2.Location = new System.Drawing.Point( 95, 0 );
			this.textCell2.Size = new System.Drawing.Size( -1, 16 );
			// 
			// textCell3
			// 
			this.textCell3.CellSource.ColumnIndex = 2;
			this.textCell3.FormatString = "Brutto: {0:0.00}";
			this.textCell3.Location = new System.Drawing.Point( 0, 16 );
			this.textCell3.Size = new System.Drawing.Size( 95, 16 );
			// 
			// rowTemplate2
			// 
			this.rowTemplate2.BackColor = System.Drawing.Color.PaleGoldenrod;
			this.rowTemplate2.CellTemplates.Add( this.textCell4 );
			this.rowTemplate2.CellTemplates.Add( this.textCell5 );
			this.rowTemplate2.CellTemplates.Add( this.textCell6 );
			this.rowTemplate2.Height = 32;
			this.rowTemplate2.Name = "rowTemplate2";
			// 
			// textCell4
			// 
			this.textCell4.CellSource.ColumnIndex = 0;
			this.textCell4.FormatString = "Nr dok: {0}";
			this.textCell4.Location = new System.Drawing.Point( 0, 0 );
			this.textCell4.Size = new System.Drawing.Size( 105, 16 );
			// 
			// textCell5
			// 
			this.textCell5.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
			this.textCell5.CellSource.ColumnIndex = 1;
			this.textCell5.FormatString = "Data wyst.: {0:dd-MM-yyyy}";
			this.textCell5.Location = new System.Drawing.Point( 105, 0 );
			this.textCell5.Size = new System.Drawing.Size( -1, 16 );
			// 
			// textCell6
			// 
			this.textCell6.CellSource.ColumnIndex = 2;
			this.textCell6.FormatString = "Brutto: {0:0.00}";
			this.textCell6.Location = new System.Drawing.Point( 0, 16 );
			this.textCell6.Size = new System.Drawing.Size( 105, 16 );
			// 
			// rowTemplate3
			// 
			this.rowTemplate3.BackColor = System.Drawing.SystemColors.Control;
			this.rowTemplate3.CellTemplates.Add( this.textCell7 );
			this.rowTemplate3.CellTemplates.Add( this.textCell8 );
			this.rowTemplate3.Height = 32;
			this.rowTemplate3.Name = "rowTemplate3";
			// 
			// textCell7
			// 
			this.textCell7.Location = new System.Drawing.Point( 0, 0 );
			this.textCell7.Size = new System.Drawing.Size( -1, 16 );
			// 
			// textCell8
			// 
			this.textCell8.Location = new System.Drawing.Point( 0, 16 );
			this.textCell8.Size = new System.Drawing.Size( -1, 16 );
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "ColumnHeader";
			this.columnHeader5.Width = 60;
			// 
			// imgMain
			// 
			this.imgMain.ImageSize = new System.Drawing.Size( 12, 12 );
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add( this.tbrClose );
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler( this.tbrMain_ButtonClick );
			// 
			// advMain
			// 
			this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.advMain.DataRows.Clear();
			this.advMain.DataSource = null;
			this.advMain.DelayLoad = true;
			this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow( 2, new string[] {
																													   advMainResources.GetString( "advMain.HeaderRow" ),
																													   advMainResources.GetString( "advMain.HeaderRow1" )} );
			this.advMain.Location = new System.Drawing.Point( 0, 0 );
			this.advMain.Name = "advMain";
			this.advMain.SelectedTemplateIndex = 1;
			this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.Row;
			this.advMain.ShowHeader = true;
			this.advMain.Size = new System.Drawing.Size( 242, 295 );
			this.advMain.TabIndex = 0;
			this.advMain.Templates.Add( this.rowTemplate1 );
			this.advMain.Templates.Add( this.rowTemplate2 );
			this.advMain.Templates.Add( this.rowTemplate3 );
			// 
			// FCstMore
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size( 242, 295 );
			this.ControlBox = false;
			this.Controls.Add( this.advMain );
			this.Controls.Add( this.tbrMain );
			this.Name = "FCstMore";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler( this.FCstMore_Closing );
			this.ResumeLayout( false );

		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		public FCstMore()
		{
			this.InitializeComponent();


			// A client width of 240 gives scale 1 and any other width gives 2, which also sets the
			// icon size to 32x32.
			int scale = ClientSize.Width == 240 ? 1 : 2;

			COptions.AppScale = scale;
			ImageList lstImg = new ImageList();
			if( scale == 2 )
				lstImg.ImageSize = new System.Drawing.Size( 32, 32 );
			lstImg.Images.Add( CTools.GetIcon( "BCancel" ) );
			tbrMain.ImageList = lstImg;
			tbrClose.ImageIndex = 0;

		}
		public void LoadDoc(string kodCst)
		{
			Text = "Zestawienia" ;
			KodCst=kodCst;
			PopulateLst();
			Cursor.Current=Cursors.Default;
		}

		public void PopulateLst()
		{
			Cursor.Current=Cursors.WaitCursor;
			// The customer code passes through CTools.GetProperString before going into the quoted
			// literal, as in the name lookup below.
			advMain.DbConnector.Command = CBase.GetSqlCmd( "SELECT DocNr,DocDta,Brutto FROM Doc WHERE Cst='"+CTools.GetProperString(KodCst)+"'" );
			advMain.Reload();
			advMain.HeaderRow[0] = "Klient: "+KodCst;
			advMain.HeaderRow[1] = "Nazwa: "+CBase.GetRecordStr("SELECT Nazwa FROM Cst WHERE Kod='"+CTools.GetProperString(KodCst)+"'" );
			Cursor.Current=Cursors.Default;
		}

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Index 0 is tbrClose, the only button added to the toolbar.
			int idx = tbrMain.Buttons.IndexOf( e.Button );
			switch( idx )
			{
				case 0:
				   this.Hide();
				   break;
			}
		}

		private void FCstMore_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the form alive for later LoadDoc calls.
			e.Cancel = true;
			this.Hide();		
		}

	}
}
