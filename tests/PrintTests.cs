using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	public class PrintTests : ProgramTest
	{
		const string Fv = "FV/00001/24/P01";
		static readonly string Printout = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printout.txt");

		public PrintTests()
		{
			COptions.PrintPort = 10; // USB: no delay per line
			COptions.PrintChar = 1;  // Windows-1250, Polish letters kept
			COptions.PrintCopy = 0;
			Sql("INSERT INTO Cst (Kod,Nazwa,Nazwa2,Adres,PKod,Miasto,Nip) VALUES (@p0,'Sklep Ala','','Polna 1','00-950','Warszawa','5250001009')", "K1");
		}

		static void AddDoc(string nr, int typ, decimal zaplata)
		{
			Sql("INSERT INTO Doc (DocTyp,DocNr,RokId,DocId,Usr,DocDta,Pos,DocReal,DocNa,PlTyp,PlTrm,Rabat,Cst,Uwagi,Brutto,Zaplata,Status) " +
				"VALUES (@p1,@p0,24,1,'P01',@p2,0,0,0,1,14,0,'K1','za towar',@p3,@p3,0)", nr, typ, new DateTime(2024, 3, 1), zaplata);
		}

		// Kawa: 2 x 10.00 less 10% at 23% = 18.00 + 4.14; Herbata: 3 x 5.00 at 8% = 15.00 + 1.20.
		static void AddFv()
		{
			AddDoc(Fv, 0, 38.34m);
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Vat,Netto,Rabat) VALUES (@p0,1,'KAW','Kawa','','szt',2,23,10,10)", Fv);
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Vat,Netto,Rabat) VALUES (@p0,1,'HER','Herbata','','szt',3,8,5,0)", Fv);
		}

		static string F(decimal d)
		{
			return CTools.GetDecimalFormatted(d.ToString());
		}

		static string Prn()
		{
			return Encoding.GetEncoding(1250).GetString(File.ReadAllBytes("\\output.prn"));
		}

		[Fact]
		public void TextPrintoutOfADocumentHoldsItsItemsVatSummaryAndWords()
		{
			AddFv();
			COptions.PrintType = 0;
			new CPrt(true, COptions.PrintType).PrintDoc(Fv, COptions.PrintType);

			string s = Prn();
			Assert.Contains("|  1|Herbata ", s);
			Assert.Contains("|  2|Kawa ", s);
			Assert.Contains(F(9m).PadLeft(10) + "|" + F(18m).PadLeft(11) + "| 23%|" + F(22.14m).PadLeft(12) + "|", s);
			Assert.Contains("|" + F(18m).PadLeft(10) + "|23%|" + F(4.14m).PadLeft(9) + "|" + F(22.14m).PadLeft(10) + "|", s);
			Assert.Contains("|" + F(15m).PadLeft(10) + "| 8%|" + F(1.2m).PadLeft(9) + "|" + F(16.2m).PadLeft(10) + "|", s);
			Assert.Contains("Do zapłaty: " + F(38.34m) + " zł", s);
			Assert.Contains("Słownie:" + CTools.CenaSlownie(38.34m), s);
			Assert.Contains("FAKTURA VAT", s);
			// No licence exists here, so the printout is marked.
			Assert.Contains("DEMO", s);
		}

		[Fact]
		public void GraphicPrintoutsOfADocumentAndAReportHoldTheirFigures()
		{
			AddFv();
			COptions.PrintType = 2;
			new CPrt(true, COptions.PrintType).PrintDoc(Fv, COptions.PrintType);
			string s = File.ReadAllText(Printout);
			Assert.Contains(" Kawa", s);
			Assert.Contains(" " + F(22.14m), s);
			Assert.Contains(" Do zapłaty: " + F(38.34m) + " zł", s);
			Assert.Contains(" DEMO", s);

			// FZst prints the stock report (8) the same way.
			Sql("INSERT INTO Art (Img,Kod,Nazwa,Cena,Stan,Jm,Vat) VALUES (0,@p0,'Kawa ziarnista',12.5,7,'szt',23)", "KAW");
			CPrt prt = new CPrt(true, COptions.PrintType);
			prt.PrintDoc(DateTime.Today, DateTime.Today, 8);
			prt.ShutDown();
			s = File.ReadAllText(Printout);
			Assert.Contains("Stan magazynowy", s);
			Assert.Contains(" KAW", s);
			Assert.Contains(" " + F(7m), s);
			Assert.Contains(" " + F(12.5m), s);
		}

		// The second title, with DEMO, is longer than the 40 columns of the big font.
		[Theory]
		[InlineData("KP/00001/24/P01", 5, "DOWÓD WPŁATY nr KP/00001/24/P01")]
		[InlineData("KW/00001/24/KOWALSKI", 6, "DOWÓD WYPŁATY nr KW/00001/24/KOWALSKI DEMO")]
		public void CashSlipPrintsItsAmount(string nr, int typ, string title)
		{
			AddDoc(nr, typ, 123.45m);
			COptions.PrintType = 0;
			CPrt prt = new CPrt(true, COptions.PrintType);
			prt.PrintBaseKpw(nr);
			prt.ShutDown();

			string s = Prn();
			Assert.Contains(title, s);
			Assert.Contains("Kwota: " + F(123.45m) + " zł", s);
			Assert.Contains("Słownie:" + CTools.CenaSlownie(123.45m), s);
		}

		// One copy more than the original: the small printer draws the second pass as the first,
		// on a page of its own.
		[Theory]
		[InlineData("KP/00001/24/P01", "KP/00001/24/P01")]
		[InlineData(Fv, "FAKTURA VAT nr " + Fv)]
		public void SmallPrinterPrintsEachCopyOnAPageOfItsOwn(string nr, string title)
		{
			if (nr == Fv)
				AddFv();
			else
				AddDoc(nr, 5, 123.45m);
			COptions.PrintType = 3;
			COptions.PrintCopy = 1;
			CPrt prt = new CPrt(true, COptions.PrintType);
			prt.PrintDoc(nr, COptions.PrintType);
			prt.ShutDown();

			string[] lines = File.ReadAllLines(Printout);
			int first = Array.FindIndex(lines, l => l.StartsWith("TEXT ") && l.EndsWith(" " + title));
			int second = Array.FindLastIndex(lines, l => l.StartsWith("TEXT ") && l.EndsWith(" " + title));
			Assert.True(first < second, "Tytuł wydrukowany raz");
			Assert.Equal(lines[first], lines[second]);
			Assert.InRange(Array.IndexOf(lines, "PAGE 2"), first, second);
		}

		// 71.12 net at 5% is 74.676 gross: the small printer's amount due and its words are both
		// of the gross rounded per rate.
		[Fact]
		public void SmallPrinterSpellsTheAmountDueItPrints()
		{
			AddDoc(Fv, 0, 74.68m);
			Sql("INSERT INTO Pos (DocNr,DocId,Kod,Nazwa,Sww,Jm,Ilosc,Vat,Netto,Rabat) VALUES (@p0,1,'MLK','Mleko','','szt',1,5,71.12,0)", Fv);
			COptions.PrintType = 3;
			new CPrt(true, COptions.PrintType).PrintDoc(Fv, COptions.PrintType);

			string s = File.ReadAllText(Printout);
			Assert.Contains(" Do zapłaty: " + F(74.68m) + " zł", s);
			Assert.Contains(" Słownie:" + CTools.CenaSlownie(74.68m), s);
		}

		// The item rows start under the table's header frame, the first RECT drawn, in both layouts.
		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void GraphicPrintoutPutsTheItemsUnderTheTableHeader(int layout)
		{
			AddFv();
			COptions.PrintType = 2;
			COptions.PrintLayout = layout;
			new CPrt(true, COptions.PrintType).PrintDoc(Fv, COptions.PrintType);

			string[] lines = File.ReadAllLines(Printout);
			double headerBottom = Num(Array.Find(lines, l => l.StartsWith("RECT ")), 4);
			double firstRow = Num(Array.Find(lines, l => l.StartsWith("TEXT ") && l.EndsWith(" Herbata")), 2);
			Assert.True(firstRow >= headerBottom, "Pierwszy wiersz na " + firstRow + " cm, nagłówek do " + headerBottom + " cm");
		}

		// Field i of a printout line, a number.
		static double Num(string line, int i)
		{
			return double.Parse(line.Split(' ')[i], System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void SaveFileWritesAWholeRtf()
		{
			AddFv();
			string rtf = Save(Fv);
			Assert.StartsWith("{\\rtf1", rtf);
			Assert.EndsWith("}\n", rtf);
			Assert.Contains("Herbata", rtf);
			Assert.Contains("DEMO", rtf);
			// The braces balance: the group opened by the header is closed.
			int depth = 0;
			foreach (char c in rtf.Replace("\\{", "").Replace("\\}", ""))
				depth += c == '{' ? 1 : c == '}' ? -1 : 0;
			Assert.Equal(0, depth);
		}

		[Fact]
		public void SaveFileOfAKpWritesTheSlip()
		{
			AddDoc("KP/00001/24/P01", 5, 123.45m);
			string rtf = Save("KP/00001/24/P01");
			Assert.Contains("KP/00001/24/P01", rtf);
			Assert.Contains(F(123.45m), rtf);
		}

		// Zapisz of document nr into an empty export folder, the offered name confirmed; the saved text.
		static string Save(string nr)
		{
			string dir = Path.Combine(Path.GetTempPath(), "print-export");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, nr.Replace('/', '_') + ".rtf");
			File.Delete(file);
			COptions.PathExport = dir;

			SaveFileDialog dlg = new SaveFileDialog();
			Thread t = new Thread(delegate () { PressSave(dlg); });
			t.IsBackground = true;
			t.Start();
			Assert.Equal(file, CTools.SaveFile(nr, dlg));
			return File.ReadAllText(file, Encoding.GetEncoding(1250));
		}

		// Waits for the dialog's window and confirms the name the program offers.
		static void PressSave(SaveFileDialog dlg)
		{
			FieldInfo fi = typeof(CommonDialog).GetField("form", BindingFlags.NonPublic | BindingFlags.Instance);
			Form form = (Form)fi.GetValue(dlg);
			while (!form.Visible)
				Thread.Sleep(40);
			Button save = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
			form.BeginInvoke(new MethodInvoker(delegate { save.PerformClick(); }));
		}
	}
}
