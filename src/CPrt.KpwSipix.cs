/*
 * Prints a KP or KW document to a PrinterCE printer, and routes statistics reports to a print
 * path. PrintKpwSipix finds the document row by its number, then the customer row by the
 * document's Cst code. For each copy it draws the issue date, the company lines from the options,
 * the document number, a customer block, the title, the amount in figures and in words, and
 * signature lines. Both queries reuse the shared CBase.rdr reader, which is closed after each
 * read. PrintDoc picks a report path by COptions.PrintType, and PrintZstHeader writes the bold
 * centred title for a statistic index.
 */
using System;
using FieldSoftware.PrinterCE_NetCF;

namespace Pocket_Seller
{
	public partial class CPrt
	{
		public void PrintKpwSipix(string nrDoc)
		{
			DateTime date;
			string strDate;
			string strUwagi;
			string strCst;
			string strZaplata;

			// If CheckPrt fails, nothing is queried or printed.
			if (!CheckPrt()) return;
		
			// These empty defaults let a missing Doc row still print, with a blank date, title and
			// amount, and the customer lookup then runs with an empty code.
			strDate = "";
			strUwagi = "";
			strCst = "";
			strZaplata = "";
			CBase.rdr = CBase.ExecuteReader("SELECT * FROM Doc WHERE DocNr='" + CTools.GetProperString(nrDoc) + "'");
			// Only the first matching row is read.
			if (CBase.rdr.Read())
			{
				date = ((DateTime) CBase.rdr["DocDta"]);
				// The format gives a two-digit day and month and a four-digit year, separated by
				// hyphens.
				strDate = date.ToString("dd-MM-yyyy");

				switch (Convert.ToInt32(CBase.rdr["DocTyp"].ToString()))
				{
					case (int)CBase.DOCUMENT_TYPE.DT_WKP:
						break;
					case (int)CBase.DOCUMENT_TYPE.DT_RKP:
						break;
				}
				strUwagi = CBase.rdr["Uwagi"].ToString();
				strCst = CBase.rdr["Cst"].ToString();
				strZaplata = CBase.rdr["Zaplata"].ToString();
			}
			// The reader is a shared static field, so it must be closed before it is reassigned
			// for the customer query.
			CBase.rdr.Close();

			string strCstKod;
			string strCstNazwa;
			string strCstNazwa2;
			string strCstAdres;
			string strCstNip;
			string strCstMiasto;
			string strCstPKOD;
			strCstPKOD	= "";
			strCstKod	= "";
			strCstNazwa = "";
			strCstNazwa2= "";
			strCstAdres = "";
			strCstMiasto= "";
			strCstNip= "";
			// The customer is looked up by the Cst code taken from the document row.
			CBase.rdr = CBase.ExecuteReader("SELECT * FROM Cst WHERE Kod='" + CTools.GetProperString(strCst) + "'");
			if (CBase.rdr.Read())
			{
				strCstKod		= CBase.rdr["Kod"].ToString();
				strCstNazwa		= CBase.rdr["Nazwa"].ToString();
				strCstNazwa2	= CBase.rdr["Nazwa2"].ToString();
				strCstAdres		= CBase.rdr["Adres"].ToString();
				strCstPKOD		= CBase.rdr["PKod"].ToString();
				strCstMiasto	= CBase.rdr["Miasto"].ToString();
				strCstNip		= CBase.rdr["Nip"].ToString();
			}
			CBase.rdr.Close();

			PrinterCE prt = null;
			try
			{
				prt = new PrinterCE(License);
				prt.PrDialogBoxText("Trwa drukowanie", "Drukowanie...", "Anuluj");
				prt.SelectPrinter(true);
				prt.PrOrientation = PrinterCE.ORIENTATION.PORTRAIT;
				// The units are millimetres and all margins are zero, so every coordinate below is
				// millimetres from the page edge.
				prt.ScaleMode = PrinterCE.MEASUREMENT_UNITS.MILLIMETERS;
				prt.PrLeftMargin = 0;
				prt.PrTopMargin = 0;
				prt.PrRightMargin = 0;
				prt.PrBottomMargin = 0;

			    short nrCopy = 1;
				// An export run always prints one copy. Otherwise the options add PrintCopy copies to
				// the original, each on its own page.
				if (!flgExport) nrCopy = (short)(COptions.PrintCopy + 1);
				
				// Each pass draws the whole document and ends with NewPage, so each copy gets its
				// own page.
				for (short i = 0; i < nrCopy; i++)
				{
					string txt		= "";
					double lineHeight	= 0;
					double y		= 0;


					prt.FontSize = 10;
					prt.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
					prt.DrawText("Data wystawienia: " + strDate, 97 - prt.GetStringWidth(txt), 0);
					// This height comes from the 10-point font and sets every later line step,
					// including the step after the 11-point document number.
					lineHeight = prt.GetStringHeight;
					prt.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

					y += lineHeight;
					prt.DrawText(COptions.FrmNazwa, 0, y);
					y += lineHeight;
					prt.DrawText(COptions.FrmAdres1, 0, y);
					y += lineHeight;
					prt.DrawText(COptions.FrmAdres2, 0, y);
					y += lineHeight;
					prt.DrawText(COptions.FrmNip, 0, y);

					prt.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;
					y += lineHeight;
					prt.FontSize = 11;
					prt.FontBold = true;
					// The document number is drawn bold at 11 points, centred on x = 52, and the
					// font then returns to 10 points.
					prt.DrawText(nrDoc, 52, y);
					prt.FontBold = false;
					prt.FontSize = 10;


					prt.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
					y += 2 * lineHeight;
					prt.DrawText("DLA:", 0, y); y += lineHeight;
					// The two horizontal rules from 0 to 101 mm frame the customer name and
					// address lines.
					prt.DrawLine(0, y, 101, y);
						prt.DrawText(strCstNazwa + " " + strCstNazwa2, 0, y);y += lineHeight;
						prt.DrawText(strCstPKOD + " " + strCstMiasto + ", " + strCstAdres, 0, y);y += lineHeight;
					prt.DrawLine(0 ,y, 101, y);
					y += 2 * lineHeight;
					prt.DrawText("Tytułem: " + strUwagi , 0, y);

					y += 2 * lineHeight;
					// The stored Zaplata text is parsed once, and the same decimal feeds both the
					// formatted figure and CenaSlownie's wording.
					decimal val = CTools.GetDecimal(strZaplata);
					prt.DrawText("Kwota: " + CTools.GetDecimalFormatted(val.ToString()) + " zł", 0, y);
					y += lineHeight;
					prt.DrawText("Słownie:" + CTools.CenaSlownie(val), 0, y);
					y += lineHeight;
					y += lineHeight;

					// The first two characters choose the layout. For KW, PrintUser goes at the
					// left over "wystawił", and for KP it goes at x = 61 over "kwotę przyjął". Any
					// other prefix prints no signature block.
					if (nrDoc.Substring(0, 2) == "KW")
					{
						prt.DrawText(COptions.PrintUser, 0, y);y += lineHeight;
						// Each signature line is 31 mm long, at 0–31 and 61–92, and each label is
						// indented a few millimetres under its line.
						prt.DrawLine(0, y, 31, y);prt.DrawLine(61, y, 92, y);
						prt.DrawText("wystawił", 5, y);prt.DrawText("kwotę przyjął", 65, y);
					}
					else if (nrDoc.Substring(0, 2) == "KP")
					{
						prt.DrawText(COptions.PrintUser, 61, y);y += lineHeight;
						prt.DrawLine(0, y, 31, y);prt.DrawLine(61, y, 92, y);
						prt.DrawText("wystawił", 5, y);prt.DrawText("kwotę przyjął", 65, y);
					}
					prt.NewPage();
				}
			}
			catch (PrinterCEException)
			{
				// Only PrinterCEException is caught. Setting prt to null after ShutDown keeps the
				// finally block from shutting the printer down a second time.
				if (prt != null) prt.ShutDown();
				prt = null;
			}
			finally 
			{
				if (prt != null) prt.ShutDown();
				prt = null;
			}
		}
		
