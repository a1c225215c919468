using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// FZst reports as the user runs them: a tab of the top toolbar, a report in the combo, the
	/// dates, then OK; the figures are read from the grid's rows.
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
	}
}
