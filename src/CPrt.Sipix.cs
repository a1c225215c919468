/*
 * Prints one sales document from the local SQL Server CE database on a PrinterCE printer. The
 * document header is read from Doc and the buyer from Cst into locals. On each pass the method
 * draws a header with the seller and buyer blocks, a table of Pos rows, a summary per VAT rate
 * with totals, the amount due and the signature lines, then ends the pass with NewPage. Net, VAT
 * and gross values are computed in SQL, with the CTools.GetVat fragment spliced into the queries.
 * Layout is in millimetres, and NewPageSipix is called when the table passes fixed y limits.
 */
using System;
using System.Data.SqlServerCe;
using PrinterCE_NetCF = FieldSoftware.PrinterCE_NetCF;

namespace Pocket_Seller
{
    public partial class CPrt
    {
        /// <summary>
        /// nrDoc selects the document, and a null becomes an empty key. If no Doc row matches,
        /// every header string stays empty and the document still prints with empty fields and any
        /// Pos rows that match.
        /// </summary>
        private void PrintSipix(string nrDoc)
        {
            int pageNu = 1;
            string Date = "", Pay = "", Date_plan = "", DocName = "";
            string CustomerCode = "";
            string text = "", temptxt1 = "", temptxt2 = "";
            string customerName = "", customerName2 = "", customerAdres = "", customerKod = "", customerCity = "", customerNIP = "";
            // Single quotes are doubled so the number can sit inside the SQL string literals built
            // below. The unescaped nrDoc is used only in the printed title.
            string nrDocSql = (nrDoc ?? "").Replace("'", "''");

            System.Data.SqlServerCe.SqlCeDataReader r = CBase.GetReader("SELECT * FROM Doc WHERE DocNr='" + nrDocSql + "'");
            if (r.Read())
            {
                DateTime datDoc = (DateTime)r["DocDta"];
                Date = datDoc.ToString("dd-MM-yyyy");
                // The due date is the document date plus PlTrm days, so PlTrm 14 gives a date 14
                // days after the document date.
                Date_plan = datDoc.AddDays(double.Parse(r["PlTrm"].ToString())).ToString("dd-MM-yyyy");
                DateTime datDocPay = datDoc.AddDays(double.Parse(r["DocReal"].ToString()));
                string pay = datDocPay.ToString("dd-MM-yyyy");
                string discount = r["Rabat"].ToString();
                string remark = r["Uwagi"].ToString();
                CustomerCode = r["Cst"].ToString();
                string ptrm = r["PlTrm"].ToString();
                int ptyp = int.Parse(r["PlTyp"].ToString());

                // A PlTyp outside 0–3 leaves Pay empty, so the 'Forma płatności' line prints with
                // no value.
                if (ptyp == 0)
                    Pay = "Gotówka";
                else if (ptyp == 1)
                    Pay = "Przelew";
                else if (ptyp == 2)
                    Pay = "Kredyt";
                else if (ptyp == 3)
                    Pay = "Odroczony";

                int docNa = int.Parse(r["DocNa"].ToString());

                // A DocTyp that matches no case leaves DocName empty, and the title then starts
                // with ' nr '. For dtWZ the wording depends on COptions.PrintWZ, and 0 picks the
                // first wording.
                switch (System.Convert.ToInt32(r["DocTyp"].ToString()))
                {
                    case (int)DocType.dtGFVA:
                        DocName = "FAKTURA VAT"; break;
                    case (int)DocType.dtWZ:
                        DocName = (COptions.PrintWZ == 0) ? "WYDANIE ZEWNĘTRZNE" : "DOWÓD DOSTAWY"; break;
                    case (int)DocType.dtZS:
                        DocName = "ZAMÓWIENIE KLIENTA"; break;
                    case (int)DocType.dtGFVS:
                        DocName = "SPRZEDAŻ PARAGONOWA"; break;
                    case (int)DocType.dtPZ:
                        DocName = "FAKTURA ZAKUPU"; break;
                    default:
                        break;
                }
            }
            r.Close();

            // This query also runs when no Doc row was found, with an empty customer code. If no
            // customer matches, the buyer fields stay empty.
            r = CBase.GetReader("SELECT * FROM Cst WHERE Kod='" + CTools.GetProperString(CustomerCode) + "'");
            if (r.Read())
            {
                string kod = r["Kod"].ToString();
                customerName = r["Nazwa"].ToString();
                customerName2 = r["Nazwa2"].ToString();
                customerAdres = r["Adres"].ToString();
                customerKod = r["PKod"].ToString();
                customerCity = r["Miasto"].ToString();
                customerNIP = r["Nip"].ToString();
            }
            r.Close();

            PrinterCE_NetCF.PrinterCE ptr = null;
            try
            {
                // create the PrinterCE object with the license key
                ptr = new PrinterCE_NetCF.PrinterCE(License);
                // texts of the print dialog box
                ptr.PrDialogBoxText("Trwa drukowanie", "Drukowanie...", "Anuluj");
                // select the printer
                ptr.SelectPrinter(true);
                // set measure units to millimeters
                ptr.ScaleMode = PrinterCE_NetCF.PrinterCE.MEASUREMENT_UNITS.MILLIMETERS;
                // set page size to A4
                ptr.PrPaperSelection = PrinterCE_NetCF.PrinterCE.PAPER_SELECTION.A4;
                // A custom 105 by 148 mm portrait size is set after the A4 selection. The widest x
                // position used below is 102 mm.
                ptr.SetupPaperCustom(PrinterCE_NetCF.PrinterCE.ORIENTATION.PORTRAIT, 105, 148);

                // leave Zeros for printable area = maximum size
                ptr.PrLeftMargin = 0;
                ptr.PrTopMargin = 0;
                ptr.PrRightMargin = 0;
                ptr.PrBottomMargin = 0;
                string pageLabel;
                double lineHeight;
                double y = 0;
                // Export mode prints one pass. Otherwise COptions.PrintCopy extra passes follow,
                // so PrintCopy 2 gives three passes.
                int max = (flgExport) ? 1 : COptions.PrintCopy + 1;
                for (int i = 0; i < max; i++)
                {
                    // Each pass starts at the top of a page of its own.
                    y = 0;
                    ptr.FontSize = 9;
                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.LEFT;

                    // The label is built from the pass index: pass 0 prints 'Strona 1/1' and pass
                    // 1 prints 'Strona 1/2'.
                    pageLabel = string.Format("Strona 1/{0}", i + 1);
                    ptr.DrawText(pageLabel, 0, 0);
                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.RIGHT;

                    // The date is placed at x = 102 mm less the width of the page label, measured
                    // at the current 9 pt font.
                    ptr.DrawText("Data wystawienia: " + Date, 102 - ptr.GetStringWidth(pageLabel), 0);

                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.CENTER;
                    // The line height is taken once, at 9 pt, and reused for every later step,
                    // including the lines of 10 and 11 pt text.
                    lineHeight = ptr.GetStringHeight;
                    y = y + 2 * lineHeight;

                    ptr.FontSize = 11;
                    ptr.FontBold = true;
                    ptr.DrawText(DocName + " nr " + nrDoc, 52, y);

                    ptr.FontSize = 10;
                    ptr.FontBold = false;
                    y = y + 3 * lineHeight;
                    // With a valid licence and PrtOrgNo 0, a PrtOrgKop of 0 prints ORYGINAŁ on the
                    // first pass and KOPIA on the later passes. Any other PrtOrgKop prints the
                    // combined label on each pass, and a non-zero PrtOrgNo prints no label.
                    // Without a valid licence, each pass shows DEMO.
                    if (CLicense.Success(COptions.Lic))
                    {
                        if (COptions.PrtOrgNo == 0)
                        {
                            if (COptions.PrtOrgKop == 0)
                            {
                                if (i == 0)
                                    ptr.DrawText("ORYGINAŁ", 52, y);
                                else
                                    ptr.DrawText("KOPIA", 52, y);
                            }
                            else
                            {
                                ptr.DrawText("ORYGINAŁ / KOPIA ", 52, y);
                            }
                        }
                    }
                    else
                    {
                        ptr.DrawText("DEMO ", 52, y);
                    }

                    ptr.FontSize = 10;
                    ptr.FontBold = true;
                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.LEFT;
                    y = y + 3 * lineHeight;
                    // Seller data from COptions at x 0 and buyer data at x 52 advance together,
                    // one line height per line.
                    ptr.DrawText("SPRZEDAWCA:", 0, y);
                    ptr.DrawText("NABYWCA:", 52, y);
                    ptr.FontBold = false;
                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.LEFT;
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmNazwa, 0, y);
                    ptr.DrawText(customerName, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmAdres1, 0, y);
                    ptr.DrawText(customerName2, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmAdres2, 0, y);
                    ptr.DrawText(customerKod + " " + customerCity, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmNip, 0, y);
                    ptr.DrawText(customerAdres, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmInfo1, 0, y);
                    ptr.DrawText("NIP: " + customerNIP, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmInfo2, 0, y);
                    ptr.DrawText("Forma płatności: " + Pay, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText(COptions.FrmInfo3, 0, y);
                    ptr.DrawText("Termin płatności: " + Date_plan, 52, y);
                    y = y + lineHeight;
                    ptr.DrawText("", 0, y);
                    ptr.DrawText("Data sprzedaży: " + Date, 52, y);

                    y = y + 3 * lineHeight;
                    // Take X as the CTools.GetVat fragment. CNetto is Netto less the Rabat
                    // percent, rounded to 2 places, and WNetto is CNetto times Ilosc. WVat is
                    // CNetto times Ilosc times X / 100, and WBrutto is their sum. Example: Netto
                    // 10, Rabat 5, Ilosc 3 and X 8 give 9.50, 28.50, 2.28 and 30.78.
                    string query = "SELECT Kod,Nazwa,Sww,Jm,Rabat AS CRabat, Ilosc, ROUND(Netto*(1-Pos.Rabat/100),2) AS CNetto"
                                + ",ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2) AS WNetto,Vat,ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc*" + CTools.GetVat() + "/100),2) AS WVat"
                                + ",(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)+ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc*"+CTools.GetVat()+"/100),2)) AS WBrutto"
                                + " FROM Pos WHERE DocNr='" + nrDocSql + "' ORDER BY Nazwa ASC ";
                    r = CBase.GetReader(query);

                    y += lineHeight;
                    // The two-line header box runs from x 0 to 94. Its inner rules at x 4, 31, 40,
                    // 45, 55, 66, 71 and 82 are drawn once y has moved past the box, reaching back
                    // 2 line heights.
                    ptr.DrawRect(0, y, 94, 2 * lineHeight + y);
                    ptr.DrawText("Lp.", 1, y);
                    ptr.DrawText("Nazwa towaru", 5, y);
                    ptr.DrawText("lub usługi", 5, y + lineHeight);
                    ptr.DrawText("Ilość", 33, y);
                    ptr.DrawText("Jm", 41, y);
                    ptr.DrawText("Cena", 46, y);
                    ptr.DrawText("PLN", 46, y + lineHeight);
                    ptr.DrawText("Wartość", 56, y);
                    ptr.DrawText("Netto", 56, y + lineHeight);
                    ptr.DrawText("St.", 67, y);
                    ptr.DrawText("vat", 67, y + lineHeight);
                    ptr.DrawText("Kwota", 72, y);
                    ptr.DrawText("VAT", 72, y + lineHeight);
                    ptr.DrawText("Wartość", 83, y);
                    ptr.DrawText("Brutto", 83, y + lineHeight);
                    y = y + 2 * lineHeight;
                    ptr.DrawLine(4, y - 2 * lineHeight, 4, y);
                    ptr.DrawLine(31, y - 2 * lineHeight, 31, y);
                    ptr.DrawLine(40, y - 2 * lineHeight, 40, y);
                    ptr.DrawLine(45, y - 2 * lineHeight, 45, y);
                    ptr.DrawLine(55, y - 2 * lineHeight, 55, y);
                    ptr.DrawLine(66, y - 2 * lineHeight, 66, y);
                    ptr.DrawLine(71, y - 2 * lineHeight, 71, y);
                    ptr.DrawLine(82, y - 2 * lineHeight, 82, y);
                    text = "";
                    int nr = 0;

                    // nr numbers the rows from 1 in the query's Nazwa order, and afterwards it
                    // gives the item count printed in the summary.
                    while (r.Read())
                    {
                        nr++;
                        // A new page starts only when COptions.PrintPage is 0, which makes the
                        // limit 120 mm. With any other PrintPage the table never breaks. After a
                        // break the rows continue one line down, under a new top rule.
                        if (y >= (120 - COptions.PrintPage * 20) && COptions.PrintPage == 0)
                        {
                            pageNu = NewPageSipix(pageNu);
                            y = lineHeight;
                            ptr.DrawLine(0, y, 94, y);
                        }

                        // Each row is 1.04 line heights tall. Text is drawn at the row top (y -
                        // lineHeight) and the bottom rule at y.
                        y = y + 1.04 * lineHeight;
                        text = r["Nazwa"].ToString();

                        // Names longer than 22 characters are cut to their first 22.
                        if (text.Length > 22)
                        {
                            temptxt2 = text.Substring(0, 22);
                            ptr.DrawText(temptxt2, 5, y - lineHeight);
                        }
                        else
                            ptr.DrawText(text, 5, y - lineHeight);

                        text = nr.ToString();

                        ptr.DrawText(text, 1, y - lineHeight);


                        // Numbers are right-justified at an x just left of the next column rule,
                        // for example the quantity at 39, before the rule at 40.
                        ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.RIGHT;
                        text = CTools.GetDecimalFormatted(r["Ilosc"].ToString());
                        ptr.DrawText(text, 39, y - lineHeight);

                        ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.LEFT;
                        temptxt1 = r["Jm"].ToString();
                        ptr.DrawText(temptxt1, 41, y - lineHeight);

                        ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.RIGHT;

                        text = CTools.GetDecimalFormatted(r["CNetto"].ToString());
                        ptr.DrawText(text, 54, y - lineHeight);

                        text = CTools.GetDecimalFormatted(r["WNetto"].ToString());
                        ptr.DrawText(text, 65, y - lineHeight);

                        // A rate of -1 prints as 'zw.', and other rates print as whole numbers.
                        int tempVAT = System.Convert.ToInt32(CTools.GetDecimal(r["Vat"].ToString()));
                        if (tempVAT == -1)
                            text = "zw.";
                        else
                            text = tempVAT.ToString();

                        ptr.DrawText(text, 70, y - lineHeight);

                        text = CTools.GetDecimalFormatted(r["WVat"].ToString());
                        ptr.DrawText(text, 81, y - lineHeight);

                        text = CTools.GetDecimalFormatted(r["WBrutto"].ToString());
                        ptr.DrawText(text, 93, y - lineHeight);

                        ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.LEFT;
                        // Each row draws its own vertical rules and a bottom rule at y, so the
                        // rows stack into a closed grid under the header box.
                        ptr.DrawLine(0, y - lineHeight, 0, y);
                        ptr.DrawLine(4, y - lineHeight, 4, y);
                        ptr.DrawLine(31, y - lineHeight, 31, y);
                        ptr.DrawLine(40, y - lineHeight, 40, y);
                        ptr.DrawLine(45, y - lineHeight, 45, y);
                        ptr.DrawLine(55, y - lineHeight, 55, y);
                        ptr.DrawLine(66, y - lineHeight, 66, y);
                        ptr.DrawLine(71, y - lineHeight, 71, y);
                        ptr.DrawLine(82, y - lineHeight, 82, y);
                        ptr.DrawLine(94, y - lineHeight, 94, y);
                        ptr.DrawLine(0, y, 94, y);
                    }

                    r.Close();
                    // The same PrintPage rule as for the rows applies here, with a 100 mm limit,
                    // so a new page can start before the summary.
                    if (y >= (100 - COptions.PrintPage * 20) && COptions.PrintPage == 0)
                    {
                        pageNu = NewPageSipix(pageNu);
                        y = lineHeight;
                    }
                    y = y + 3 * lineHeight;
                    ptr.DrawText("Pozycji towarowych:" + nr.ToString(), 1, y);
                    ptr.DrawRect(47, y, 93, lineHeight + y);
                    ptr.DrawText("Netto", 48, y);
                    ptr.DrawText("%", 61, y);
                    ptr.DrawText("VAT", 67, y);
                    ptr.DrawText("Brutto", 81, y);

                    ptr.DrawLine(60, y, 60, y + lineHeight);
                    ptr.DrawLine(66, y, 66, y + lineHeight);
                    ptr.DrawLine(80, y, 80, y + lineHeight);

                    decimal SUM_WNetto = 0.0m;
                    decimal SUM_WVat = 0.0m;
                    decimal SUM_WBrutto = 0.0m;

                    // One summary row per VAT rate. VAT and gross are computed from the group's
                    // summed net, not summed from the row values above, and rounded to 2 places.
                    query = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))"; //wartosc netto
                    // Example of rounding per rate, with X 8: two rows with a net of 0.05 each
                    // show a VAT of 0.00, but their group net of 0.10 gives 0.01. Gross is the
                    // summed net times (X + 100) / 100, rounded once, so 0.10 gives 0.11.
                    string queryVat = "ROUND(" + query + "*(" + CTools.GetVat() + "/100),2)"; //wartosc vat
                    string queryBrutto = "ROUND(" + query + "*((" + CTools.GetVat() + "+100)/100),2)"; //wartosc brutto
                    string query2 = "SELECT " + query + " AS WNetto,Vat,"
                        + queryVat + " AS WVat,"
                        + queryBrutto + " AS WBrutto"
                        + " FROM Pos WHERE DocNr='" + nrDocSql + "' GROUP BY Vat ORDER BY Vat DESC";
                    // Groups come in descending Vat order, so a -1 ('zw.') group prints last.
                    r = CBase.GetReader(query2);
                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.RIGHT;
                    while (r.Read())
                    {
                        y = y + lineHeight;

                        // The totals add up the rounded group values read back as decimals, so the
                        // Razem row equals the sum of the rows shown above it.
                        SUM_WNetto = SUM_WNetto + CTools.GetDecimal(r["WNetto"].ToString());
                        SUM_WVat = SUM_WVat + CTools.GetDecimal(r["WVat"].ToString());
                        SUM_WBrutto = SUM_WBrutto + CTools.GetDecimal(r["WBrutto"].ToString());

                        text = CTools.GetDecimalFormatted(r["WNetto"].ToString());
                        ptr.DrawText(text, 59, y);

                        int tempVAT = System.Convert.ToInt32(CTools.GetDecimal(r["Vat"].ToString()));
                        if (tempVAT == -1)
                            text = "zw.";
                        else
                            text = tempVAT.ToString();

                        ptr.DrawText(text, 65, y);

                        text = CTools.GetDecimalFormatted(r["WVat"].ToString());
                        ptr.DrawText(text, 79, y);

                        text = CTools.GetDecimalFormatted(r["WBrutto"].ToString());
                        ptr.DrawText(text, 92, y);

                        text = "";

                        ptr.DrawLine(47, y, 47, y + lineHeight);
                        ptr.DrawLine(60, y, 60, y + lineHeight);
                        ptr.DrawLine(66, y, 66, y + lineHeight);
                        ptr.DrawLine(80, y, 80, y + lineHeight);
                        ptr.DrawLine(93, y, 93, y + lineHeight);
                        ptr.DrawLine(47, y + lineHeight, 93, y + lineHeight);
                    }
                    r.Close();

                    y = y + lineHeight;
                    text = "Razem:";
                    ptr.DrawText(text, 46, y);

                    text = CTools.GetDecimalFormatted(SUM_WNetto.ToString());
                    ptr.DrawText(text, 59, y);

                    text = "* ";
                    // The rate column of the totals row shows '* '.
                    ptr.DrawText(text, 65, y);

                    text = CTools.GetDecimalFormatted(SUM_WVat.ToString());
                    ptr.DrawText(text, 79, y);

                    text = CTools.GetDecimalFormatted(SUM_WBrutto.ToString());
                    ptr.DrawText(text, 92, y);

                    ptr.JustifyHoriz = PrinterCE_NetCF.PrinterCE.JUSTIFY_HORIZ.LEFT;

                    ptr.DrawLine(47, y, 47, y + lineHeight);
                    ptr.DrawLine(60, y, 60, y + lineHeight);
                    ptr.DrawLine(66, y, 66, y + lineHeight);
                    ptr.DrawLine(80, y, 80, y + lineHeight);
                    ptr.DrawLine(93, y, 93, y + lineHeight);
                    ptr.DrawLine(47, y + lineHeight, 93, y + lineHeight);

                    y = y + 3 * lineHeight;
                    ptr.FontSize = 10;
                    temptxt1 = "Do zapłaty: " + CTools.GetDecimalFormatted(SUM_WBrutto.ToString()) + " zł";
                    ptr.DrawText(temptxt1, 0, y);
                    // The string from CTools.CenaSlownie prints on one line when it is shorter
                    // than 70 characters. Otherwise its first 70 characters go on one line and the
                    // rest on the next, and y moves down one line so the signature block shifts
                    // down with it.
                    if (CTools.CenaSlownie(SUM_WBrutto).Length < 70)
                    {
                        ptr.DrawText("Słownie:" + CTools.CenaSlownie(SUM_WBrutto), 0, y + lineHeight);
                    }
                    else
                    {
                        ptr.DrawText("Słownie:" + CTools.CenaSlownie(SUM_WBrutto).Substring(0, 70), 0, y + lineHeight);
                        y = y + lineHeight;
                        ptr.DrawText(CTools.CenaSlownie(SUM_WBrutto).Remove(0, 70), 0, y + lineHeight);
                    }


                    // The signature block is placed relative to y: the user name 3 lines down,
                    // then the underlines and captions at 4 and 5 lines, for the issuer at x 0 and
                    // the receiver at x 55.
                    ptr.DrawText(COptions.UsrName, 0, y + 3 * lineHeight);

                    ptr.DrawLine(0, y + 4 * lineHeight, 34, y + 4 * lineHeight);
                    ptr.DrawLine(55, y + 4 * lineHeight, 84, y + 4 * lineHeight);
                    ptr.DrawText("Podpis osoby uprawnionej", 0, y + 4 * lineHeight);
                    ptr.DrawText("do wystawienia dokumentu", 0, y + 5 * lineHeight);
                    ptr.DrawText("Podpis osoby uprawnionej", 55, y + 4 * lineHeight);
                    ptr.DrawText("do otrzymania dokumentu", 55, y + 5 * lineHeight);
                    // This ends the page of the current pass, so the next copy starts on a new
                    // page.
                    ptr.NewPage();
                }
                ptr.EndDoc();
            }
            catch (PrinterCE_NetCF.PrinterCEException)
            {
                // A PrinterCE error ends printing without a message. The printer is shut down here
                // and set to null so the finally block does not shut it down a second time. Other
                // exceptions pass on after the finally block has shut the printer down.
                if (ptr != null)
                    ptr.ShutDown();
                ptr = null;
            }
            finally
            {
                if (ptr != null)
                {
                    // clean up the printer object
                    ptr.ShutDown();
                    ptr = null;
                }
            }
        }

    }
}
