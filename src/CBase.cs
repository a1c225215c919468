/*
 * Static data-access layer over one SQL Server Compact database file in the application folder. It
 * opens, upgrades, creates, compacts and deletes that file, and runs SQL built as strings against
 * it. Every query helper works on the single static connection. ExecuteReader and the GetRecord*
 * helpers also reuse one static command and the static reader field, so each reader they hand out
 * must be closed before the next call through them. Open has to succeed before any query runs. On
 * top of this plumbing sit document routines: deleting a document while reversing its settlement
 * and customer balance, allocating document numbers, net/gross totals with VAT and discounts,
 * summary queries, and repairs that recompute stock, payments and balances from the documents.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data;
using System.Collections.Generic;
using System.Globalization;

namespace Pocket_Seller
{
	public class CBase
	{
		/// <summary>
		/// The one connection behind every command built here. It gets its data source only in
		/// Open, so it cannot be used before Open runs.
		/// </summary>
		public static SqlCeConnection cnn = new SqlCeConnection();
		/// <summary>
		/// Reader field shared by ExecuteReader callers. Each helper that assigns it replaces
		/// whatever reader it held, so a caller must finish with it before calling another such
		/// helper.
		/// </summary>
		static public SqlCeDataReader rdr;
		/// <summary>
		/// Shared command reused by ExecuteReader, which only swaps its CommandText. Open binds it
		/// to cnn, so readers fail until Open has run.
		/// </summary>
		public static SqlCeCommand cmd = new SqlCeCommand();
		public static string dbPath = COptions.ApplicationPath + "\\db.sdf";
		/// <summary>
		/// Target of the format upgrade in Open. The upgraded copy is written here, then moved over
		/// dbPath.
		/// </summary>
		public static string nwPath = COptions.ApplicationPath + "\\db.new";
		/// <summary>
		/// Połączenie z bazą danych
		/// </summary>
		static public void Open()
		{
			// Setting ConnectionString on every call is what lets the recursive retry after an
			// upgrade reopen the same path.
			try
			{
				cnn.ConnectionString = "Data Source=" + dbPath;
				cnn.Open();
				cmd.Connection = cnn;
			}
			catch (SqlCeException sqlcee)
			{
				// Only native error 25138 leads to the upgrade prompt. If the user answers No, the
				// connection stays closed and no message follows. Any other SqlCeException is
				// shown to the user.
				if (sqlcee.NativeError == 25138)
				{
					if (CMessages.MessageYesNo("Aktualizować bazę do nowej wersji?") == DialogResult.Yes)
					{
						// This code runs inside a catch block, so an exception from Upgrade,
						// Delete or Move is not caught by the handlers here and reaches the
						// caller.
						SqlCeEngine sce = new SqlCeEngine("Data Source=" + dbPath);
						sce.Upgrade("Data Source=" + nwPath);
						// The original file is deleted only after Upgrade has written the new
						// copy. A failed upgrade therefore leaves the old file in place.
						File.Delete(dbPath);
						File.Move(nwPath, dbPath);
						CMessages.MessageOk("Baza zaktualizowana pomyślnie.");
						// Recursive retry on the replaced file. If the same native error came
						// back, the prompt would appear again.
						Open();
					}
				}
				else
					CErr.ShowSqlErr(sqlcee);
			}
			catch (Exception ex)
			{ CErr.ShowStdErr(ex); }
		}
		/// <summary>
		/// Rozłączenie z bazą danych
		/// </summary>
		static public void Close()
		{
			// Checking State first means calling Close on an already closed connection does
			// nothing.
			if (cnn.State == ConnectionState.Open)
				cnn.Close();
		}
		/// <summary>
		/// Pobranie ogólnego połączenia z bazą danych
		/// </summary>
		/// <returns></returns>
		static public SqlCeConnection GetCnn()
		{ return cnn; }
		/// <summary>
		/// Sprawdzenie czy baza danych istnieje jeżeli tak to czy posiada wszystkie wymagane tabele
		/// </summary>
		static public bool CheckDataBase()
		{
			// The result starts true, and each check can only turn it false. If the connection is
			// not open, no table is checked and true is returned.
			bool bRes = true;
			Cursor.Current = Cursors.WaitCursor;
			if (GetCnn().State == ConnectionState.Open)
			{
				// All five checks run even after one fails. The result is true only when every
				// table is found.
				if (!TableExist("Doc")) bRes = false;
				if (!TableExist("Pos")) bRes = false;
				if (!TableExist("Cst")) bRes = false;
				if (!TableExist("Art")) bRes = false;
				if (!TableExist("Roz")) bRes = false;
			}
			Cursor.Current = Cursors.Default;
			return bRes;
		}
		/// <summary>
		/// Sprawdzenie czy istnieje wskazana tabela
		/// </summary>
		/// <param name="tbl">Nazwa tabeli</param>
		/// <returns></returns>
		static public bool TableExist(string tbl)
		{
			// TableExist counts matching rows in INFORMATION_SCHEMA.TABLES. GetRecordInt returns 0
			// on any error, so a failed query reads as a missing table.
			int iRes = GetRecordInt(string.Format("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='{0}'", SqlStr(tbl)));
			if (iRes != 0)
				return true;
			return false;
		}
		/// <summary>
		/// Returns a new command on cnn that the caller owns and must dispose.
		/// </summary>
		static public SqlCeCommand GetSqlCmd(string sql)
		{ return new SqlCeCommand(sql, cnn); }
		/// <summary>
		/// Wykonanie przekazanego polecenia Sql
		/// </summary>
		/// <param name="sql">Polecenie Sql</param>
		static public void ExecuteSql(string sql)
		{
			// Nothing is caught here. A failing statement reaches the caller, and in that case the
			// Dispose and the cursor reset below do not run.
			Cursor.Current = Cursors.WaitCursor;
			SqlCeCommand cmd = GetCommand(sql);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Wykonanie przekazanego polecenia Sql zwracającego wynik Decimal
		/// </summary>
		/// <param name="sql">Polecenie Sql</param>
		/// <returns></returns>
		static public decimal ExecuteDecimal(string sql)
		{
			// Returns 0 when the query yields NULL, throws, or returns a non-decimal value.
			decimal resDec = 0;
			SqlCeCommand cmd = GetCommand(sql);
			try
			{
				// Unboxing to decimal? only accepts a boxed decimal or null. DBNull or an int
				// result throws InvalidCastException, which is swallowed, and 0 is returned.
				decimal? val = (decimal?)cmd.ExecuteScalar();
				if (val != null)
					resDec = (decimal)val;
			}
			catch { }
			cmd.Dispose();
			return resDec;
		}
		/// <summary>
		/// Wykonanie przekazanego polecenia Sql zwracającego DataReader
		/// </summary>
		/// <param name="sSql">Polecenie Sql</param>
		/// <returns></returns>
		static public SqlCeDataReader ExecuteReader(string sSql)
		{
			// Reuses the shared command, so this reader must be closed before the next
			// ExecuteReader call. The caller owns the returned reader.
			cmd.CommandText = sSql;
			return cmd.ExecuteReader();
		}
		/// <summary>
		/// Like GetSqlCmd, this builds a fresh command on the shared connection that the caller
		/// must dispose.
		/// </summary>
		static public SqlCeCommand GetCommand(string sql)
		{ return new SqlCeCommand(sql, GetCnn()); }
		/// <summary>
		/// Wykonanie przekazanego polecenia Sql wynikiem będzie sformatowany rekord danych
		/// </summary>
		/// <param name="sql">Polecenie Sql</param>
		/// <returns></returns>
		static public SqlCeDataReader GetReader(string sql)
		{
			// The reader comes from its own command rather than the shared one. RepairSaldaCst
			// relies on this to keep an outer reader open while it calls GetRecordStr inside the
			// loop.
			SqlCeCommand cmd = GetCommand(sql);
			SqlCeDataReader rdr = cmd.ExecuteReader();
			cmd.Dispose();
			return rdr;
		}
		/// <summary>
		/// Usunięcie bazy danych
		/// </summary>
		static public void DatabaseDelete()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The connection is closed before deleting so the database file is no longer held
				// open. The static connection keeps its ConnectionString for a later Open.
				cnn.Close();
				File.Delete(dbPath);
			}
			catch (SqlCeException sqlcee)
			{ CErr.ShowSqlErr(sqlcee); }
			catch (Exception ex)
			{ CErr.ShowStdErr(ex); }
			finally
			{ Cursor.Current = Cursors.Default; }
		}
		/// <summary>
		/// Utworzenie bazy danych
		/// </summary>
		static public void DatabaseCreate()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// This creates an empty database at dbPath with no tables. CreateBase is the
				// routine that also builds the schema.
				SqlCeEngine sce = new SqlCeEngine("Data Source=" + dbPath);
				sce.CreateDatabase();
				Open();
			}
			catch (SqlCeException sqlcee)
			{ CErr.ShowSqlErr(sqlcee); }
			catch (Exception ex)
			{ CErr.ShowStdErr(ex); }
			finally
			{ Cursor.Current = Cursors.Default; }
		}
		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
		/// a''b. Null becomes an empty string.
		/// </summary>
		static private string SqlStr(string s)
		{
			if (s == null)
				return "";
			return s.Replace("'", "''");
		}
		/// <summary>
		/// Usunięcie dokumentu
		/// </summary>
		/// <param name="str"></param>
		static public void DelDoc(string str)
		{
			string key = SqlStr(str);
			// For a cash document, NrOdw holds the number of the document it settles. Its Roz row
			// is adjusted in the else branch below.
			string nrOdw = GetRecordStr("SELECT NrOdw FROM Roz WHERE DocNr='" + key + "'");
			// This is only a presence test. GetRecordStr returns "" when no Roz row exists, and
			// then only the Doc row is deleted.
			string docNr = GetRecordStr("SELECT DocNr FROM Roz WHERE DocNr='" + key + "'");
			if(docNr.Length>0)
			{
				string saldo = CTools.GetDecimalSql(GetRecordStr("SELECT Saldo FROM Roz WHERE DocNr='" + key + "'"));
				string rozl = CTools.GetDecimalSql(GetRecordStr("SELECT Rozl FROM Roz WHERE DocNr='" + key + "'"));
				string cst = GetRecordStr("SELECT Cst FROM Doc WHERE DocNr='" + key + "'");
				// Doc.DocTyp decides the branch. A missing Doc row yields 0 and falls into the
				// non-cash branch.
				int docTyp = GetRecordInt("SELECT DocTyp FROM Doc WHERE DocNr='" + key + "'");
				if (docTyp != (int)DOCUMENT_TYPE.DT_WKP && docTyp != (int)DOCUMENT_TYPE.DT_RKP)
				{
					// Removing the dots keeps the sign, so only the sign is tested here, e.g.
					// "12.50" becomes 1250 > 0. An open Saldo is taken off the customer's balance;
					// otherwise a positive Rozl is added back.
					if (Convert.ToDecimal(saldo.Replace(".", "")) > 0)
						ExecuteSql("UPDATE Cst SET Saldo = Saldo - " + saldo + " WHERE Kod ='" + SqlStr(cst) + "'");
					else if (Convert.ToDecimal(rozl.Replace(".", "")) > 0)
						ExecuteSql("UPDATE Cst SET Saldo = Saldo + " + rozl + " WHERE Kod ='" + SqlStr(cst) + "'");
					// The Roz row is deleted after the balance update, because the amounts above
					// were read from it.
					ExecuteSql("DELETE Roz WHERE DocNr='" + key + "'");
				}
				else
				{
					// For cash documents, a non-zero Saldo is returned to the settled document and
					// the customer. Otherwise Rozl is returned to the settled document's Rozl, and
					// the customer balance again gains the amount.
					if (!saldo.Equals("0.00"))
					{
						ExecuteSql("UPDATE Roz SET Saldo = Saldo + " + saldo + " WHERE DocNr='" + SqlStr(nrOdw) + "'");
						ExecuteSql("UPDATE Cst SET Saldo = Saldo + " + saldo + " WHERE Kod='" + SqlStr(cst) + "'");
						ExecuteSql("DELETE Roz WHERE DocNr='" + key + "'");
					}
					else
					{
						ExecuteSql("UPDATE Roz SET Rozl = Rozl + " + rozl + " WHERE DocNr='" + SqlStr(nrOdw) + "'");
						ExecuteSql("UPDATE Cst SET Saldo = Saldo + " + rozl + " WHERE Kod='" + SqlStr(cst) + "'");
						ExecuteSql("DELETE Roz WHERE DocNr='" + key + "'");
					}
				}
			}
			// Always runs, whether or not a Roz row existed. Pos rows go with the Doc row through
			// the cascading FK_Pos_Doc that CreateBase creates.
			ExecuteSql("DELETE Doc WHERE DocNr='" + key + "'");
		}
		/// <summary>
		/// Wyczyszczenie dokumentów według wskazanych parametrów
		/// </summary>
		/// <param name="iOd">Od dokumentu</param>
		/// <param name="iDo">Do dokumentu</param>
		/// <param name="DocTyp">Typ dokumentu</param>
		static public void ClearDoc(int iOd, int iDo, int DocTyp)
		{
			// Both bounds are inclusive, and there is no year filter, so matching DocIds from
			// every year are removed. Pos rows cascade. Roz rows and customer balances are left as
			// they are.
			ExecuteSql(string.Format("DELETE Doc WHERE (DocId>={0} AND DocId<={1}) AND DocTyp={2}", iOd, iDo, DocTyp));
		}
		/// <summary>
		/// Pobranie ilości rekordów
		/// </summary>
		/// <param name="str">Z jakiej tabeli pobrać</param>
		/// <returns></returns>
		static public int RecordCount(string str)
		{
			// str is appended verbatim after FROM, so it can be a table name or a longer FROM
			// clause. Exceptions reach the caller.
			rdr = ExecuteReader("SELECT COUNT(*) FROM " + str);
			rdr.Read();
			int i = rdr.GetInt32(0);
			rdr.Close();
			return i;
		}
		/// <summary>
		/// Second output of RecordSumDoc: the gross total before discount. It is reset at the start
		/// of each call.
		/// </summary>
		public static decimal cenaBrutto = 0;
		/// <summary>
		/// Dodatkowa funkcja do liczenia netto/brutto względem VAT.
		/// </summary>
		/// <param name="nrDoc">Numer wskazanego dokumentu</param>
		/// <returns></returns>
		static public string RecordSumDoc(string nrDoc)
		{
			// Totals before discount (Sn, cenaBrutto) and after discount (Rn, Rb).
			decimal Sn = 0; decimal Rn = 0; decimal Rb = 0;
			cenaBrutto = 0;
			try
			{
				string _WNetto = "SUM(ROUND((Netto*Ilosc),2))";
				// Gross is computed per VAT group from net rounded per line, with CTools.GetVat()
				// supplying the rate term, and rounded once per group. For example, net 25.50 at a
				// rate term of 23 gives 25.50*123/100 = 31.365, rounded to 31.37.
				string _WBrutto = "ROUND(SUM(ROUND((Netto*Ilosc),2)*(" + CTools.GetVat() + "+100)/100),2)";
				// The discounted unit price is rounded before multiplying by quantity. For
				// example, Netto 10.00 with Rabat 15 gives 8.50, and 3 units give 25.50.
				string _RNetto = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
				string _RBrutto = "ROUND(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(" + CTools.GetVat() + "+100)/100),2)";

				string _SqlRes = "SELECT " + _WNetto + " AS WNetto," + _WBrutto + " AS WBrutto, " + _RNetto + " AS RNetto," + _RBrutto + " AS RBrutto FROM Pos WHERE DocNr='" + SqlStr(nrDoc) + "'";
				// Grouping by Vat yields one row per rate. The loop below adds the groups, so the
				// document total is the sum of per-rate rounded amounts.
				_SqlRes += " GROUP BY Vat";
				rdr = ExecuteReader(_SqlRes);
				while (rdr.Read())
				{
					Sn += CTools.GetDecimal(rdr["WNetto"].ToString());
					cenaBrutto += CTools.GetDecimal(rdr["WBrutto"].ToString());
					Rn += CTools.GetDecimal(rdr["RNetto"].ToString());
					Rb += CTools.GetDecimal(rdr["RBrutto"].ToString());
				}
				rdr.Close();
			}
			catch { }
			// Produces two display lines, one before and one after discount. If the query fails,
			// the swallowed exception leaves the sums reached so far, or 0.
			return "Netto/Brutto: " + CTools.GetDecimal(Sn) + "/" + CTools.GetDecimal(cenaBrutto) + " zł" + "\nPo rabacie: " + CTools.GetDecimal(Rn) + "/" + CTools.GetDecimal(Rb) + " zł";
		}
        /// <summary>
        /// Returns the discounted gross total, computed the same way as RBrutto in RecordSumDoc. It
        /// is 0 when the document has no positions or the query fails.
        /// </summary>
        static public decimal BruttoDoc(string nrDoc)
        {
            decimal Sb = 0;
            try
            {
                string _WBrutto = "ROUND(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(" + CTools.GetVat() + "+100)/100),2) AS WBrutto";

                string _SqlRes = "SELECT " + _WBrutto + " FROM Pos WHERE DocNr='" + SqlStr(nrDoc) + "'";
                _SqlRes += " GROUP BY Vat";
                rdr = ExecuteReader(_SqlRes);
                while (rdr.Read())
                {
                  Sb += CTools.GetDecimal(rdr["WBrutto"].ToString());
                }
                rdr.Close();
            }
            catch { }
            return Sb;
        }
		/// <summary>
		/// Funkcja pobierająca ogólną wartość przekazanych wartości dat
		/// </summary>
		/// <param name="dtp1"></param>
		/// <param name="dtp2"></param>
		/// <returns></returns>
		static public string RecordSumLst(DateTime dtp1, DateTime dtp2)
		{
			decimal Rn = 0; decimal Rb = 0;
			try
			{
				// Unlike RNetto in RecordSumDoc, S1 rounds only the discounted unit price and the
				// final sum, not each line's product. Totals may therefore differ from
				// per-document sums by a few hundredths.
				string sSql = "SELECT ROUND(SUM(ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2) AS S1," + "ROUND(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(" + CTools.GetVat() + "+100)/100),2) AS S2";
				// Documents dated within the range built by CTools.GetBetweenDate are included,
				// and DocTyp 7 and 8 are excluded.
				sSql += " FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE DocDta " + CTools.GetBetweenDate(dtp1, dtp2) + " AND DocTyp <> 7  AND DocTyp <> 8";
				sSql += " GROUP BY Vat";
				rdr = ExecuteReader(sSql);
				while (rdr.Read())
				{
					// The value text has "." replaced by the current culture's separator so
					// decimal.Parse, which uses that culture, reads it. A NULL value gives "",
					// which throws a FormatException that is ignored and stops the summing.
					Rn += decimal.Parse(GetDecimalSeparator(rdr.GetValue(0).ToString()));
					Rb += decimal.Parse(GetDecimalSeparator(rdr.GetValue(1).ToString()));
				}
				rdr.Close();
			}
			catch (SqlCeException sqlcee)
			{ CErr.ShowSqlErr(sqlcee); }
			catch (FormatException)
			{ }
			catch (Exception ex)
			{ CErr.ShowStdErr(ex); }
			finally { Cursor.Current = Cursors.Default; }
			return "Obrót po rabacie: " + CTools.GetDecimal(Rn) + " / " + CTools.GetDecimal(Rb) + " zł";
		}
		/// <summary>
		/// Pobranie następnego numeru do wystawienia dokumentu
		/// </summary>
		/// <param name="docTyp"></param>
		/// <returns></returns>
		static public int GetLastNr(int docTyp, int RokId)
		{
			// The start value comes from the options for the document type. A type not listed in
			// the switch keeps 1.
			int retVal = 1;
			int idVal = 0;
			switch (docTyp)
			{
				case (int)DocType.dtGFVA:
					retVal = COptions.NrFV;
					break;
				case (int)DocType.dtWZ:
					retVal = COptions.NrWZ;
					break;
				case (int)DocType.dtZS:
					retVal = COptions.NrZK;
					break;
				case (int)DocType.dtGFVS:
					retVal = COptions.NrSP;
					break;
				case (int)DocType.dtPZ:
					retVal = COptions.NrFZ;
					break;
				case (int)DOCUMENT_TYPE.DT_WKP:
					retVal = COptions.NrKP;
					break;
				case (int)DOCUMENT_TYPE.DT_RKP:
					retVal = COptions.NrKW;
					break;
				case 7:
					retVal = COptions.NrPW;
					break;
				case 8:
					retVal = COptions.NrWW;
					break;
			}
			try
			{
				// If no document of this type exists in year RokId, MAX is NULL, GetRecordInt
				// returns 0, and idVal becomes 1.
				idVal = GetRecordInt("SELECT MAX(DocId) FROM Doc WHERE DATEPART(YEAR,DocDta)=" + RokId + " AND DocTyp=" + docTyp) + 1;
			}
			catch { }
			// The larger number wins. For example, an option value of 50 with a stored maximum of
			// 12 (next 13) returns 50, while a stored maximum of 60 returns 61.
			if (retVal > idVal)
				return retVal;
			else
				return idVal;
		}
		/// <summary>
		/// Pobranie następnego numeru do wystawienia dokumentu zależne od miesiąca
		/// </summary>
		/// <param name="docTyp"></param>
		/// <param name="Month"></param>
		/// <returns></returns>
		static public int GetLastNr(int docTyp, int RokId, int Month)
		{
			int retVal = 1;
			try
			{
				// Numbering here restarts per month and ignores option values. A month with no
				// documents of this type gives 1.
				retVal = GetRecordInt("SELECT MAX(DocId) FROM Doc WHERE DATEPART(YEAR,DocDta)=" + RokId + " AND DATEPART(MONTH,DocDta)=" + Month + " AND DocTyp=" + docTyp) + 1;
			}
			catch { }
			return retVal;
		}

		/// <summary>
		/// Reads the first column of the first row as an int. No row, a NULL, non-integer text such
		/// as "12.5", or any query error all give 0.
		/// </summary>
		static public int GetRecordInt(string sql)
		{
			int iRes = 0;
			string sRes = "";
			try
			{
				rdr = ExecuteReader(sql);
				if (rdr.Read())
				{
					sRes = rdr.GetValue(0).ToString();
					if (sRes.Length > 0)
					{
						iRes = Convert.ToInt32(sRes);
					}
				}
				rdr.Close();
			}
			catch { }
			return iRes;
		}
		/// <summary>
		/// Returns the first column of the first row as text. An empty string means no row, a NULL,
		/// or an error, which is why callers test Length.
		/// </summary>
		static public string GetRecordStr(string sql)
		{
			string sRes = "";
			try
			{
				rdr = ExecuteReader(sql);
				if (rdr.Read())
				{
					sRes = rdr.GetValue(0).ToString();
				}
				rdr.Close();
			}
			catch { }
			return sRes;
		}
		/// <summary>
		/// Pobranie ilości zwrotnych rekordów przekazanego polecenia Sql
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		static public int GetRecordCount(string sql)
		{
			// Counts by reading every row, so the cost grows with the result size. Returns 0 on
			// error.
			int iRes = 0;
			try
			{
				rdr = ExecuteReader(sql);
				while (rdr.Read())
				{
					iRes += 1;
				}
				rdr.Close();
			}
			catch { }
			return iRes;
		}
		static public string GetDate(DateTime d)
		{
			// Builds a SQL date literal for midnight of the given day in yyyy-MM-dd form,
			// converted with style 102.
			return "CONVERT(DATETIME,'" + d.ToString("yyyy-MM-dd") + " 00:00:00',102)";
		}
		static public string GetDecimalSeparator(string s)
		{ return s.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator); }
		/// <summary>
		/// Utworzenie bazy danych
		/// </summary>
		static public void CreateBase()
		{
			if (CMessages.MessageYesNo("Utworzenie bazy danych spowoduje usunięcie dotychczasowych danych. Kontynuować?")
				== DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					// The connection is closed so the existing file can be deleted. Every earlier
					// table and row in it is lost.
					Close();
					string sFile = COptions.ApplicationPath + "\\db.sdf";
					File.Delete(sFile);
					SqlCeEngine sce = new SqlCeEngine("Data Source=" + sFile);
					sce.CreateDatabase();
					// Reopening makes the ExecuteSql calls below, which build commands on cnn, run
					// against the new file.
					Open();
					//Tabela Doc - dokumenty
					string sql = "CREATE TABLE Doc (";
					sql += "DocTyp TINYINT NOT NULL,";
					sql += "DocNr NVARCHAR (40) NOT NULL,";
					sql += "RokId INT NOT NULL,";
					sql += "DocId INT NOT NULL,";
					sql += "Usr NVARCHAR(8) NOT NULL,";
					sql += "DocDta DATETIME NULL,";
					sql += "Pos SMALLINT NULL,";
					sql += "DocReal SMALLINT NULL,";
					sql += "DocNa SMALLINT NULL,";
					sql += "PlTyp TINYINT NULL,";
					sql += "PlTrm SMALLINT NULL,";
					sql += "Rabat NUMERIC(12,2) NULL,";
					sql += "Cst NVARCHAR(20) NULL,";
					sql += "CstName NVARCHAR(40) NULL,";
					sql += "Uwagi NVARCHAR(40) NULL,";
					sql += "Brutto NUMERIC(12,2) NULL,";
					sql += "Zaplata NUMERIC(12,2) NULL,";
					sql += "DocRef NVARCHAR(20) NULL,";
					sql += "Status TINYINT NULL";
					sql += ")";
					ExecuteSql(sql);
					//Tabela Pos - pozycje
					sql = "CREATE TABLE Pos (";
					sql += "DocNr NVARCHAR(40) NOT NULL,";
					sql += "DocId INT NOT NULL,";
					sql += "Kod NVARCHAR(20) NOT NULL,";
					sql += "Nazwa NVARCHAR(40) NULL,";
					sql += "Sww NVARCHAR(16) NULL,";
					sql += "Jm NVARCHAR(5),";
					sql += "Ilosc NUMERIC(12,2) NULL,";
					sql += "Vat NUMERIC(12,2) NULL,";
					sql += "Netto NUMERIC(12,2) NULL,";
					sql += "Rabat NUMERIC(12,2) NULL";
					sql += ")";
					ExecuteSql(sql);
					//Tabela Art - artykuly
					sql = "CREATE TABLE Art (";
					sql += "Img INT NOT NULL,";
					sql += "Kod NVARCHAR (20) NOT NULL,";
					sql += "Nazwa NVARCHAR(40) NULL,";
					sql += "Grupa NVARCHAR(20) NULL,";
					sql += "Sww NVARCHAR(16) NULL,";
					sql += "Cena NUMERIC(10,2) NULL,";
					sql += "Zakup NUMERIC(10,2) NULL,";
					sql += "Stan NUMERIC(12,2) NULL,";
					sql += "Opa NUMERIC(12,2) NULL,";
					sql += "Jm NVARCHAR(5) NULL,";
					sql += "Vat NUMERIC(5,2) NULL,";
					sql += "Ean NVARCHAR(32) NULL,";
					sql += "Uwagi NVARCHAR(255) NULL";
					sql += ")";
					ExecuteSql(sql);
					//Tabela Cst - kontrahenci
					sql = "CREATE TABLE Cst (";
					sql += "Kod NVARCHAR(20) NOT NULL,";
					sql += "Nazwa NVARCHAR(40) NULL,";
					sql += "Nazwa2 NVARCHAR(40) NULL,";
					sql += "Adres NVARCHAR(40) NULL,";
					sql += "PKod NVARCHAR(6) NULL,";
					sql += "Miasto NVARCHAR(30) NULL,";
					sql += "Nip NVARCHAR(16) NULL,";
					sql += "Saldo NUMERIC(11,2) NULL,";
					sql += "Rabat NUMERIC(4,2) NULL,";
					sql += "PlTyp TINYINT NULL,";
					sql += "PlTrm SMALLINT NULL,";
					sql += "Tel NVARCHAR(20) NULL,";
					sql += "Fax NVARCHAR(20) NULL,";
					sql += "Email NVARCHAR(40) NULL,";
					sql += "Uwagi NVARCHAR(255) NULL,";
					sql += "LimitKredytu NUMERIC(12,2) NULL";
					sql += ")";
					ExecuteSql(sql);
					//Tabela Roz - platnosci
					sql = "CREATE TABLE Roz (";
					sql += "Kod NVARCHAR(20) NOT NULL,";
					sql += "DocNr NVARCHAR(20) NOT NULL,";
					sql += "DtaWyst DATETIME NULL,";
					sql += "DtaTerm DATETIME NULL,";
					sql += "Saldo NUMERIC(12,2) NULL,";
					sql += "Rozl NUMERIC(12,2) NULL,";
					sql += "PlTyp TINYINT NULL,";
					sql += "NrOdw NVARCHAR(20)";
					sql += ")";
					ExecuteSql(sql);
					//Tabela Stawki VAT
					sql = "CREATE TABLE Vat (";
					sql += "Nazwa NVARCHAR(20) NOT NULL,";
					sql += "Vat NUMERIC(12,2) NOT NULL,";
					sql += "Pos INT NOT NULL";
					sql += ")";
					ExecuteSql(sql);
					ExecuteSql("ALTER TABLE Vat ADD CONSTRAINT PK_Vat PRIMARY KEY (Nazwa)");
					// The Vat table is seeded with five rates. Pos decides their order.
					ExecuteSql("INSERT INTO Vat VALUES ('23%',23,1)");
					ExecuteSql("INSERT INTO Vat VALUES ('8%',8,2)");
					ExecuteSql("INSERT INTO Vat VALUES ('5%',5,3)");
					ExecuteSql("INSERT INTO Vat VALUES ('0%',0,4)");
					ExecuteSql("INSERT INTO Vat VALUES ('zw.',-1,5)");
					//Tabela Grp - grupy rabatowe
					sql = "CREATE TABLE Grp (";
					sql += "Grupa NVARCHAR(20) NOT NULL,";
					sql += "Rabat NUMERIC(12,2) NOT NULL";
					sql += ")";
					ExecuteSql(sql);
					//Tabela Rab - rabaty wg indiwidualnych ustaleń
					sql = "CREATE TABLE Rab (";
					sql += "Kod NVARCHAR(20) NOT NULL,";
					sql += "Cst NVARCHAR(20) NOT NULL,";
					sql += "Rabat NUMERIC(12,2) NOT NULL,";
					sql += "Typ INT NOT NULL";
					sql += ")";
					ExecuteSql(sql);
					//PK-indexy
					ExecuteSql("ALTER TABLE Doc ADD CONSTRAINT PK_Doc PRIMARY KEY (DocNr)");
					ExecuteSql("ALTER TABLE Art ADD CONSTRAINT PK_Art PRIMARY KEY (Kod)");
					ExecuteSql("ALTER TABLE Cst ADD CONSTRAINT PK_Cst PRIMARY KEY (Kod)");
					//FK-indexy
					ExecuteSql("ALTER TABLE Pos ADD CONSTRAINT FK_Pos_Doc FOREIGN KEY (DocNr) REFERENCES Doc(DocNr) ON DELETE CASCADE ON UPDATE CASCADE");
					ExecuteSql("ALTER TABLE Grp ADD CONSTRAINT PK_Grp PRIMARY KEY (Grupa)");
					ExecuteSql("ALTER TABLE Rab ADD CONSTRAINT PK_Rab PRIMARY KEY (Kod,Cst)");
					//Indexy
					ExecuteSql("CREATE INDEX IX_Pos ON Pos (DocNr)");
					ExecuteSql("CREATE INDEX IX_Kod ON Art (Kod)");
					ExecuteSql("CREATE INDEX IX_Nazwa ON Art (Nazwa)");
					ExecuteSql("CREATE INDEX IX_Kod ON Cst (Kod)");
					ExecuteSql("CREATE INDEX IX_Nazwa ON Cst (Nazwa)");
				}
				catch (SqlCeException sqlcee)
				{ CErr.ShowSqlErr(sqlcee); }
				catch (Exception ex)
				{ CErr.ShowStdErr(ex); }
				finally
				{ Cursor.Current = Cursors.Default; }
				// This message follows the try/catch, so it also appears after an error has been
				// shown.
				CMessages.MessageOk("Operacja utworzenia bazy danych zakończona!");
			}
		}
		/// <summary>
		/// Defragmentacja bazy danych
		/// </summary>
		static public void Compact()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Close();
				// Compact works on COptions.SqlDataFileName, not dbPath. The connection is closed
				// first so the engine can read the file.
				SqlCeEngine sce = new SqlCeEngine("Data Source=" + COptions.SqlDataFileName);
				sce.Compact("Data Source=" + COptions.SqlDataFileName + ".tmp");
				sce.Dispose();
				// The original file is deleted only after Compact has written the .tmp copy, so a
				// failed compaction leaves it intact. Any failure shows one generic message and
				// skips the reopen, leaving the connection closed.
				File.Delete(COptions.SqlDataFileName);
				File.Move(COptions.SqlDataFileName + ".tmp", COptions.SqlDataFileName);
				CMessages.MessageOk("Defragmentowanie bazy danych zakończone poprawnie!");
				Open();
			}
			catch { CMessages.MessageError("Błąd podczas defragmentowania bazy danych!"); }
			finally { Cursor.Current = Cursors.Default; }
		}
		static public bool ExistsFile(string file)
		{ return File.Exists(file); }
		static public void PopulateComboBox(ComboBox cmb, string sql, string fld)
		{
			// Clears existing items, then adds the fld column of every row as text, in query
			// order.
			cmb.Items.Clear();
			rdr = ExecuteReader(sql);
			while (rdr.Read())
				cmb.Items.Add(rdr[fld].ToString());
			if (!rdr.IsClosed) rdr.Close();
		}
		static public bool IsWorking()
		{
			bool b = false;
			try
			{
				// Takes the row with the highest Id in Wrk and returns true only when its Status
				// is 0. An empty or missing table, or any error, gives false.
				int r = GetRecordInt("SELECT MAX(Id) FROM Wrk");
				rdr = ExecuteReader("SELECT Status FROM Wrk WHERE Id=" + r);
				if (rdr.Read())
				{
					b = int.Parse(rdr[0].ToString()) == 0;
				}
				rdr.Close();
			}
			catch { }
			return b;
		}

		/// <summary>
		/// Output of ObliczaZst: SQL text of the statement built for the summary. It is cleared at
		/// the start of each run.
		/// </summary>
		public static string sqlZst = "";
		/// <summary>
		/// Hold the netto and brutto totals of the last group read, not grand totals.
		/// </summary>
		public static decimal cenaNettoZst = 0;
		public static decimal cenaBruttoZst = 0;
		/// <summary>
		/// Obliczenia sprzedaży
		/// </summary>
		/// <param name="dtp1"></param>
		/// <param name="dtp2"></param>
		/// <param name="PartSqlOfTypeZst"></param>
		static public void ObliczaSpr(DateTime dtp1, DateTime dtp2, string PartSqlOfTypeZst)
		{
			// Sales summary over documents of DocTyp 0, 1 and 3.
			ObliczaZst(dtp1, dtp2, PartSqlOfTypeZst, true);
		}
		/// <summary>
		/// Obliczenia zakupu
		/// </summary>
		/// <param name="dtp1"></param>
		/// <param name="dtp2"></param>
		/// <param name="PartSqlOfTypeZst"></param>
		static public void ObliczaZak(DateTime dtp1, DateTime dtp2, string PartSqlOfTypeZst)
		{
			// Purchase summary over documents of DocTyp 4.
			ObliczaZst(dtp1, dtp2, PartSqlOfTypeZst, false);
		}
		/// <summary>
		/// Obliczanie zestawienia
		/// </summary>
		/// <param name="dtp1"></param>
		/// <param name="dtp2"></param>
		/// <param name="PartSqlOfTypeZst"></param>
		static public void ObliczaZst(DateTime dtp1, DateTime dtp2, string PartSqlOfTypeZst, bool Sprzedaz)
		{
			try
			{
				string s = Sprzedaz ? "0,1,3" : "4";
				string bufStr = "";
				bool first = true;

				// Parallel lists with one entry per group. Index iPos ties a group's key, netto,
				// brutto and quantity together.
				List<string> lNetto = new List<string>();
				List<string> lBrutto = new List<string>();
				List<string> lIlosc = new List<string>();
				List<string> lPozycja = new List<string>();
				int iPos = -1;
				sqlZst = "";
				cenaNettoZst = 0;
				cenaBruttoZst = 0;
				bool isFirst = true;
				decimal iloscZst = 0;
				string pozycjaZst = "";
				// An argument longer than 100 characters is taken as a complete query returning
				// the same four columns in the same order. The grouping expression then becomes
				// DocTyp for the SQL built below.
				if (PartSqlOfTypeZst.Length > 100)
				{
					rdr = ExecuteReader(PartSqlOfTypeZst);
					PartSqlOfTypeZst = "DocTyp";
				}
				else
                    rdr = ExecuteReader(
                        "SELECT ROUND(SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc),2) AS S1," +
                        "ROUND(SUM(ROUND((ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc),2)*(" +
                        CTools.GetVat() +
                        "+100)/100),2) AS S2, " + PartSqlOfTypeZst + " AS S3, SUM(Pos.Ilosc) AS S4" +
                        " FROM Pos INNER JOIN Art ON Art.Kod=Pos.Kod INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE Doc.DocDta " +
                        CTools.GetBetweenDate(dtp1, dtp2) + " AND Doc.DocTyp IN(" + s +
                        ") GROUP BY " +
                        PartSqlOfTypeZst + " ,Pos.Vat ORDER BY " + PartSqlOfTypeZst);
				// Rows come ordered by the grouping key, one per VAT rate, so rows with the same
				// key are adjacent and consecutive equal keys are merged. For example, (A,23%),
				// (A,8%), (B,23%) give two entries, A with both rates summed and B.
				while (rdr.Read())
				{
					isFirst = false;
					if ((rdr.GetValue(2).ToString() == bufStr) || first)
					{
						// The first row seeds index 0. Placeholders are added with iPos at -1,
						// then iPos becomes 0 and the values overwrite them.
						if (first)
						{
							lNetto.Add(iPos.ToString());
							lBrutto.Add(iPos.ToString());
							lIlosc.Add(iPos.ToString());
							lPozycja.Add(iPos.ToString());
							iPos++;
						}
						cenaNettoZst += decimal.Parse(CTools.GetDecimalFormatted(rdr.GetValue(0).ToString()));
						cenaBruttoZst += decimal.Parse(CTools.GetDecimalFormatted(rdr.GetValue(1).ToString()));
						pozycjaZst = rdr.GetValue(2).ToString();
						iloscZst += decimal.Parse(CTools.GetDecimalFormatted(rdr.GetValue(3).ToString()));
						first = false;
						lNetto[iPos] = cenaNettoZst.ToString();
						lBrutto[iPos] = cenaBruttoZst.ToString();
						lIlosc[iPos] = iloscZst.ToString();
						lPozycja[iPos] = pozycjaZst;
					}
					else
					{
						// A new key opens a new entry, and the running totals restart from this
						// row's values.
						iPos++;
						lNetto.Add(iPos.ToString());
						lBrutto.Add(iPos.ToString());
						lIlosc.Add(iPos.ToString());
						lPozycja.Add(iPos.ToString());
						cenaNettoZst = decimal.Parse(CTools.GetDecimalFormatted(rdr.GetValue(0).ToString()));
						cenaBruttoZst = decimal.Parse(CTools.GetDecimalFormatted(rdr.GetValue(1).ToString()));
						pozycjaZst = rdr.GetValue(2).ToString();
						iloscZst = decimal.Parse(CTools.GetDecimalFormatted(rdr.GetValue(3).ToString()));
						lNetto[iPos] = cenaNettoZst.ToString();
						lBrutto[iPos] = cenaBruttoZst.ToString();
						lIlosc[iPos] = iloscZst.ToString();
						lPozycja[iPos] = pozycjaZst;
					}
					// bufStr remembers this row's key so the next row can be compared with it.
					bufStr = rdr.GetValue(2).ToString();
				}
				rdr.Close();
                if (isFirst == false)
                {
					// Each group becomes a SELECT of constant values, joined with UNION ALL except
					// after the last. The FROM and WHERE are repeated so a row appears only for
					// the same range and types, and DISTINCT reduces it to one row.
					for (int i = 0; i < (iPos + 1); i++)
					{
						sqlZst += "SELECT DISTINCT '" + CTools.GetProperString(lPozycja[i]) +
							"' AS Pozycja,(" + CTools.GetDecimal(decimal.Parse(CTools.GetDecimalFormatted(lNetto[i]))) +
							") AS Netto, (" + CTools.GetDecimal(decimal.Parse(CTools.GetDecimalFormatted(lBrutto[i]))) +
							") AS Brutto, (" + CTools.GetDecimal(decimal.Parse(CTools.GetDecimalFormatted(lIlosc[i]))) +
							") AS Ilość FROM Pos INNER JOIN Art ON Art.Kod=Pos.Kod INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE DocDta " +
							CTools.GetBetweenDate(dtp1, dtp2) + " AND DocTyp IN (" + s + ") GROUP BY " + PartSqlOfTypeZst;
						if (iPos != i)
							sqlZst += " UNION ALL ";
					}
				}
				else
				{
                    // With no rows read, a grouped query is kept instead, using the same four
                    // column names as the union form.
                    sqlZst = "SELECT ROUND(SUM(ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2) AS Pozycja," + "ROUND(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(" +
					   CTools.GetVat() +
					   "+100)/100),2) AS Netto, " + PartSqlOfTypeZst + " AS Brutto, Pos.Ilosc AS Ilość" +
					   " FROM Pos INNER JOIN Art ON Art.Kod=Pos.Kod INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE DocDta " +
					   CTools.GetBetweenDate(dtp1, dtp2) + " AND DocTyp IN(" + s +
					   ") GROUP BY " +
					   PartSqlOfTypeZst + " ,Pos.Vat,Pos.Ilosc ORDER BY " + PartSqlOfTypeZst;
				}
			}
			catch (SqlCeException sqlcee)
			{ CErr.ShowSqlErr(sqlcee); }
			catch (FormatException)
			{ }
			catch (Exception ex)
			{ CErr.ShowStdErr(ex); }
			finally
			{ Cursor.Current = Cursors.Default; }
		}

		static public void RepairStany()
		{
			// Every stock level is reset first, so articles without any matching positions end at
			// 0.
			ExecuteSql("UPDATE Art SET Stan=0");
			// First pass: Stan is set to the summed quantity of each article on DocTyp 4
			// documents.
			SqlCeDataReader rdr = ExecuteReader("SELECT Pos.Kod,SUM(Pos.Ilosc) FROM Doc INNER JOIN Pos ON Doc.DocNr=Pos.DocNr WHERE Doc.DocTyp=4 GROUP BY Pos.Kod");
			while (rdr.Read())
			{
				ExecuteSql(string.Format("UPDATE Art SET Stan={1} WHERE Kod='{0}'", SqlStr(rdr[0].ToString()), CTools.GetDecimalSql(rdr[1].ToString())));
			}
			rdr.Close();
			// Second pass: quantities on DocTyp below 4 are subtracted. This must follow the first
			// pass, which overwrites Stan. For example, 10 on type 4 and 3 on lower types give 7.
			rdr = ExecuteReader("SELECT Pos.Kod,SUM(Pos.Ilosc) FROM Doc INNER JOIN Pos ON Doc.DocNr=Pos.DocNr WHERE Doc.DocTyp<4 GROUP BY Pos.Kod");
			while (rdr.Read())
			{
				ExecuteSql(string.Format("UPDATE Art SET Stan=Stan-{1} WHERE Kod='{0}'", SqlStr(rdr[0].ToString()), CTools.GetDecimalSql(rdr[1].ToString())));
			}
			rdr.Close();
		}
		static public void RepairSaldaCst()
		{
			// First pass: each DocTyp 5 (DT_WKP) document gets DocRef set to the document named in
			// its Uwagi, or "" when no such document exists. The outer reader comes from
			// GetReader, separate from the shared command that GetRecordStr reuses.
			SqlCeDataReader rdr = GetReader("SELECT DocNr,Uwagi FROM Doc WHERE DocTyp=5");
			while (rdr.Read())
			{
				string sKpNr = rdr[0].ToString();
				// The first 11 characters of Uwagi ("Zapłata za ", as FKpw writes it) are dropped to
				// leave the document number; a shorter note names no document.
				string sDocNr = (rdr[1].ToString().Length < 11) ? "" : rdr[1].ToString().Remove(0, 11);//(Zaplata do dokumentu FSS 1223/10/2012)
				string sRefNr = GetRecordStr(string.Format("SELECT DocNr FROM Doc WHERE DocNr='{0}'", SqlStr(sDocNr)));
				ExecuteSql(string.Format("UPDATE Doc SET DocRef='{0}' WHERE DocNr='{1}'", SqlStr(sRefNr), SqlStr(sKpNr)));
			}
			rdr.Close();
			rdr = GetReader("SELECT DocNr FROM Doc WHERE DocTyp=0");
			while (rdr.Read())
			{
				// Payments for one type 0 document are summed over the type 5 rows that reference
				// its DocNr. With no payments, the sum is empty and Zaplata stays unchanged.
				string sZapl = GetRecordStr(string.Format("SELECT SUM(Zaplata) FROM Doc WHERE DocTyp=5 AND DocRef='{0}'", SqlStr(rdr[0].ToString())));
				if (sZapl.Length > 0)
				{
					ExecuteSql(string.Format("UPDATE Doc SET Zaplata={1} WHERE DocTyp=0 AND DocNr='{0}'", SqlStr(rdr[0].ToString()), CTools.GetDecimalSql(sZapl)));
				}
			}
			rdr.Close();
			//Saldo kontrahenta
			ExecuteSql("UPDATE Cst SET Saldo=0");
			rdr = ExecuteReader("SELECT Cst,SUM(Brutto-Zaplata) FROM Doc WHERE DocTyp=0 GROUP BY Cst");
			while (rdr.Read())
			{
				ExecuteSql(string.Format("UPDATE Cst SET Saldo={0} WHERE Kod='{1}'", CTools.GetDecimalSql(rdr[1].ToString()), SqlStr(rdr[0].ToString())));
			}
			//platnosci
			string sql = "";
			// The Roz table is rebuilt from scratch: one row for each type 0 document with an
			// outstanding amount above 0.
			ExecuteSql("DELETE Roz");
			rdr = ExecuteReader("SELECT *,Brutto-Zaplata AS SaldoBrutto FROM Doc WHERE DocTyp=0 AND (Brutto-Zaplata)>0");
			while (rdr.Read())
			{
				sql = "INSERT INTO Roz (Kod,DocNr,DtaWyst,DtaTerm,Saldo,Rozl,PlTyp,NrOdw) VALUES (";
				sql += "'" + SqlStr(rdr["Cst"].ToString()) + "',";
				sql += "'" + SqlStr(rdr["DocNr"].ToString()) + "',";
				// The due date is the issue date plus PlTrm days. A NULL DocDta or PlTrm makes the
				// cast or parse throw, and nothing here catches it.
				DateTime wyst = (DateTime)rdr["DocDta"];
				DateTime term = wyst.AddDays(double.Parse(rdr["PlTrm"].ToString()));
				sql += CTools.GetDate(wyst) + ",";
				sql += CTools.GetDate(term) + ",";
				sql += CTools.GetDecimalSql(rdr["SaldoBrutto"].ToString()) + ",";
				// Rebuilt rows start with Rozl 0, PlTyp 0 and an empty NrOdw.
				sql += "0,";
				sql += "0,";
				sql += "'')";
				ExecuteSql(sql);
			}
		}
		/// <summary>
		/// Typy dokumentów kasowych (wartości kolumny Doc.DocTyp).
		/// </summary>
		public enum DOCUMENT_TYPE
		{
			/// <summary>
			/// Used by DelDoc to choose how amounts are reversed and by GetLastNr to choose the
			/// number option. RepairSaldaCst queries the value 5 directly.
			/// </summary>
			DT_WKP = 5,
			DT_RKP = 6
		}

		/// <summary>
		/// Rodzaje wydruku (COptions.PrintType).
		/// </summary>
		public enum PRINT_TYPE
		{
			PT_BITMAP = 2
		}

		/// <summary>
		/// Zestawienia w kolejności listy w FZst.
		/// </summary>
		public enum STATISTIC
		{
			/// <summary>
			/// Values run consecutively from 0, so each one matches a position in the list.
			/// Reordering the list requires renumbering these values.
			/// </summary>
			ST_DAY = 0,
			ST_MONTH = 1,
			ST_YEAR = 2,
			ST_PERIOD = 3,
			ST_CST = 4,
			ST_ART = 5,
			ST_ARTGRP = 6,
			ST_RAPORTKASOWY = 7,
			ST_ARTMAGAZYN = 8,
			ST_VAT = 9,
			ST_DOC = 10,
			ST_DOCKSIEGOWY = 11,
			ST_CENNIK = 12,
			ST_NALEZNOSCI = 13,
			ST_REMANENT = 14
		}
	}
}
