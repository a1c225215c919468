using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// FZst reports as the user runs them: a tab of the top toolbar, a report in the combo, the
	/// dates, then OK; the figures are read from the grid's rows. Printed reports are read from
	/// the graphic printer's printout.
	/// </summary>
	public class ReportTests : ProgramTest
	{

		// March 2024: Mleko 10 x 5.00 (cost 3.00, VAT 23) and Ser 2 x 15.00 less 10% (cost 10.00,
		// VAT 8) on an invoice, Chleb 4 x 3.00 (cost 2.00, VAT 5) on a receipt. A purchase, an
		// order and an April invoice stay out of the sales reports.
		public ReportTests()
		{
			Art("M1", "Mleko", "NABIAL", 3.00m);
			Art("S1", "Ser", "NABIAL", 10.00m);
			Art("C1", "Chleb", "PIECZ", 2.00m);
			Doc(0, "FV/1/2024", new DateTime(2024, 3, 5, 10, 0, 0));
			Pos("FV/1/2024", "M1", "Mleko", 10m, 5.00m, 0m, 23m);
			Pos("FV/1/2024", "S1", "Ser", 2m, 15.00m, 10m, 8m);
			Doc(3, "SP/1/2024", new DateTime(2024, 3, 20, 18, 30, 0));
			Pos("SP/1/2024", "C1", "Chleb", 4m, 3.00m, 0m, 5m);
			Doc(4, "FZ/1/2024", new DateTime(2024, 3, 10));
			Pos("FZ/1/2024", "M1", "Mleko", 100m, 3.00m, 0m, 23m);
			Doc(2, "ZK/1/2024", new DateTime(2024, 3, 12));
			Pos("ZK/1/2024", "S1", "Ser", 5m, 15.00m, 0m, 8m);
			Doc(0, "FV/2/2024", new DateTime(2024, 4, 1));
			Pos("FV/2/2024", "M1", "Mleko", 1m, 5.00m, 0m, 23m);
		}

		static void Art(string kod, string nazwa, string grupa, decimal zakup)
		{
			Sql("INSERT INTO Art (Img,Kod,Nazwa,Grupa,Cena,Zakup,Stan,Vat) VALUES (0,@p0,@p1,@p2,0,@p3,0,23)", kod, nazwa, grupa, zakup);
		}

		static void Doc(int typ, string nr, DateTime dta)
		{
			Sql("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Cst,CstName) VALUES (@p0,@p1,2024,1,'U',@p2,'K1','Klient')", typ, nr, dta);
		}

		static void Pos(string nr, string kod, string nazwa, decimal ilosc, decimal netto, decimal rabat, decimal vat)
		{
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Ilosc,Netto,Rabat,Vat) VALUES (@p0,1,@p1,@p2,@p3,@p4,@p5,@p6)", nr, kod, nazwa, ilosc, netto, rabat, vat);
		}

		/// <summary>Runs report <paramref name="report"/> of tab <paramref name="tab"/> for March 2024 on a new FZst.</summary>
		static FZst Open(int tab, int report)
		{
			FZst f = new FZst();
			f.Show();
			((Resco.Controls.CommonControls.ToolbarControl)Field(f, "toolbarTop")).ItemEnter(tab);
			((ComboBox)Field(f, "cmbZst")).SelectedIndex = report;
			((DateTimePicker)Field(f, "dtpData1")).Value = new DateTime(2024, 3, 1);
			((DateTimePicker)Field(f, "dtpData2")).Value = new DateTime(2024, 3, 31);
			typeof(FZst).GetMethod("btnOK_Click", Any).Invoke(f, new object[] { null, EventArgs.Empty });
			return f;
		}

		/// <summary>Runs report <paramref name="report"/> of tab <paramref name="tab"/> for March 2024 and gives the grid's rows.</summary>
		static List<object[]> Run(int tab, int report)
		{
			FZst f = Open(tab, report);
			try
			{
				return new List<object[]>((List<object[]>)Field(Field(f, "smartMain"), "data"));
			}
			finally
			{
				f.Dispose();
			}
		}

		/// <summary>The report's label (the text reports) and the combo item the report was picked by.</summary>
		static string[] Text(int tab, int report)
		{
			FZst f = Open(tab, report);
			try
			{
				return new string[] { ((Label)Field(f, "lblMain")).Text, ((ComboBox)Field(f, "cmbZst")).Text };
			}
			finally
			{
				f.Dispose();
			}
		}

		static void AssertRow(object[] row, string pozycja, params decimal[] figures)
		{
			Assert.Equal(pozycja, row[0].ToString());
			for (int i = 0; i < figures.Length; i++)
				Assert.Equal(figures[i], Convert.ToDecimal(row[i + 1]));
		}

		[Fact]
		public void DailySalesReportSumsNetGrossAndQuantityPerDay()
		{
			List<object[]> rows = Run(0, 0);

			// 5 March: 50.00*1.23 + 27.00*1.08 gross; the two VAT rates add into one day.
			Assert.Equal(2, rows.Count);
			AssertRow(rows[0], "2024-03-05", 77.00m, 90.66m, 12m);
			AssertRow(rows[1], "2024-03-20", 12.00m, 12.60m, 4m);
		}

		[Fact]
		public void PurchaseInPeriodAddsUpEveryVatRate()
		{
			Pos("FZ/1/2024", "S1", "Ser", 5m, 10.00m, 0m, 8m);

			// 100 x 3.00 at 23% and 5 x 10.00 at 8%: 369.00 + 54.00 gross.
			string text = Text(1, 3)[0];

			Assert.Contains("Zakup netto: 350.00 zł", text);
			Assert.Contains("Zakup brutto: 423.00 zł", text);
			Assert.Contains("Zakupiona ilość: 105.00", text);
		}

		[Fact]
		public void SalesByDocumentTypeSumsEachTypeAndRateWithItsDocumentCount()
		{
			Assert.Equal("11.Sprzedaż wg typów dokumentów", Text(0, 10)[1]);
			List<object[]> rows = Run(0, 10);

			// Netto, Brutto, Pozycja, Ilość: the invoice at 8% and 23%, the order, the receipt.
			Assert.Equal(4, rows.Count);
			Assert.Equal(new object[] { 27.00m, 29.16m, "Faktura Vat", 1 }, Row(rows[0]));
			Assert.Equal(new object[] { 50.00m, 61.50m, "Faktura Vat", 1 }, Row(rows[1]));
			Assert.Equal(new object[] { 75.00m, 81.00m, "Zam klienta", 1 }, Row(rows[2]));
			Assert.Equal(new object[] { 12.00m, 12.60m, "Sp paragonowa", 1 }, Row(rows[3]));
		}

		static object[] Row(object[] row)
		{
			return new object[] { Convert.ToDecimal(row[0]), Convert.ToDecimal(row[1]), row[2].ToString(), Convert.ToInt32(row[3]) };
		}

		[Fact]
		public void MarginInPeriodIsNetSalesLessPurchaseValue()
		{
			List<object[]> rows = Run(2, 0);

			Assert.Single(rows);
			AssertRow(rows[0], "Razem", 89.00m, 58.00m, 31.00m, 34.83m);
		}

		[Fact]
		public void MarginByArticle()
		{
			List<object[]> rows = Run(2, 1);

			Assert.Equal(3, rows.Count);
			AssertRow(rows[0], "Chleb", 12.00m, 8.00m, 4.00m, 33.33m);
			AssertRow(rows[1], "Mleko", 50.00m, 30.00m, 20.00m, 40.00m);
			AssertRow(rows[2], "Ser", 27.00m, 20.00m, 7.00m, 25.93m);
		}

		[Fact]
		public void MarginByArticleGroup()
		{
			List<object[]> rows = Run(2, 2);

			Assert.Equal(2, rows.Count);
			AssertRow(rows[0], "NABIAL", 77.00m, 50.00m, 27.00m, 35.06m);
			AssertRow(rows[1], "PIECZ", 12.00m, 8.00m, 4.00m, 33.33m);
		}

		/// <summary>
		/// Prints report <paramref name="report"/> for March 2024 on the graphic printer (with
		/// <paramref name="compact"/>, on the small printer) and gives the printout's pages, each
		/// the list of its lines.
		/// </summary>
		static List<List<string>> Print(int report, bool compact)
		{
			string printout = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printout.txt");
			File.Delete(printout);
			COptions.PrintType = compact ? 3 : (int)CBase.PRINT_TYPE.PT_BITMAP;
			CPrt prt = new CPrt(true, COptions.PrintType);
			prt.PrintDoc(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), report);
			prt.ShutDown();
			List<List<string>> pages = new List<List<string>>();
			foreach (string line in File.ReadAllLines(printout))
				if (line.StartsWith("PAGE"))
					pages.Add(new List<string>());
				else
					pages[pages.Count - 1].Add(line);
			return pages;
		}

		/// <summary>The top of the first text on the page that holds <paramref name="text"/>.</summary>
		static double TextTop(List<string> page, string text)
		{
			foreach (string line in page)
				if (line.StartsWith("TEXT ") && line.Split(new char[] { ' ' }, 4)[3].Contains(text))
					return double.Parse(line.Split(' ')[2], CultureInfo.InvariantCulture);
			Assert.Fail("Brak tekstu " + text);
			return 0;
		}

		[Fact]
		public void PrintedCashReportsShowTheCashTaken()
		{
			Sql("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Cst,CstName,Zaplata) VALUES (5,'KP/1/2024',2024,1,'U',@p0,'K1','Klient',150)", new DateTime(2024, 3, 31, 15, 0, 0));

			foreach (List<string> page in new List<string>[] { Print(7, false)[0], Print(7, true)[0] })
			{
				Assert.Contains(page, l => l.StartsWith("TEXT ") && l.EndsWith(" Gotówka"));
				Assert.Contains(page, l => l.StartsWith("TEXT ") && l.EndsWith(" " + CTools.GetDecimalFormatted("150")));
			}
			// The small printer has no group report: it says so and prints no other report.
			Dialogs.Expect(DialogResult.OK);
			Assert.DoesNotContain(Print(6, true)[0], l => l.EndsWith(" Gotówka"));
			Assert.Contains("Wybierz zestawienie z listy.", Dialogs.Seen);
		}

		[Fact]
		public void PrintedStockReportsNameTheArticles()
		{
			foreach (List<string> page in new List<string>[] { Print(8, false)[0], Print(8, true)[0] })
			{
				Assert.Contains(page, l => l.StartsWith("TEXT ") && l.EndsWith(" Mleko"));
				Assert.Contains(page, l => l.StartsWith("TEXT ") && l.EndsWith(" Chleb"));
			}
		}

		[Fact]
		public void AccountingReportPrintsWholeIssueDates()
		{
			Assert.Contains(Print(11, false)[0], l => l.StartsWith("TEXT ") && l.EndsWith(" 05-03-2024"));
		}

		[Fact]
		public void PrintedReportRowsFollowTheirHeader()
		{
			// The first row of the day and of the product report lies a row below the column
			// header.
			List<string> page = Print(0, false)[0];
			Assert.True(TextTop(page, "2024-03-05") - TextTop(page, "Lp.") >= 0.5);
			page = Print(5, false)[0];
			Assert.True(TextTop(page, "Mleko") - TextTop(page, "Lp.") >= 0.5);

			// The compact layout: customers on rows of their own, signatures under the last day.
			Sql("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Cst,CstName) VALUES (0,'FV/3/2024',2024,1,'U',@p0,'K2','Sklep Ala')", new DateTime(2024, 3, 7));
			Pos("FV/3/2024", "C1", "Chleb", 1m, 3.00m, 0m, 5m);
			List<string> cst = Print(4, true)[0];
			Assert.NotEqual(TextTop(cst, "Klient"), TextTop(cst, "Sklep Ala"));
			List<string> day = Print(0, true)[0];
			Assert.True(TextTop(day, "Podpis osoby") > TextTop(day, "2024-03-20"));
		}

		[Fact]
		public void LongPrintedReportsKeepEachPageGridOnItsPage()
		{
			Sql("INSERT INTO Cst (Kod,Nazwa,Adres,PKod,Miasto,Nip) VALUES ('K1','Klient','Polna 1','00-950','Warszawa','5250001009')");
			for (int i = 0; i < 40; i++)
			{
				Sql("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Cst,CstName) VALUES (0,@p0,2024,1,'U',@p1,'K1',@p2)", "FV/K" + i, new DateTime(2024, 3, 1 + i % 28), "Klient " + i);
				Pos("FV/K" + i, "M1", "Mleko", 1m, 5.00m, 0m, 23m);
				Pos("FV/K" + i, "S1", "Ser", 1m, 15.00m, 0m, 8m);
			}

			// Customers and the accounting report's documents run onto more pages: the column
			// header heads the first, and no vertical line reaches from a row of one page up or
			// down into another's place.
			foreach (int report in new int[] { 4, 11 })
			{
				List<List<string>> pages = Print(report, false);
				Assert.True(pages.Count > 1);
				Assert.Contains(pages[0], l => l.StartsWith("TEXT ") && l.EndsWith(" Lp."));
				foreach (List<string> page in pages)
					foreach (string line in page)
					{
						string[] p = line.Split(' ');
						if (p[0] == "LINE" && p[1] == p[3])
							Assert.True(Math.Abs(double.Parse(p[4], CultureInfo.InvariantCulture) - double.Parse(p[2], CultureInfo.InvariantCulture)) < 3, line);
					}
			}
		}
	}
}
