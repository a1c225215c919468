/*
 * Checks CBase, CTools and COptions directly on the test database, with no form shown. It covers
 * schema creation and checking, money totals and their rounding, date ranges, document numbering
 * and the unique article code. It also covers a missing database file, document deletion with
 * balance reversal, saving options and the schema update. Rows come from the two static helpers or
 * raw SQL, and tests that move dbPath or options restore them in finally.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	public class DatabaseTests : ProgramTest
	{
		/// <summary>
		/// Inserts only the header columns the tests read; RokId is taken from the date's year, so
		/// per-year numbering follows DocDta.
		/// </summary>
		static void Doc(string nr, int typ, int id, DateTime dta, string cst)
		{
			SqlCeCommand c = CBase.GetSqlCmd("INSERT INTO Doc (DocNr,RokId,DocId,DocTyp,Usr,DocDta,Cst) VALUES (@nr,@rok,@id,@typ,'P01',@dta,@cst)");
			c.Parameters.AddWithValue("@nr", nr);
			c.Parameters.AddWithValue("@rok", dta.Year);
			c.Parameters.AddWithValue("@id", id);
			c.Parameters.AddWithValue("@typ", typ);
			c.Parameters.AddWithValue("@dta", dta);
			c.Parameters.AddWithValue("@cst", cst);
			c.ExecuteNonQuery();
		}

		/// <summary>
		/// Builds the SQL as text with each decimal formatted by CTools.GetDecimalSql rather than
		/// sent as a parameter; DocId is always 1, so lines belong to their document through DocNr.
		/// </summary>
		static void Pos(string docNr, string kod, decimal ilosc, decimal vat, decimal netto, decimal rabat)
		{
			CBase.ExecuteSql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Ilosc,Vat,Netto,Rabat) VALUES ('" + docNr + "',1,'" + kod + "','Towar',"
				+ CTools.GetDecimalSql(ilosc.ToString()) + "," + CTools.GetDecimalSql(vat.ToString()) + ","
				+ CTools.GetDecimalSql(netto.ToString()) + "," + CTools.GetDecimalSql(rabat.ToString()) + ")");
		}

		[Fact]
		public void CreateBaseBuildsTheSchemaThatCheckDataBaseAccepts()
		{
			Assert.True(CBase.CheckDataBase());
			// A new database holds five VAT rates.
			Assert.Equal(5, CBase.GetRecordInt("SELECT COUNT(*) FROM Vat"));
		}

		[Fact]
		public void DocumentTotalsKeepTheirFractions()
		{
			Doc("FV/1", 0, 1, new DateTime(2024, 3, 5), "K1");
			// 12.34 * 3 = 37.02, gross 45.5346 -> 45.53; 5% off: 11.723 -> 11.72, * 3 = 35.16, gross 43.2468 -> 43.25
			Pos("FV/1", "A", 3m, 23m, 12.34m, 5m);
			// 9.99 * 2 = 19.98, gross 21.5784 -> 21.58; 5% off: 9.4905 -> 9.49, * 2 = 18.98, gross 20.4984 -> 20.50
			Pos("FV/1", "B", 2m, 8m, 9.99m, 5m);

			Assert.Equal(12.34m, CBase.ExecuteDecimal("SELECT Netto FROM Pos WHERE Kod='A'"));
			// The discounted unit price is rounded before the quantity is applied: 11.723 becomes
			// 11.72, times 3 gives 35.16 rather than 35.169.
			Assert.Equal(35.16m, CBase.ExecuteDecimal("SELECT SUM(ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc) FROM Pos WHERE Kod='A'"));
			// Net 37.02 + 19.98 = 57.00 and gross 45.53 + 21.58 = 67.11; after discount net 35.16
			// + 18.98 = 54.14 and gross 43.25 + 20.50 = 63.75.
			Assert.Equal("Netto/Brutto: 57.00/67.11 zł\nPo rabacie: 54.14/63.75 zł", CBase.RecordSumDoc("FV/1"));
			// After RecordSumDoc, cenaBrutto holds the gross before discount, while BruttoDoc
			// returns the gross after it.
			Assert.Equal(67.11m, CBase.cenaBrutto);
			Assert.Equal(63.75m, CBase.BruttoDoc("FV/1"));
		}

		[Fact]
		public void GetBetweenDateTakesBothBoundaryDaysWhole()
		{
			// DocIds are powers of two, so the sum shows which rows matched: only D2 (midnight of
			// 1 March) and D4 (the last second of 31 March) are in, 2 + 4 = 6.
			Doc("D1", 0, 1, new DateTime(2024, 2, 29, 23, 59, 59), "K1");
			Doc("D2", 0, 2, new DateTime(2024, 3, 1), "K1");
			Doc("D4", 0, 4, new DateTime(2024, 3, 31, 23, 59, 59), "K1");
			Doc("D8", 0, 8, new DateTime(2024, 4, 1), "K1");

			string between = CTools.GetBetweenDate(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
			Assert.Equal(6, CBase.GetRecordInt("SELECT SUM(DocId) FROM Doc WHERE DocDta " + between));
		}

		[Fact]
		public void GetLastNrNumbersPerTypeYearAndMonth()
		{
			Doc("FV/1/23", 0, 1, new DateTime(2023, 12, 31), "K1");
			Doc("FV/2/23", 0, 2, new DateTime(2023, 12, 31), "K1");
			Doc("FV/7/24", 0, 7, new DateTime(2024, 3, 10), "K1");
			Doc("WZ/40/24", 1, 40, new DateTime(2024, 3, 10), "K1");

			int nrFV = COptions.NrFV;
			try
			{
				COptions.NrFV = 1;
				// The next number is the highest DocId for the type and year plus one: 2023 FV has
				// 1 and 2, giving 3; 2024 FV has 7, giving 8; WZ of type 1 has 40, giving 41; 2025
				// has none, giving NrFV.
				Assert.Equal(3, CBase.GetLastNr(0, 2023));
				Assert.Equal(8, CBase.GetLastNr(0, 2024));
				Assert.Equal(41, CBase.GetLastNr(1, 2024));
				Assert.Equal(1, CBase.GetLastNr(0, 2025));
				// the start number from the options wins only while it is above the documents' numbers
				COptions.NrFV = 5;
				Assert.Equal(8, CBase.GetLastNr(0, 2024));
				Assert.Equal(5, CBase.GetLastNr(0, 2025));
			}
			finally
			{ COptions.NrFV = nrFV; }

			// With a month given, only that month's documents count: March 2024 holds DocId 7,
			// giving 8; April 2024 holds none and gives 1; December 2023 gives 3.
			Assert.Equal(8, CBase.GetLastNr(0, 2024, 3));
			Assert.Equal(1, CBase.GetLastNr(0, 2024, 4));
			Assert.Equal(3, CBase.GetLastNr(0, 2023, 12));
		}

		[Fact]
		public void DuplicateArticleCodeRaises25016IgnoringCase()
		{
			CBase.ExecuteSql("INSERT INTO Art (Img,Kod,Nazwa) VALUES (-1,'KAWA','Kawa')");
			foreach (string kod in new string[] { "KAWA", "kawa" })
			{
				// The same code and its lower-case form are both rejected with native error 25016,
				// and the table keeps its single row.
				SqlCeException e = Assert.Throws<SqlCeException>(delegate { CBase.ExecuteSql("INSERT INTO Art (Img,Kod,Nazwa) VALUES (-1,'" + kod + "','Kawa')"); });
				Assert.Equal(25016, e.NativeError);
			}
			Assert.Equal(1, CBase.RecordCount("Art"));
		}

		[Fact]
		public void MissingDatabaseOffersCreationThroughCErr()
		{
			string dbPath = CBase.dbPath;
			try
			{
				CBase.Close();
				// With no file at the new path, Open asks whether to create the database; the No
				// answer leaves the connection closed.
				CBase.dbPath = COptions.ApplicationPath + "\\brak.sdf";
				Dialogs.Expect(DialogResult.No);
				CBase.Open();
				Assert.Contains("Brak bazy danych! Utworzyć bazę danych?", Dialogs.Seen);
				Assert.Equal(ConnectionState.Closed, CBase.GetCnn().State);
			}
			finally
			{
				// The real path is restored and reopened even when an assertion fails, so the
				// final check and later tests run on the usual database.
				CBase.dbPath = dbPath;
				CBase.Open();
			}
			Assert.True(CBase.CheckDataBase());
		}

		[Fact]
		public void DelDocTakesItsItemsAndPaymentAndReversesTheBalance()
		{
			CBase.ExecuteSql("INSERT INTO Cst (Kod,Nazwa,Saldo) VALUES ('K1','Klient',100.00)");
			Doc("FV/1", 0, 1, new DateTime(2024, 3, 5), "K1");
			Doc("FV/2", 0, 2, new DateTime(2024, 3, 5), "K1");
			Pos("FV/1", "A", 1m, 23m, 10m, 0m);
			Pos("FV/1", "B", 1m, 23m, 40m, 0m);
			Pos("FV/2", "A", 1m, 23m, 10m, 0m);
			// The FV/1 receivable is (10 + 40) x 1.23 = 61.50, the gross of its two lines.
			CBase.ExecuteSql("INSERT INTO Roz (Kod,DocNr,DtaWyst,DtaTerm,Saldo,Rozl,PlTyp,NrOdw) VALUES ('K1','FV/1',GETDATE(),GETDATE(),61.50,0,0,'')");

			// DelDoc removes only FV/1's lines, its Roz row and its header, and takes the
			// receivable off the customer: 100.00 - 61.50 = 38.50.
			CBase.DelDoc("FV/1");

			Assert.Equal(0, CBase.RecordCount("Pos WHERE DocNr='FV/1'"));
			Assert.Equal(1, CBase.RecordCount("Pos WHERE DocNr='FV/2'"));
			Assert.Equal(0, CBase.RecordCount("Roz"));
			Assert.Equal(1, CBase.RecordCount("Doc"));
			Assert.Equal(38.50m, CBase.ExecuteDecimal("SELECT Saldo FROM Cst WHERE Kod='K1'"));
		}

		[Fact]
		public void SavedOptionsComeBackFromLoadOptions()
		{
			// Loaded first so that the values kept for finally are the stored ones.
			COptions.LoadOptions();
			string usrName = COptions.UsrName;
			int nrFV = COptions.NrFV;
			try
			{
				COptions.UsrName = "Zofia Żółć";
				COptions.NrFV = 77;
				// After saving, the fields are cleared and reloaded; the saved values must come
				// back, Polish letters in the name included.
				COptions.SaveDataOptions();
				COptions.UsrName = "";
				COptions.NrFV = 1;
				COptions.LoadOptions();
				Assert.Equal("Zofia Żółć", COptions.UsrName);
				Assert.Equal(77, COptions.NrFV);
			}
			finally
			{
				COptions.UsrName = usrName;
				COptions.NrFV = nrFV;
				// Saving again writes the earlier values back to storage.
				COptions.SaveDataOptions();
			}
		}

		[Fact]
		public void UpdateBaseOnACurrentDatabaseKeepsItValid()
		{
			// GetUninitializedObject makes an FMain without running its constructor, so the
			// private UpdateBase can be invoked without building the form.
			object frm = FormatterServices.GetUninitializedObject(typeof(FMain));
			typeof(FMain).GetMethod("UpdateBase", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, null);
			Assert.True(CBase.CheckDataBase());
			// After the update the first VAT rate is still 23.
			Assert.Equal(23m, CBase.ExecuteDecimal("SELECT Vat FROM Vat WHERE Pos=1"));
			AssertNoSurprise();
		}
	}
}