		/// <summary>
		/// Bitmap print mode hands the whole report to PrintGfxZst, and mode 3 to PrintZstSipix.
		/// Every other mode prints a text title and then the report body.
		/// </summary>
		public void PrintDoc(DateTime DateStart, DateTime DateEnd, int WhoDoc)
		{
			if (COptions.PrintType == (int)CBase.PRINT_TYPE.PT_BITMAP)
			{
				PrintGfxZst(DateStart, DateEnd, WhoDoc);
				return;
			}
			// Print mode 3 is tested as a bare number, and it goes to the separate PrintZstSipix
			// layout.
			if (COptions.PrintType == 3)
			{
				PrintZstSipix(DateStart, DateEnd, WhoDoc);
				return;
			}
			else
			{
			// The text path prints the title first and then the report body for the same statistic
			// index.
			PrintZstHeader(WhoDoc);
			PrintZst(WhoDoc, DateStart, DateEnd);
			}
		}

		public void PrintZstHeader(int idx)
		{
			DateTime.Now.ToShortDateString();							

			if (!CheckPrt()) return;

			// Titles are centred over a width of 80. An idx that matches no case prints no title,
			// but bold and condensed are still switched off afterwards.
			FontBold(true);
			switch (idx)
			{
				case (int)CBase.STATISTIC.ST_DAY:
					WriteLineCenter("SPRZEDAŻ DZIENNA", 80);
					break;
				case (int)CBase.STATISTIC.ST_MONTH:
					WriteLineCenter("SPRZEDAŻ MIESIĘCZNA", 80);
				break;
				case (int)CBase.STATISTIC.ST_YEAR:
					WriteLineCenter("SPRZEDAŻ ROCZNA", 80);
					break;
				case (int)CBase.STATISTIC.ST_PERIOD:
					WriteLineCenter("SPRZEDAŻ W OKRESIE", 80);		
					break;
				case (int)CBase.STATISTIC.ST_CST:
					WriteLineCenter("SPRZEDAŻ WG KLIENTÓW", 80);
					break;
				case (int)CBase.STATISTIC.ST_ART:
					WriteLineCenter("SPRZEDAŻ WG ARTYKUŁÓW", 80);
					break;
				case (int)CBase.STATISTIC.ST_ARTGRP:
					WriteLineCenter("SPRZEDAŻ WG GRUP ARTYKUŁOWYCH", 80);
					break;
				case (int)CBase.STATISTIC.ST_RAPORTKASOWY:
					WriteLineCenter("RAPORT KASOWY", 80);
					break;
				case (int)CBase.STATISTIC.ST_ARTMAGAZYN:
					WriteLineCenter("STAN MAGAZYNOWY", 80);
					break;
				case (int)CBase.STATISTIC.ST_VAT:
					WriteLineCenter("SPRZEDAŻ WG STAWEK VAT", 80);
					break;
				case (int)CBase.STATISTIC.ST_DOC:
					WriteLineCenter("SPRZEDAŻ WG DOKUMENTÓW", 80);
					break;
				case (int)CBase.STATISTIC.ST_DOCKSIEGOWY:
					WriteLineCenter("RAPORT DLA KSIĘGOWOŚĆI", 80);
					break;
				case (int)CBase.STATISTIC.ST_CENNIK:
					WriteLineCenter("CENNIK", 80);
					break;
				case (int)CBase.STATISTIC.ST_NALEZNOSCI:
					WriteLineCenter("NALEŻNOŚCI KLIENTÓW", 80);		
					break;
				case (int)CBase.STATISTIC.ST_REMANENT:
					WriteLineCenter("REMANENT", 80);		
					break;
			}
			FontBold(false);
			FontCondensed(false);
		}
	}
}
