/*
 * Shows and saves a cash document: a receipt (type 5, numbered with KP) or a payout (type 6,
 * numbered with KW), which may be tied to another document it settles. A caller opens it through
 * one of the two LoadDoc overloads. For a new document, LoadDoc numbers it and NewDoc writes blank
 * Doc and Roz rows at once. Edit and preview read those rows back through PopulateDoc, PopulateCst
 * and PopulateRozl. The toolbar's OK runs SaveDocResult, which checks the amount and calls SaveDoc
 * to update Doc, the Roz settlement rows and the customer balance. RozNr, AddRoz and the three
 * amount fields are filled while loading and read while saving, so a LoadDoc call must come first.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using Resco.Controls.AdvancedList;

namespace Pocket_Seller
{
	public class FKpw : System.Windows.Forms.Form
	{
		private Resco.Controls.AdvancedList.AdvancedList advCst;
		private System.Windows.Forms.ComboBox cmbDocTyp;
		private System.Windows.Forms.TextBox txtUwagi;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrOK;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.ToolBarButton tbrSep1;
		private System.Windows.Forms.ToolBarButton tbrPrt;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.ToolBarButton tbrCst;
		private System.Windows.Forms.ToolBarButton tbrSave;
		private System.Windows.Forms.ToolBarButton tbrSep2;
		private System.Windows.Forms.Label lbl1;
		private Resco.Controls.AdvancedList.RowTemplate rowTemplate1;
		private Resco.Controls.AdvancedList.TextCell textCell1;
		private Resco.Controls.AdvancedList.TextCell textCell2;
		private Resco.Controls.AdvancedList.TextCell textCell3;
		private Resco.Controls.AdvancedList.TextCell textCell4;
		private Resco.Controls.AdvancedList.TextCell textCell5;
		private Resco.Controls.NumericUpDown.NumericUpDown nudKwota;
        private System.Windows.Forms.Panel panel1;

        private CEnums.EnumOpStatus eStatus;//stan dokumentu
		/// <summary>
		/// Document type used in SQL; LoadDoc and PopulateDoc overwrite it, and SaveDoc picks the
		/// Rozl (6) or Saldo (5) column by it.
		/// </summary>
		private int docKP = 5;//KP=5, KW=6
        private string DocNr;//nr dokumentu
        private int DocId;//id dokumentu
        private int RokId;//id roku
		/// <summary>
		/// Amount of the linked document (RozNr); PopulateRozl reloads it from that document's
		/// Brutto.
		/// </summary>
		private decimal kwotaRoz=0;
		/// <summary>
		/// Part of kwotaRoz already settled by other Roz rows.
		/// </summary>
		private decimal rozliczone=0;
		/// <summary>
		/// Upper limit for nudKwota when AddRoz is set, equal to kwotaRoz minus rozliczone; SaveDoc
		/// refuses larger amounts.
		/// </summary>
		private decimal kwotaDoRoz=0;
		/// <summary>
		/// Customer code written into the new Roz row by NewDoc, so it must be set before LoadDoc
		/// runs NewDoc.
		/// </summary>
		private string CustomerKod="";

		#region Constructor

		public FKpw()
		{
			//
			// Required designer variables.
			//
			InitializeComponent();
			//
			int screenType=1;//1=240
			// Widths above 242 count as the larger screen; COptions.AppScale is shared and set
			// again on every construction.
			if(this.ClientSize.Width > 242)
				screenType=2;//2=480
			COptions.AppScale=screenType;
            advCst.Font = COptions.DefaultFont;
			cmbDocTyp.Hide();
			cmbDocTyp.Items.Add("Kasa przyjęła");
			cmbDocTyp.Items.Add("Kasa wydała");
			cmbDocTyp.Show();
			//
			//GUI
			ImageList imagelist=new ImageList();
			if(screenType==2){
				// Larger icons on the larger screen; the order of the Add calls below fixes the
				// ImageIndex values given to each button.
				imagelist.ImageSize=new Size(32,32);
			}
			imagelist.Images.Add(CTools.GetIcon("BOK"));
			imagelist.Images.Add(CTools.GetIcon("BSave"));
			imagelist.Images.Add(CTools.GetIcon("BCancel"));
			imagelist.Images.Add(CTools.GetIcon("BPrint"));
			imagelist.Images.Add(CTools.GetIcon("BKnt"));
			tbrMain.ImageList=imagelist;
			tbrOK.ImageIndex=0;
			tbrSave.ImageIndex=1;
			tbrClose.ImageIndex=2;
			tbrPrt.ImageIndex=3;
			tbrCst.ImageIndex=4;
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		/// <summary>
		/// Opens a new cash document that settles document docNr for customer kodCst. For example,
		/// Kwota 300 and Rozliczone "100" leave kwotaDoRoz 200, which becomes the proposed amount.
		/// </summary>
		public void LoadDoc(string kodCst,string docNr, decimal Kwota, int DocTyp, string Rozliczone)
		{	
			// RozNr and CustomerKod are set before LoadDoc because NewDoc writes both into the new
			// Roz row.
			RozNr = docNr;
			CustomerKod = kodCst;
			kwotaRoz = Kwota;
			rozliczone = Convert.ToDecimal(CTools.GetDecimalFormatted(Rozliczone));
			kwotaDoRoz = Kwota - rozliczone;
			
			// A DocTyp of 4 gives a payout (6); any other value gives a receipt (5).
			if (DocTyp == 4)
				LoadDoc(6, "", CEnums.EnumOpStatus.ADD,true);
			else
				LoadDoc(5, "", CEnums.EnumOpStatus.ADD,true);
			// These run after LoadDoc because it clears the customer list, the note and the
			// amount.
			PopulateCst(CTools.GetProperString(kodCst));
			txtUwagi.Text = "Zapłata za " + docNr;
			nudKwota.Value = kwotaDoRoz;
		}

		/// <summary>
		/// Whether this document settles RozNr; when false, NewDoc stores "Niepowiazany" as the
		/// linked number.
		/// </summary>
		private bool AddRoz = true;
		private string RozNr = "";

		#endregion
		#region Form
		//wywołanie dokumentu
		public void LoadDoc(int DocType,string DocNr,CEnums.EnumOpStatus eStatus, bool AddRoz)
		{
			this.AddRoz = AddRoz;
			this.DocNr=DocNr;
			this.eStatus=eStatus;
			// With PrintLoad 0 the print button and its separator are hidden.
			if(COptions.PrintLoad==0){
				tbrSep1.Visible=false;
				tbrPrt.Visible=false;
			}
			advCst.DataRows.Clear();
			txtUwagi.Text="";
			nudKwota.Value=0;
			//
			DateTime dt;
			switch(eStatus){
				case CEnums.EnumOpStatus.ADD://nowy
					string Prefix=""; 
					// For a DocType other than 5 or 6 the prefix stays empty, and docKP and the
					// combo keep their previous values.
					switch(DocType) {
						case 5:
							Prefix="KP";
							cmbDocTyp.SelectedIndex=0;
							docKP=5;
							break;
						case 6:
							Prefix="KW";
							cmbDocTyp.SelectedIndex=1;
							docKP=6;
							break;
					}
					//
					dt=DateTime.Today;
					RokId=dt.Year;
					int yy=RokId-2000;
					// GetLastNr supplies the next number for this type and year. With DocId 12, a
					// yy of 7 and user "ab", the number becomes "KP/00012/07/AB".
					DocId=CBase.GetLastNr(DocType,RokId);
					//tworze nowy nr dokumentu
					this.DocNr=Prefix+"/"+DocId.ToString("00000")+"/"+yy.ToString("00")+"/"+COptions.Usr.ToUpper();
					lblInfo.Text="Nowy: "+this.DocNr;
					tbrOK.Visible=true;
					//
					NewDoc();
					break;
				case CEnums.EnumOpStatus.EDIT:
					lblInfo.Text="Edycja: "+this.DocNr;
					tbrOK.Visible=false;
					PopulateDoc();
					break;
				case CEnums.EnumOpStatus.PREVIEW:
					lblInfo.Text="Podgląd: "+this.DocNr;
					tbrOK.Visible=false;
					PopulateDoc();
					break;
			}
			this.Text="Kasa";
			Cursor.Current=Cursors.Default;
		}
		//pasek akcji
		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string Ret="";
			// Cases follow the button order added in InitializeComponent; indexes 3 and 5 are
			// separators.
			switch (tbrMain.Buttons.IndexOf(e.Button)){
				case 0://OK
					if(SaveDocResult()==false)break;
                    // With no customer the document is already saved; answering No keeps the form
                    // open.
                    if (advCst.DataRows.Count == 0)
					{       
					    Cursor.Current=Cursors.Default;
					    if(CMessages.MessageYesNo("Brak klienta! Czy wyjść?"
					        ) == DialogResult.No) return;
					}
					Hide();
					XLst.frm.PopulateList();
					XRoz.frm.PopulateList();
					XCst.frm.Hide();
					XKpw.frm.Hide();
					break;
				case 1://zapisz
					if(CLicense.Success(COptions.Lic)){
						if(DialogResult.Yes!=CMessages.MessageYesNo("Zapisać?"))break;
						//
						if(SaveDocResult()==false)break;
						CMessages.MessageSaved();
					}
					else{
						CMessages.MessageOk("Wersja demonstracyjna!\nBrak możliwości zapisu dokumentu.");
					}
					break;
				case 2://cancel
					if(DialogResult.Yes!=CMessages.MessageYesNo("Wyjść bez zapisywania?"))break;
					//jezeli to ADD to trzeba usunac
					if(eStatus==CEnums.EnumOpStatus.ADD)CBase.DelDoc(DocNr);
					Hide();
					Cursor.Current=Cursors.Default;
					break;
				case 6://klient
					Cursor.Current=Cursors.WaitCursor;
					//
					if(advCst.DataRows.Count>0){
						// First column of the customer row is its code, passed to the customer
						// form as the current choice, or empty if none.
						Ret=advCst.DataRows[0][0].ToString();
					}
					XCst.frm.LoadDoc(CTools.GetProperString(Ret),false);
					XCst.frm.Show();
					break;
				case 4://drukuj
					if(DialogResult.Yes!=CMessages.MessageYesNo("Drukować?"))break;
					PrintDoc();
					break;
			}
		}
		#endregion
		#region Load & Save
		//nowy dokument
		private void NewDoc()
		{
			Cursor.Current=Cursors.WaitCursor;
            StringBuilder sb = new StringBuilder();
            try
            {
                //DocTyp 5=KP,6=KW
                sb.Append("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,DocNa,DocReal,PlTyp,PlTrm,Rabat,Pos,Status) VALUES (");
				sb.Append("'"+CTools.GetProperString(DocNr)+"',");
                sb.Append(RokId + ",");
				sb.Append(DocId + ",");
                sb.Append(docKP + ",'");
                sb.Append(CTools.GetProperString(COptions.Usr.ToUpper()));
                sb.Append("',GETDATE(),0,0,0,0,0,0,0)");
                CBase.ExecuteSql(sb.ToString());
                /////
                sb = new StringBuilder();
                /////
                sb.Append("INSERT INTO Roz (Kod,DocNr,DtaWyst,DtaTerm,Saldo,Rozl,PlTyp,NrOdw) VALUES (");
                sb.Append("'" + CTools.GetProperString(CustomerKod)+"',");
				sb.Append("'"+CTools.GetProperString(DocNr)+"',");
                sb.Append("GETDATE(),GETDATE(),0,0,0");
                sb.Append(",'");
				if(AddRoz==true) sb.Append(CTools.GetProperString(RozNr));
				else sb.Append("Niepowiazany");
				sb.Append("')");
                CBase.ExecuteSql(sb.ToString());
            }
            catch(System.Data.SqlServerCe.SqlCeException slex){CErr.ShowSqlErr(slex);}
            catch(Exception ex) {CErr.ShowStdErr(ex);}
        }
		//zapis dokumentu
		private bool SaveDoc()
		{
			Cursor.Current=Cursors.WaitCursor;
            StringBuilder sb = new StringBuilder();
            try
            {
				// UpdateValue is called before the amount is read, so the check and the SQL below
				// both use the value from the control.
				nudKwota.UpdateValue();
				// Returning false without writing lets SaveDocResult offer to lower the amount.
				if(AddRoz && nudKwota.Value > kwotaDoRoz)
					return false;
                sb.Append("UPDATE Doc SET ");
                sb.Append("DocTyp=" + docKP.ToString() + ",");
				//brane z DataRows
				string str="";
				string str2="";
				if(advCst.DataRows.Count>0){
					str=advCst.DataRows[0][0].ToString();
					str2=advCst.DataRows[0][1].ToString();
					// The customer name is cut to 40 characters before it is stored in CstName.
					if(str2.Length>40){
						str2=str2.Substring(0,40);
					}
				}
				sb.Append("Cst='"+CTools.GetProperString(str)+"',");
                //
				sb.Append("CstName='" + CTools.GetProperString(str2) + "',");
								
				sb.Append("Zaplata=" + CTools.GetDecimalSql(nudKwota.Value.ToString())+",");
				
				sb.Append("Uwagi='" + CTools.GetProperString(txtUwagi.Text) + "'");
				
				sb.Append(" WHERE DocNr='"+CTools.GetProperString(DocNr)+"' ");
				
				CBase.ExecuteSql(sb.ToString());
				
				if(AddRoz)
				{
					sb = new StringBuilder();
					sb.Append("UPDATE Doc SET ");
					// Sets the linked document's paid amount to the SQL sum of what was settled
					// before and this amount. For example, 100 already settled plus 80 entered
					// gives 180.
					sb.Append("Zaplata=" + CTools.GetDecimalSql(rozliczone.ToString())+"+" + CTools.GetDecimalSql(nudKwota.Value.ToString()));
					sb.Append(" WHERE DocNr='"+CTools.GetProperString(RozNr)+"' ");
					CBase.ExecuteSql(sb.ToString());
				}
				// Rereads the link from the row NewDoc wrote, so RozNr becomes either the linked
				// number or "Niepowiazany".
				RozNr = CBase.GetRecordStr("SELECT NrOdw FROM Roz WHERE DocNr='"+CTools.GetProperString(DocNr)+"' ");
				// Settlement rows and balances change only when a customer is shown.
				if(advCst.DataRows.Count > 0)
				{
					// A payout keeps its amount in Roz.Rozl; a receipt, in the else branch, keeps
					// it in Roz.Saldo.
					if(docKP == 6)
					{
						decimal cenaPR = 0.00M;
                        sb = new StringBuilder();
						if(eStatus==CEnums.EnumOpStatus.ADD){
                            sb.Append("UPDATE Roz SET ");
                            sb.Append("Rozl=" + CTools.GetDecimalSql(nudKwota.Value.ToString())+",");
                            sb.Append("NrOdw='" + CTools.GetProperString(RozNr) + "'");
							sb.Append(" WHERE DocNr='" + CTools.GetProperString(DocNr) + "' ");
						}
						else
						{
							cenaPR = CBase.ExecuteDecimal("SELECT Rozl FROM Roz WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
							// When the stored amount is unchanged, nothing more is written and the
							// save counts as successful.
							if(cenaPR == CTools.GetDecimal(nudKwota.Value.ToString()))return true;
							sb.Append("UPDATE Roz SET ");
							sb.Append("Kod ='"+CTools.GetProperString(advCst.DataRows[0][0].ToString())+"',");
							sb.Append("Rozl = " + CTools.GetDecimalSql(nudKwota.Value.ToString()));
							sb.Append(" WHERE DocNr='"+CTools.GetProperString(DocNr)+"' ");
						}
						CBase.ExecuteSql(sb.ToString());
						if(eStatus==CEnums.EnumOpStatus.ADD)
						{
							// A new payout lowers the linked row's Rozl and raises the customer's
							// Saldo by the amount, but only if that row exists and AddRoz is set.
							if(CBase.GetRecordInt(string.Format("SELECT COUNT(*) FROM Roz WHERE DocNr='{0}'", CTools.GetProperString(RozNr))) > 0 && AddRoz)
							{
								string cenaSql = CTools.GetDecimalSql(nudKwota.Value.ToString());
								string strSaldo="UPDATE Roz SET Rozl = Rozl  -"+cenaSql+" WHERE DocNr='"+CTools.GetProperString(RozNr)+"'";
								CBase.ExecuteSql(strSaldo);
								strSaldo="UPDATE Cst SET Saldo= Saldo +"+cenaSql+" WHERE Kod='"+CTools.GetProperString(str)+"'";
								CBase.ExecuteSql(strSaldo);
							}
						}
						else if(cenaPR != CTools.GetDecimal(nudKwota.Value.ToString()))
						{
                            // On edit the change is passed on as old minus new. For example, 100
                            // changed to 80 gives 20: the linked Rozl rises by 20 and the
                            // customer's Saldo falls by 20.
                            string cenaSql = CTools.GetDecimalSql(cenaPR.ToString())+"-"+ CTools.GetDecimalSql(nudKwota.Value.ToString());
							string strSaldo="UPDATE Roz SET Rozl = Rozl + "+cenaSql+" WHERE DocNr='"+CTools.GetProperString(RozNr)+"'";
							CBase.ExecuteSql(strSaldo);
							strSaldo="UPDATE Cst SET Saldo= Saldo- ("+cenaSql+") WHERE Kod='"+CTools.GetProperString(str)+"'";
							CBase.ExecuteSql(strSaldo);
						}
					}
					else
					{
						decimal cenaPR=0.00M;
                        sb = new StringBuilder();
						if(eStatus==CEnums.EnumOpStatus.ADD)
						{
                            sb.Append("UPDATE Roz SET ");
                            sb.Append("Saldo = " + CTools.GetDecimalSql(nudKwota.Value.ToString()) + ", ");
                            sb.Append("NrOdw ='" + CTools.GetProperString(RozNr) + "'");
							sb.Append(" WHERE DocNr='" + CTools.GetProperString(DocNr) + "' ");
						}
						else
						{
							cenaPR = CBase.ExecuteDecimal("SELECT Saldo FROM Roz WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
							if(cenaPR == CTools.GetDecimal(nudKwota.Value.ToString()))return true;
							sb.Append("UPDATE Roz SET ");
							sb.Append("Kod ='"+CTools.GetProperString(advCst.DataRows[0][0].ToString())+"',");
							sb.Append("Saldo = "+CTools.GetDecimalSql(nudKwota.Value.ToString()));
							sb.Append(" WHERE DocNr='"+CTools.GetProperString(DocNr)+"' ");
						}
						CBase.ExecuteSql(sb.ToString());
						if(eStatus==CEnums.EnumOpStatus.ADD)
						{
							// A new receipt lowers both the linked row's Saldo and the customer's
							// Saldo by the amount.
							if(CBase.GetRecordInt(string.Format("SELECT COUNT(*) FROM Roz WHERE DocNr='{0}'", CTools.GetProperString(RozNr))) > 0 && AddRoz)
							{
								string cenaSql = CTools.GetDecimalSql(nudKwota.Value.ToString());
								string strSaldo="UPDATE Roz SET Saldo = Saldo - "+cenaSql+" WHERE DocNr='"+CTools.GetProperString(RozNr)+"'";
								CBase.ExecuteSql(strSaldo);
								strSaldo="UPDATE Cst SET Saldo = Saldo - "+cenaSql+" WHERE Kod='"+CTools.GetProperString(str)+"'";
								CBase.ExecuteSql(strSaldo);
							}
						}
						else if(cenaPR != CTools.GetDecimal(nudKwota.Value.ToString()))
						{
                            // On edit, old minus new is added to both balances. For example, 100
                            // changed to 80 adds 20 to each.
                            string cenaSql = CTools.GetDecimalSql(cenaPR.ToString())+"-"+ CTools.GetDecimalSql(nudKwota.Value.ToString());
							string strSaldo="UPDATE Roz SET Saldo = Saldo + "+cenaSql+" WHERE DocNr='"+CTools.GetProperString(RozNr)+"'";
							CBase.ExecuteSql(strSaldo);
							strSaldo="UPDATE Cst SET Saldo = Saldo + "+cenaSql+" WHERE Kod='"+CTools.GetProperString(str)+"'";
							CBase.ExecuteSql(strSaldo);
						}
					}
				}
			}
            catch (SqlCeException slex) { CErr.ShowSqlErr(slex); return false; }
            catch (Exception ex) { CErr.ShowStdErr(ex); return false; }
			return true;
		}
		//sprawdza poprawnosc
		private bool SaveDocResult()
		{
			// Returns true only when the amount is non-zero and SaveDoc succeeds; callers stop on
			// false.
			bool ret=true;
			this.Focus();
			
			if(nudKwota.Value==0)
			{
				CMessages.MessageOk("Wprowadź wartość > 0 dla pola Kwota!");
				ret=false;
			}
			else if(!SaveDoc())
			{
				if(ret)
				{
					// This case is the over-limit refusal in SaveDoc. For example, with a limit of
					// 50 and 70 entered, Yes sets 50 but still returns false, so OK must be
					// pressed again.
					if(AddRoz && nudKwota.Value > kwotaDoRoz)
					{
						if(DialogResult.Yes == CMessages.MessageYesNo(string.Format("Dla dok. {0} kwota do rozliczenia wynosi maksymalnie: {1:0.00}. \nZmniejszyć kwotę {2:0.00} do {1:0.00}?", RozNr, kwotaDoRoz, nudKwota.Value)))
							nudKwota.Value = kwotaDoRoz;
					}
					ret = false;
				}
			}
			Cursor.Current=Cursors.Default;
			return ret;
		}
		//uzupelnia dokument danymi
		private void PopulateDoc()
		{
			string Cstkod="";
			// Uses the shared CBase.rdr, which is closed here before PopulateCst and PopulateRozl
			// run their own queries.
			CBase.rdr=CBase.ExecuteReader("SELECT * FROM Doc WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
			//jak jest rekord to uzupelnia dokument
            if (CBase.rdr.Read() == true)
            {
                try
                {
                    DocId = int.Parse(CBase.rdr["DocId"].ToString());
                    docKP = Convert.ToInt16(CBase.rdr["DocTyp"].ToString());
                    nudKwota.Value = (decimal)CBase.rdr["Zaplata"];
                    txtUwagi.Text = CBase.rdr["Uwagi"].ToString();
                    Cstkod = CBase.rdr["Cst"].ToString();
                    // Any type other than 5 shows the payout entry.
                    if (docKP == 5)
                        cmbDocTyp.SelectedIndex = 0;
                    else
                        cmbDocTyp.SelectedIndex = 1;
                }
                catch (SqlCeException slex) { CErr.ShowSqlErr(slex); }
                catch (Exception ex) { CErr.ShowStdErr(ex); }
                finally { Cursor.Current = Cursors.Default; }
            }
			CBase.rdr.Close();
			// If no Doc row was found, Cstkod stays empty, no customer matches, and the customer
			// form opens.
			PopulateCst(CTools.GetProperString(Cstkod));
			PopulateRozl();
		}
		//wyswietla dane klienta
		public void PopulateCst(string kod)
		{
			Cursor.Current=Cursors.WaitCursor;
            advCst.DataRows.Clear();
            // kod goes into the SQL as given; both callers here pass it through GetProperString.
            // The column order matches the textCell column indexes, and SaveDoc reads columns 0
            // and 1 as code and name.
            advCst.DbConnector.Command = CBase.GetSqlCmd("SELECT Kod,Nazwa + Nazwa2,Miasto + ', ' + Adres,Nip,Saldo FROM Cst WHERE Kod='" + kod + "'");
            advCst.Reload();
			// An unknown code opens the customer form preset with that code.
			if(advCst.DataRows.Count==0)
			{
				Cursor.Current=Cursors.WaitCursor;
				XCst.frm.LoadDoc(kod,false);
				XCst.frm.Show();
			}
			Cursor.Current=Cursors.Default;
		}
		//wczytuje dane rozliczenia
		public void PopulateRozl()
		{
			Cursor.Current=Cursors.WaitCursor;
			
			RozNr = CBase.GetRecordStr("SELECT NrOdw FROM Roz WHERE DocNr='"+CTools.GetProperString(DocNr)+"'");
			
			// A linked document sets AddRoz again. When unlinked, AddRoz keeps the value LoadDoc
			// gave it.
			if(RozNr != "Niepowiazany")
			{
				AddRoz=true;
				try
				{
					CBase.rdr=CBase.ExecuteReader("SELECT * FROM Doc WHERE DocNr='"+CTools.GetProperString(RozNr)+"'");
					//jak jest rekord to uzupelnia dokument
					if (CBase.rdr.Read() == true)
					{
						string plTyp = CBase.rdr["PlTyp"].ToString();
						// With PlTyp "0" the three amounts keep their previous values.
						if(plTyp != "0")
						{
							if(docKP == 5)
							{
								kwotaRoz = CTools.GetDecimal(CBase.rdr["Brutto"].ToString());
								// The sum leaves out this document's own row, so on edit its
								// current amount is available again. For example, Brutto 300 with
								// 100 in other rows gives a limit of 200.
								rozliczone = CBase.ExecuteDecimal("SELECT Sum(Saldo) FROM Roz WHERE NrOdw='"+CTools.GetProperString(RozNr)+"' and not DocNr='"+CTools.GetProperString(DocNr)+"'");
								kwotaDoRoz = kwotaRoz - rozliczone;
							}
							else
							{
								kwotaRoz = CTools.GetDecimal(CBase.rdr["Brutto"].ToString());
								rozliczone = CBase.ExecuteDecimal("SELECT Sum(Rozl) FROM Roz WHERE NrOdw='"+CTools.GetProperString(RozNr)+"' and not DocNr='"+CTools.GetProperString(DocNr)+"'");
								kwotaDoRoz = kwotaRoz - rozliczone;
							}
						}
					}
					CBase.rdr.Close();
				}
                catch (SqlCeException slex) { CErr.ShowSqlErr(slex); }
                catch (Exception ex) { CErr.ShowStdErr(ex); }
				finally { Cursor.Current = Cursors.Default; }
			}
			Cursor.Current=Cursors.Default;
		}
		//drukowanie
		private void PrintDoc()
		{
			try {
				// Any exception during printing shows one generic message; ShutDown is skipped if
				// printing throws.
				CPrt prt=new CPrt(true,COptions.PrintType);

				prt.PrintBaseKpw(DocNr);

				prt.ShutDown();
			}
			catch
			{
				CMessages.MessageError("Błąd podczas drukowania!");
			}
			
		}
		#endregion

		/// <summary>
		/// Builds the layout. The Buttons order defines the indexes in tbrMain_ButtonClick, the
		/// save button starts hidden, and the note is limited to 40 characters.
		/// </summary>
		private void InitializeComponent()
		{
			this.rowTemplate1 = new Resco.Controls.AdvancedList.RowTemplate();
			this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
			this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
            this.cmbDocTyp = new System.Windows.Forms.ComboBox();
            this.lbl1 = new System.Windows.Forms.Label();
            this.advCst = new Resco.Controls.AdvancedList.AdvancedList();
            this.txtUwagi = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbrMain = new System.Windows.Forms.ToolBar();
            this.tbrOK = new System.Windows.Forms.ToolBarButton();
            this.tbrSave = new System.Windows.Forms.ToolBarButton();
            this.tbrClose = new System.Windows.Forms.ToolBarButton();
            this.tbrSep1 = new System.Windows.Forms.ToolBarButton();
            this.tbrPrt = new System.Windows.Forms.ToolBarButton();
            this.tbrSep2 = new System.Windows.Forms.ToolBarButton();
            this.tbrCst = new System.Windows.Forms.ToolBarButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
			this.nudKwota = new Resco.Controls.NumericUpDown.NumericUpDown();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rowTemplate1
			// 
			this.rowTemplate1.BackColor = System.Drawing.Color.White;
			this.rowTemplate1.CellTemplates.Add(this.textCell1);
			this.rowTemplate1.CellTemplates.Add(this.textCell2);
			this.rowTemplate1.CellTemplates.Add(this.textCell3);
			this.rowTemplate1.CellTemplates.Add(this.textCell4);
			this.rowTemplate1.CellTemplates.Add(this.textCell5);
			this.rowTemplate1.ForeColor = System.Drawing.Color.Black;
			this.rowTemplate1.Height = 64;
			this.rowTemplate1.Name = "rowTemplate1";
			// 
			// textCell1
			// 
			this.textCell1.CellSource.ColumnIndex = 0;
			this.textCell1.DesignName = "textCell1";
			this.textCell1.FormatString = "Klient: {0}";
			this.textCell1.Location = new System.Drawing.Point(0, 0);
			this.textCell1.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell2
			// 
			this.textCell2.CellSource.ColumnIndex = 1;
			this.textCell2.DesignName = "textCell2";
			this.textCell2.FormatString = "Nazwa: {0}";
			this.textCell2.Location = new System.Drawing.Point(0, 16);
			this.textCell2.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell3
			// 
			this.textCell3.CellSource.ColumnIndex = 2;
			this.textCell3.DesignName = "textCell3";
			this.textCell3.FormatString = "Adres: {0}";
			this.textCell3.Location = new System.Drawing.Point(0, 32);
			this.textCell3.Size = new System.Drawing.Size(-1, 16);
			// 
			// textCell4
			// 
			this.textCell4.CellSource.ColumnIndex = 3;
			this.textCell4.DesignName = "textCell4";
			this.textCell4.FormatString = "NIP: {0}";
			this.textCell4.Location = new System.Drawing.Point(0, 48);
			this.textCell4.Size = new System.Drawing.Size(120, 16);
			// 
			// textCell5
			// 
			this.textCell5.CellSource.ColumnIndex = 4;
			this.textCell5.DesignName = "textCell5";
			this.textCell5.FormatString = "Należność: {0:0.00} zł";
			this.textCell5.Location = new System.Drawing.Point(120, 48);
			this.textCell5.Size = new System.Drawing.Size(-1, 16);
			// 
			// cmbDocTyp
			// 
			this.cmbDocTyp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocTyp.Enabled = false;
			this.cmbDocTyp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.cmbDocTyp.Location = new System.Drawing.Point(66, 26);
			this.cmbDocTyp.Name = "cmbDocTyp";
			this.cmbDocTyp.Size = new System.Drawing.Size(168, 20);
			this.cmbDocTyp.TabIndex = 8;
			// 
			// lbl1
			// 
			this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.lbl1.Location = new System.Drawing.Point(6, 28);
			this.lbl1.Name = "lbl1";
			this.lbl1.Size = new System.Drawing.Size(58, 16);
			this.lbl1.Text = "Dokument:";
			this.lbl1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// advCst
			// 
			this.advCst.BackColor = System.Drawing.Color.White;
			this.advCst.DataRows.Clear();
			this.advCst.Dock = System.Windows.Forms.DockStyle.Top;
			this.advCst.Location = new System.Drawing.Point(0, 74);
			this.advCst.Name = "advCst";
			this.advCst.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.FullRow;
			this.advCst.Size = new System.Drawing.Size(242, 65);
			this.advCst.TabIndex = 7;
			this.advCst.Templates.Add(this.rowTemplate1);
			// 
			// txtUwagi
			// 
			this.txtUwagi.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtUwagi.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.txtUwagi.Location = new System.Drawing.Point(0, 139);
			this.txtUwagi.MaxLength = 40;
			this.txtUwagi.Multiline = true;
			this.txtUwagi.Name = "txtUwagi";
			this.txtUwagi.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtUwagi.Size = new System.Drawing.Size(242, 163);
			this.txtUwagi.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(6, 51);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 16);
			this.label1.Text = "Kwota:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrOK);
			this.tbrMain.Buttons.Add(this.tbrSave);
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Buttons.Add(this.tbrSep1);
			this.tbrMain.Buttons.Add(this.tbrPrt);
			this.tbrMain.Buttons.Add(this.tbrSep2);
			this.tbrMain.Buttons.Add(this.tbrCst);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			//
			tbrSave.Visible=false;
			tbrSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			tbrSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// lblInfo
			// 
			this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.lblInfo.ForeColor = System.Drawing.SystemColors.GrayText;
			this.lblInfo.Location = new System.Drawing.Point(6, 7);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(220, 16);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.nudKwota);
			this.panel1.Controls.Add(this.cmbDocTyp);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.lbl1);
			this.panel1.Controls.Add(this.lblInfo);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(242, 74);
			// 
			// nudKwota
			// 
			this.nudKwota.DecimalPlaces = 2;
			this.nudKwota.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.nudKwota.Location = new System.Drawing.Point(66, 48);
			this.nudKwota.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
			this.nudKwota.MinusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
			this.nudKwota.Name = "nudKwota";
			this.nudKwota.PlusButton.BorderStyle = Resco.Controls.NumericUpDown.RescoBorderStyle.Flat;
			this.nudKwota.Size = new System.Drawing.Size(102, 20);
			this.nudKwota.TabIndex = 84;
			// 
			// FKpw
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(242, 302);
			this.ControlBox = false;
			this.Controls.Add(this.txtUwagi);
			this.Controls.Add(this.advCst);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbrMain);
			this.Name = "FKpw";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(FKpw_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}


        private void FKpw_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled and the form is only hidden, so the instance and its fields
            // remain for the next LoadDoc call.
            e.Cancel = true;
            Hide();
        }
	}
}
