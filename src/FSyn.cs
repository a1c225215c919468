/*
 * Exchanges data through XML files. Receiving reads a chosen file and replaces the Art and Cst
 * tables row by row. Sending writes those tables to BAZA.XML, and writes the documents with Status
 * 0 and their positions to a file named after the user. It then marks those documents with Status
 * 1. Both paths report each step through AddItem, which appends a list row and moves the progress
 * bar. Closing only hides the form, so the instance and its list survive, and LoadDoc resets the
 * title, the list and the bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using Resco.Controls.AdvancedList;
using System.IO;

namespace Pocket_Seller
{
	public class FSyn : System.Windows.Forms.Form
	{
		private int scale = 1;
		private System.Windows.Forms.ImageList imgMain;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.PictureBox picLine0;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar pbSync;
		private System.Windows.Forms.Label lblBar;
		private Resco.Controls.AdvancedList.AdvancedList advMain;
		private System.Windows.Forms.OpenFileDialog openFileMain;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
		private Resco.Controls.AdvancedList.ImageCell imageCell1;
		private Resco.Controls.AdvancedList.TextCell textCell1;
		private System.Windows.Forms.Panel panel1;
		private Resco.Controls.OutlookControls.ImageButton buttonReceive;
		private Resco.Controls.OutlookControls.ImageButton buttonSend;
		private System.Windows.Forms.ToolBarButton tbrClose;
	
		#region Konstruktor i Dispose
		public FSyn()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// A client width of exactly 240 keeps scale 1. Any other width, for example 480,
			// selects 2 and 32x32 icons for both image lists.
			scale=(this.ClientSize.Width==240) ? 1 : 2;
			COptions.AppScale=scale;

			if(scale==2)
				imgMain.ImageSize=new Size(32,32);
			// The first list cell shows one of these by index. AddItem uses 0 for the running step
			// and 1 for finished ones.
			imgMain.Images.Add(CTools.GetIcon("BListB0"));
			imgMain.Images.Add(CTools.GetIcon("BListB1"));
			imgMain.Images.Add(CTools.GetIcon("BListB2"));
			picLine0.Image=CTools.GetBitmap("BLine0");

			ImageList img=new ImageList();
			if(scale==2) img.ImageSize=new Size(32,32);
			img.Images.Add(CTools.GetIcon("BCancel"));
			tbrMain.ImageList=img;
			tbrClose.ImageIndex=0;
		}
		#endregion
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
			this.imageCell1 = new Resco.Controls.AdvancedList.ImageCell();
			this.imgMain = new System.Windows.Forms.ImageList();
			this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.picLine0 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pbSync = new System.Windows.Forms.ProgressBar();
			this.lblBar = new System.Windows.Forms.Label();
			this.advMain = new Resco.Controls.AdvancedList.AdvancedList();
			this.openFileMain = new System.Windows.Forms.OpenFileDialog();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonReceive = new Resco.Controls.OutlookControls.ImageButton();
			this.buttonSend = new Resco.Controls.OutlookControls.ImageButton();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonReceive)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonSend)).BeginInit();
			this.SuspendLayout();
			// 
			// rowTemplate1
			// 
			this.rowTemplate1.BackColor = System.Drawing.Color.White;
			this.rowTemplate1.CellTemplates.Add(this.imageCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell1);
			this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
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
			this.imgMain.ImageSize = new System.Drawing.Size(12, 12);
			// 
			// textCell1
			// 
			this.textCell1.CellSource.ColumnIndex = 1;
			this.textCell1.DesignName = "textCell1";
			this.textCell1.Location = new System.Drawing.Point(16, 0);
			this.textCell1.Size = new System.Drawing.Size(-1, 16);
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			// 
			// picLine0
			// 
			this.picLine0.Location = new System.Drawing.Point(5, 16);
			this.picLine0.Name = "picLine0";
			this.picLine0.Size = new System.Drawing.Size(230, 10);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.SystemColors.GrayText;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(220, 16);
			this.label1.Text = "Transmisja danych";
			// 
			// pbSync
			// 
			this.pbSync.Location = new System.Drawing.Point(44, 58);
			this.pbSync.Name = "pbSync";
			this.pbSync.Size = new System.Drawing.Size(195, 22);
			// 
			// lblBar
			// 
			this.lblBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
			this.lblBar.Location = new System.Drawing.Point(3, 63);
			this.lblBar.Name = "lblBar";
			this.lblBar.Size = new System.Drawing.Size(39, 14);
			this.lblBar.Text = "Postęp:";
			// 
			// advMain
			// 
			this.advMain.BackColor = System.Drawing.Color.White;
			this.advMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.advMain.DataRows.Clear();
			this.advMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advMain.GridColor = System.Drawing.Color.White;
			this.advMain.Location = new System.Drawing.Point(0, 85);
			this.advMain.Name = "advMain";
			this.advMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.MultiSimple;
			this.advMain.Size = new System.Drawing.Size(250, 190);
			this.advMain.TabIndex = 4;
			this.advMain.Templates.Add(this.rowTemplate1);
			// 
			// openFileMain
			// 
			this.openFileMain.Filter = "Plik z danymi|*.xml|Wszystkie|*.*";
			this.openFileMain.InitialDirectory = COptions.ApplicationPath;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonReceive);
			this.panel1.Controls.Add(this.buttonSend);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.picLine0);
			this.panel1.Controls.Add(this.lblBar);
			this.panel1.Controls.Add(this.pbSync);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(250, 85);
			// 
			// buttonReceive
			// 
			this.buttonReceive.BorderEnabled = true;
			this.buttonReceive.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;
			this.buttonReceive.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.buttonReceive.Location = new System.Drawing.Point(189, 32);
			this.buttonReceive.Name = "buttonReceive";
			this.buttonReceive.Size = new System.Drawing.Size(50, 20);
			this.buttonReceive.TabIndex = 23;
			this.buttonReceive.TextDefault = "Pobierz";
			this.buttonReceive.VistaButtonInflate = new System.Drawing.Size(-1, -1);
			this.buttonReceive.Click += new System.EventHandler(this.btnRec_Click);
			// 
			// buttonSend
			// 
			this.buttonSend.BorderEnabled = true;
			this.buttonSend.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;
			this.buttonSend.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.buttonSend.Location = new System.Drawing.Point(133, 32);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new System.Drawing.Size(50, 20);
			this.buttonSend.TabIndex = 22;
			this.buttonSend.TextDefault = "Wyślij";
			this.buttonSend.VistaButtonInflate = new System.Drawing.Size(-1, -1);
			this.buttonSend.Click += new System.EventHandler(this.btnSnd_Click);
			// 
			// FSyn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(250, 275);
			this.ControlBox = false;
			this.Controls.Add(this.advMain);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbrMain);
			this.Name = "FSyn";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FSyn_Closing);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonReceive)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonSend)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void LoadDoc()
		{
			this.Text="Synchronizacja";
			advMain.DataRows.Clear();
			pbSync.Value=0;

			Cursor.Current = Cursors.Default; 

		}

		private void btnRec_Click(object sender, System.EventArgs e)
		{
			if(openFileMain.ShowDialog()==DialogResult.OK)
				this.ReceiveData(openFileMain.FileName);
		}

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Handle the ButtonClick event to determine which button was clicked.
			int index=tbrMain.Buttons.IndexOf(e.Button);
			switch (index)
			{
				// Close button.
				case 0: 
					this.Hide();
					break;
			}
		}

		/// <summary>
		/// Before the new step is added, the previous last row gets image 1, so only the newest row
		/// shows image 0. i must lie within the bar's range, which is 0 to 100 by default. DoEvents
		/// repaints during the long work.
		/// </summary>
		private void AddItem(string str,int i)
		{		
			if(advMain.DataRows.Count>0)
				advMain.DataRows[advMain.DataRows.Count-1][0]=1;

			Row row=new Row(2);
			row[0]=0;
			row[1]=str;
			advMain.DataRows.Add(row);

			pbSync.Value=i;
			Application.DoEvents();
		}

		private void ReceiveData(string strFile)
		{
			if(CMessages.MessageYesNo("Pobrać dane? Uwaga! Poprzednie dane o klientach i towarach zostaną usunięte!")==DialogResult.Yes)
			{	

				// Checked only after the confirmation. A missing file leaves the tables untouched.
				if(!File.Exists(strFile))
				{
					CMessages.MessageOk("Brak pliku do przetworzenia! Prześlij jeszcze raz dane lub sprawdź ustawienia.");
					return;
				}
	
				Cursor.Current = Cursors.WaitCursor;

				advMain.DataRows.Clear();

				AddItem("Pobieranie danych rozpoczęte...",2);
			
				DataSet ds = new DataSet("Baza");
				try
				{
					ds.ReadXml(strFile);
				}
				catch(System.Xml.XmlException)
				{
					// Malformed XML becomes an empty DataSet, so the table check below reports it
					// instead of throwing.
					ds = new DataSet("Baza");
				}

				// A file without the articles or the customers (or no XML file at all) leaves the
				// data as it is.
				if(ds.Tables["Art"]==null || ds.Tables["Cst"]==null)
				{
					Cursor.Current = Cursors.Default;
					CMessages.MessageError("Plik nie zawiera danych o towarach i klientach!");
					return;
				}

				string strSql="";

				AddItem("Pobieranie artykułów...",20);
				// All articles are deleted only after the file is known to hold both tables.
				CBase.ExecuteSql("DELETE Art");				

				foreach(DataRow dr in ds.Tables["Art"].Rows)
				{
					strSql="INSERT INTO Art (Img,Kod,Nazwa,Sww,Grupa,Opa,Cena,Zakup,Stan,Jm,Uwagi,Ean,Vat) VALUES (";
					strSql+="-1,";
					// Every column named here must exist in the file's Art table, because reading
					// a missing one throws before the try below.
					strSql+="'"+CTools.GetProperString(dr["Kod"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(CTools.GetSubstring(dr["Nazwa"].ToString(),40))+"',";
					strSql+="'"+CTools.GetProperString(dr["Sww"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Grupa"].ToString())+"',";
					strSql+=CTools.GetDecimalSql(dr["Opa"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["Cena"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["Zakup"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["Stan"].ToString())+",";
					strSql+="'"+CTools.GetProperString(dr["Jm"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Uwagi"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Ean"].ToString())+"',";
					strSql+=CTools.GetDecimalSql(dr["Vat"].ToString())+")";

					try
					{
						// A row the database rejects is listed as skipped under its Kod, and the
						// loop goes on with the bar at 20.
						CBase.ExecuteSql(strSql);
					}
					catch
                    {
						AddItem("Pominięty artykuł: "+ dr["Kod"].ToString()+"",20);
					}
				}

				AddItem("Pobieranie kontrahentów...",50);
				// Customers are replaced the same way. Rejected rows are listed and the bar stays
				// at 50.
				CBase.ExecuteSql("DELETE Cst");				

				foreach(DataRow dr in ds.Tables["Cst"].Rows)
				{
					strSql="INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,PKod,Miasto,Nip,Tel,Fax,Email,Uwagi,Saldo,Rabat,PlTyp,PlTrm,LimitKredytu) VALUES (";
					strSql+="'"+CTools.GetProperString(dr["Kod"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Nazwa"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Nazwa2"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Adres"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["PKod"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Miasto"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Nip"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Tel"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Fax"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Email"].ToString())+"',";
					strSql+="'"+CTools.GetProperString(dr["Uwagi"].ToString())+"',";
					strSql+=CTools.GetDecimalSql(dr["Saldo"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["Rabat"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["PlTyp"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["PlTrm"].ToString())+",";
					strSql+=CTools.GetDecimalSql(dr["LimitKredytu"].ToString())+")";

					try
					{
						CBase.ExecuteSql(strSql);
					}
					catch
					{
						AddItem("Pominięty klient: "+ dr["Kod"].ToString()+"",50);
					}
				}

				// Stored as text in the device's current date format, and saved only after both
				// tables are processed.
				COptions.SyncDate=DateTime.Now.ToString();
				COptions.SaveSyncDate();
				
				AddItem("Pobieranie danych zakończone!",100);
				// AddItem marks only the row before the new one, so the final row is marked here.
				advMain.DataRows[advMain.DataRows.Count-1][0]=1;
                
				Cursor.Current = Cursors.Default; 
           }
		}

		private void btnSnd_Click(object sender, System.EventArgs e)
		{
			if(CMessages.MessageYesNo("Wysłać dane?")==DialogResult.Yes)
			{

				Cursor.Current = Cursors.WaitCursor;

				advMain.DataRows.Clear();

				AddItem("Wysyłanie danych rozpoczęte...",2);

				// One command and one adapter serve every query by swapping CommandText. All
				// queries use the shared connection CBase.cnn.
				SqlCeCommand myCommand = new SqlCeCommand();
				SqlCeDataAdapter myDataAdapter = new SqlCeDataAdapter();
				DataTable myTableArt = new DataTable("Art");
				myTableArt.Clear();
				myCommand.CommandText ="SELECT * FROM Art ORDER BY Nazwa";
				myCommand.Connection =CBase.cnn;
				myDataAdapter.SelectCommand =myCommand;
				myDataAdapter.Fill(myTableArt);

				DataTable myTableCst = new DataTable("Cst");
				myTableCst.Clear();
				myCommand.CommandText ="SELECT * FROM Cst ORDER BY Nazwa";
				myCommand.Connection =CBase.cnn;
				myDataAdapter.SelectCommand =myCommand;
				myDataAdapter.Fill(myTableCst);

				DataSet myDataSet = new DataSet("Baza");
				myDataSet.Tables.Add(myTableArt);
				myDataSet.Tables.Add(myTableCst);

				string sFile=COptions.ApplicationPath+"\\BAZA.XML";
				if(File.Exists(sFile)) File.Delete(sFile);
				myDataSet.WriteXml(sFile);
				
				AddItem("Wysyłanie dokumentów...",30);

				DataTable myTableDoc = new DataTable("Doc");
				myTableDoc.Clear();
				// The Status=0 condition also picks the positions below and the update at the end.
				// All three steps therefore cover the same documents as long as no Status changes
				// in between.
				myCommand.CommandText ="SELECT DocTyp,DocId,DocNr,DocDta,Cst,DocNa,DocReal,PlTrm,PlTyp,Brutto,Zaplata FROM Doc WHERE Status=0 ORDER BY DocTyp,DocId";
				myCommand.Connection =CBase.cnn;
				myDataAdapter.SelectCommand =myCommand;
				myDataAdapter.Fill(myTableDoc);

				AddItem("Wysyłanie pozycji...",60);

				DataTable myTablePos = new DataTable("Pos");
				myTablePos.Clear();
				// Positions are joined to documents on DocNr to get DocTyp and the status. Netto
				// is exported after the line discount Rabat, taken as a percentage and rounded to
				// two places.
				myCommand.CommandText ="SELECT Doc.DocTyp,Pos.DocId,Pos.DocNr,Pos.Kod,Pos.Ilosc,ROUND(Pos.Netto*(1-Pos.Rabat/100),2) AS Netto,Pos.Rabat FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE Doc.Status=0 ORDER BY Doc.DocTyp,Pos.DocId";
				myCommand.Connection =CBase.cnn;
				myDataAdapter.SelectCommand =myCommand;
				myDataAdapter.Fill(myTablePos);
						
				myDataSet = new DataSet("Baza");
				myDataSet.Tables.Add(myTableDoc);
				myDataSet.Tables.Add(myTablePos);
						
				sFile=COptions.ApplicationPath+"\\"+ COptions.Usr +".XMR";
				if(File.Exists(sFile)) File.Delete(sFile);
				myDataSet.WriteXml(sFile);

				AddItem("Aktualizacja statusu...",80);
				// Marks the exported documents as sent, so the next transfer leaves them out.
				CBase.ExecuteSql("UPDATE Doc SET Status=1 WHERE Status=0");

				AddItem("Wysyłanie danych zakończone!",100);
				advMain.DataRows[advMain.DataRows.Count-1][0]=1;
                                				
				Cursor.Current = Cursors.Default; 
			}
		}

		private void FSyn_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancels the close and hides the form instead, keeping it and its list for the next
			// use.
			e.Cancel=true;
			this.Hide();
		}
	}
}
