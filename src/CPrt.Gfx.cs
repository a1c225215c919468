/*
 * Prints one stored document (invoice, delivery note, customer order, receipt sale or purchase
 * invoice) through the PrinterCE library. Two queries run before printing starts: one reads the
 * header row from Doc by document number, the other reads the customer from Cst by the code stored
 * in that row. Each copy is then drawn in one pass: title and copy marking, seller and buyer
 * blocks, an item table from Pos in one of two column layouts, a per-VAT-rate summary with totals,
 * the amount due and signature lines. The local DrawHeight is a vertical cursor in centimetres
 * that carries the position from the item table through the summary to the signatures, and NewPage
 * is called when it passes fixed limits. The printer object is shut down in the catch or finally
 * block, whichever finds it non-null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using PrinterCE_NetCF = FieldSoftware.PrinterCE_NetCF;

namespace Pocket_Seller
{
    public partial class CPrt
    {
        /// <summary>
        /// nrDoc selects both the header row in Doc and the item rows in Pos. If no Doc row
        /// matches, every header string stays empty and the document is still printed, with a blank
        /// title and dates.
        /// </summary>
        private void PrintGfx(string nrDoc)
        {
            // Page counter that NewPage receives and returns updated, so page numbering carries on
            // across copies.
            int page = 1;
            string txtDataWystawienia = "";
            string txtFormaPlatnosci = "";
            string txtTerminPlatnosci = "";
            string nazwaDokumentu = "";
            string uwagi = "";
            // Customer code taken from the document row and used as the key for the Cst lookup
            // further down.
            string Cst = "";
            // Payment term in days, kept as the raw column text so it can be printed in
            // parentheses after the due date.
            string PlTrm = "";
            // Vertical cursor in centimetres for the item table, the VAT summary and the signature
            // block.
            double DrawHeight = 0;
            // Top y of the vertical border lines of the row being drawn, in the item table and
            // again in the summary.
            double ShrinkHeight = 0;
            // height0 and height2 are subtracted from a wrapped row's lower cursor, so single-line
            // columns print on the row's first text line.
            double height0 = 0;
            double height2 = 0;
            // Y of the second text line when a code or name is split over two lines.
            double posY0 = 0;
            // Doubling single quotes keeps the number inside the SQL string literal; for example
            // A'1 becomes A''1. All three queries keyed by the document number use this value.
            string nrDocSql = (nrDoc ?? "").Replace("'", "''");

            SqlCeDataReader rdr = CBase.GetReader("SELECT * FROM Doc WHERE DocNr='" + nrDocSql + "'");
            // Only the first matching row is read.
            if (rdr.Read())
            {
                DateTime DocDta = Convert.ToDateTime(rdr["DocDta"]);
                txtDataWystawienia = DocDta.ToString("dd-MM-yyyy");

                // PlTrm is a day count added to the issue date; for example an issue date plus 14
                // days gives the due date. double.Parse throws if the column text is not a number.
                DateTime TerminPlatnosci = DocDta.AddDays(double.Parse(rdr["PlTrm"].ToString()));
                txtTerminPlatnosci = TerminPlatnosci.ToString("dd-MM-yyyy");

                DateTime TerminDostawy = DocDta.AddDays(double.Parse(rdr["DocReal"].ToString()));
                TerminDostawy.ToString("dd-MM-yyyy");
                rdr["Rabat"].ToString();

                uwagi = rdr["Uwagi"].ToString();
                Cst = rdr["Cst"].ToString();
                PlTrm = rdr["PlTrm"].ToString();

                // PlTyp values 0 to 3 select the payment name; any other value leaves the payment
                // line blank on the printout.
                switch (Convert.ToInt32(rdr["PlTyp"].ToString()))
                {
                    case 0: txtFormaPlatnosci = "Gotówka"; break;
                    case 1: txtFormaPlatnosci = "Przelew"; break;
                    case 2: txtFormaPlatnosci = "Kredyt"; break;
                    case 3: txtFormaPlatnosci = "Odroczony"; break;
                }

                // An unlisted DocTyp leaves the title empty, so only " nr " and the number are
                // printed. For WZ, COptions.PrintWZ chooses between the two titles.
                switch (Convert.ToInt32(rdr["DocTyp"].ToString()))
                {
                    case (int)DocType.dtGFVA: nazwaDokumentu = "FAKTURA VAT"; break;
                    case (int)DocType.dtWZ: nazwaDokumentu = (COptions.PrintWZ == 0 ? "WYDANIE ZEWNĘTRZNE" : "DOWÓD DOSTAWY"); break;
                    case (int)DocType.dtZS: nazwaDokumentu = "ZAMÓWIENIE KLIENTA"; break;
                    case (int)DocType.dtGFVS: nazwaDokumentu = "SPRZEDAŻ PARAGONOWA"; break;
                    case (int)DocType.dtPZ: nazwaDokumentu = "FAKTURA ZAKUPU"; break;
                }
            }
            // Closed before the variable is reused for the customer query.
            rdr.Close();

            string payerCode = "";
            string payerName1 = "";
            string payerName2 = "";
            string payerAddress = "";
            string payerZipCode = "";
            string payerCity = "";
            string payerNIP = "";

            // dane odbiorcy
            rdr = CBase.GetReader("SELECT * FROM Cst WHERE Kod='" + CTools.GetProperString(Cst) + "'");
            // With no matching customer, the buyer block prints with empty name, address and tax
            // number.
            if (rdr.Read())
            {
                payerCode = rdr["Kod"].ToString();
                payerName1 = rdr["Nazwa"].ToString();
                payerName2 = rdr["Nazwa2"].ToString();
                payerAddress = rdr["Adres"].ToString();
                payerZipCode = rdr["PKod"].ToString();
                payerCity = rdr["Miasto"].ToString();
                payerNIP = rdr["Nip"].ToString();
            }
            rdr.Close();

            int copies;

            // Declared outside the try so that catch and finally can shut down only a printer that
            // was actually created.
            PrinterCE_NetCF.PrinterCE printer = null;
            try
            {
                // Created with the class's License value. The database work above runs before
                // this, so a failing query raises its exception before any printer exists.
                printer = new PrinterCE_NetCF.PrinterCE(License);

                // Uruchomienie ekranu informacyjnego
                printer.PrDialogBoxText("Trwa drukowanie", "Drukowanie...", "Anuluj");

                // select printer
                printer.SelectPrinter(true);

                // set paper layout
                printer.PrOrientation = PrinterCE_NetCF.PrinterCE_Base.ORIENTATION.PORTRAIT;

                // Set all units in centimeters
                printer.ScaleMode = PrinterCE_NetCF.PrinterCE_Base.MEASUREMENT_UNITS.CM;

                // Set margin values
                printer.PrLeftMargin = 1.27;
                // 1.27 cm equals half an inch on each side.
                printer.PrTopMargin = 1.27;
                printer.PrRightMargin = 1.27;
                printer.PrBottomMargin = 1.27;

                // set print parameters
                printer.DrawWidth = 0.02032;    // grubość linii

                // An export prints one pass. Otherwise there is one pass for the original plus
                // COptions.PrintCopy copies; for example PrintCopy 1 gives two passes, where pass
                // 0 counts as the original.
                copies = (flgExport ? 1 : COptions.PrintCopy + 1);
                // Each pass redraws the whole document and ends with printer.NewPage, so every
                // copy starts on a new sheet within a single print job.
                for (int i = 0; i < copies; i++)
                {
                    printer.FontSize = 10;
                    // Issue date placed at x 14.5 on the first line of the page.
                    printer.DrawText("Data wystawienia: " + txtDataWystawienia, 5 + 9.5, 0);

                    // The footer line and the line of text above it sit at fixed positions on the
                    // first page of each copy, 26.4 cm and 26.1 cm from the top margin.
                    printer.DrawLine(0, 10.4 + 16, 19, 10.4 + 16);

                    printer.FontSize = 6;
                    // DateTime.Now is read once per copy, so the printed time can differ between
                    // copies.
                    printer.DrawText(string.Format("BELLAZA Software (www.bellaza.pl) - Wydrukowano: {0:dd-MM-yyyy HH:mm:ss}", DateTime.Now), 0, 10.1 + 16);

                    // Right justification stays in force for the title and the copy marking until
                    // it is reset to LEFT below.
                    printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.RIGHT;

                    printer.FontSize = 20;
                    printer.DrawText(nazwaDokumentu + " nr " + nrDoc, 9.5, 0.4);

                    printer.FontSize = 12;
                    // A failed licence check prints DEMO. With a valid licence and PrtOrgNo 0,
                    // PrtOrgKop 0 marks the first pass ORYGINAŁ and later passes KOPIA, while any
                    // other PrtOrgKop prints the combined text on every pass. A non-zero PrtOrgNo
                    // prints no marking at all.
                    if (CLicense.Success(COptions.Lic))
                    {
                        if (COptions.PrtOrgNo == 0)
                        {
                            if (COptions.PrtOrgKop == 0)
                            {
                                printer.DrawText((i == 0 ? "ORYGINAŁ" : "KOPIA"), 9, 1.2);
                            }
                            else
                            {
                                printer.DrawText("ORYGINAŁ / KOPIA ", 9, 1.2);
                            }
                        }
                    }
                    else
                    {
                        printer.DrawText("DEMO ", 9, 1.2);
                    }

                    printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.LEFT;

                    printer.FontSize = 10;

                    int draw;
                    // find width
                    double width_r = (printer.PrPgWidth - 1.905) / 2;

                    // DANE SPRZEDAWCY
                    printer.FontSize = 10;
                    // Passed to DrawTextFlow; the buyer block differs from the seller block only
                    // in this argument.
                    double top = 0;

                    // The leading newline and the space after each newline give a blank first line
                    // and a one-space indent. Only an empty second address line is skipped; empty
                    // info lines still produce blank lines.
                    string txtSprzedawca = "\nSPRZEDAWCA:\n " + COptions.FrmNazwa + "\n " + COptions.FrmAdres1 + "\n ";
                    if (COptions.FrmAdres2.Length > 0)
                    {
                        txtSprzedawca = txtSprzedawca + COptions.FrmAdres2 + "\n ";
                    }
                    txtSprzedawca = txtSprzedawca + COptions.FrmNip + "\n " + COptions.FrmInfo1 + "\n " + COptions.FrmInfo2 + "\n " + COptions.FrmInfo3;
                    // The loop treats the return value of DrawTextFlow as the number of characters
                    // drawn. It stops when nothing was drawn or the whole text was drawn;
                    // otherwise it removes the drawn prefix and flows the rest with the same
                    // arguments.
                    while (txtSprzedawca.Length > 0)
                    {
                        draw = printer.DrawTextFlow(txtSprzedawca, 0, 1.4, top, -1, width_r, -1,  -1, PrinterCE_NetCF.PrinterCE.FLOW_OPTIONS.FLOW_CLIP);
                        if (draw == 0 || draw >= txtSprzedawca.Length)
                            break;

                        txtSprzedawca = txtSprzedawca.Remove(0, draw);
                    }

                    // DANE NABYWCY
                    top = 9.144;

                    // The issue date also serves as the sale date. The due date is followed by the
                    // raw PlTrm day count.
                    string txtNabywca = "\nNABYWCA:\n " + payerName1 + "\n " + payerName2 + "\n " + payerZipCode + " " + payerCity + ", " + payerAddress + "\n NIP:" + payerNIP + " \nSPRZEDAŻ:\n Data sprzedaży: " + txtDataWystawienia + "\n Płatność: " + txtFormaPlatnosci + "\n Termin płatności: " + txtTerminPlatnosci + " (" + PlTrm + " dni)";

                    while (txtNabywca.Length > 0)
                    {
                        draw = printer.DrawTextFlow(txtNabywca, 0, 1.4, top, -1, width_r, -1, -1, PrinterCE_NetCF.PrinterCE.FLOW_OPTIONS.FLOW_CLIP);
                        if (draw == 0 || draw >= txtNabywca.Length)
                            break;

                        txtNabywca = txtNabywca.Remove(0, draw);
                    }

                    // The discounted unit net is rounded to 2 places before multiplying by
                    // quantity, the line net is rounded again, and VAT uses whatever SQL text
                    // CTools.GetVat() returns. For example, Netto 10.00, Rabat 15 and Ilosc 2 give
                    // CNetto 8.50 and WNetto 17.00; with a rate of 23 this gives WVat 3.91 and
                    // WBrutto 20.91. Rows come sorted by name, so Lp numbers follow name order.
                    string SQLD = @"SELECT Kod,Nazwa,Sww,Jm,Rabat AS CRabat,Ilosc,ROUND(Netto*(1-Pos.Rabat/100),2) AS CNetto,ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2) AS WNetto,Vat,ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc*" + CTools.GetVat() + @"/100),2) AS WVat,(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)+ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc*" + CTools.GetVat() + @"/100),2)) AS WBrutto FROM Pos WHERE DocNr='" + nrDocSql + @"' ORDER BY Nazwa ASC ";

                    // The reader stays open while the rows are printed and is closed after the
                    // loop.
                    rdr = CBase.GetReader(SQLD);

                    // zerowanie
                    string ss;
                    int lp = 0;
                    // This starting value is replaced by 0.1 at the start of every row.
                    double ShrinkKod = 10.668;
                    // Starting cursor for the layout-0 table. Layout 1 overrides it inside its
                    // branch.
                    DrawHeight = 5.6;
                    ShrinkHeight = 5.08;
                    printer.FontSize = 10;

                    // LAYOUT
                    if (COptions.PrintLayout == 1)
                    {
                        // Layout 1 draws its header frame between 7.62 and 8.2042 cm, so its first
                        // item row starts under it, as 5.6 does under the other layout's frame.
                        DrawHeight = 8.1842;
                        printer.DrawRect(0, 7.62, 19.304, 8.2042); // ramka całej tabeli

                        printer.DrawLine(0.8, 7.62, 0.8, 8.2042);
                        printer.DrawLine(7, 7.62, 7, 8.2042);
                        printer.DrawLine(9, 7.62, 9, 8.2042);
                        printer.DrawLine(10.2, 7.62, 10.2, 8.2042);
                        printer.DrawLine(10.9, 7.62, 10.9, 8.2042);
                        printer.DrawLine(12.192, 7.62, 12.192, 8.2042);
                        printer.DrawLine(14.224, 7.62, 14.224, 8.2042);
                        printer.DrawLine(16.129, 7.62, 16.129, 8.2042);
                        printer.DrawLine(17.272, 7.62, 17.272, 8.2042);
                        printer.DrawLine(19.304, 7.62, 19.304, 8.2042);

                        printer.DrawText("Lp.", 0.2, 7.602 + 0.145);
                        printer.DrawText("Kod towaru", 7.1, 7.602 + 0.145);
                        printer.DrawText("Nazwa towaru", 2.8, 7.602 + 0.145);
                        printer.DrawText("Ilość", 9.25, 7.602 + 0.145);
                        printer.DrawText("J.m.", 10.4, 7.602 + 0.145);
                        printer.DrawText("Rabat %", 10.6 + 0.35, 7.602 + 0.145);
                        printer.DrawText("Cena netto", 12.4968, 7.602 + 0.145);
                        printer.DrawText("Wart. netto", 14.478, 7.602 + 0.145);
                        printer.DrawText("Vat", 16.4592, 7.602 + 0.145);
                        printer.DrawText("Wart. brutto", 17.4752, 7.602 + 0.145);
                    }
                    else
                    {
                        // Top of the header frame, label line and bottom of the frame for the
                        // layout-0 table.
                        double rozmiar = 5.15;
                        double rozmiar2 = 5.2;
                        double rozmiar3 = 5.62;


                        printer.DrawRect(0, rozmiar, 19, rozmiar3); // ramka całej tabeli

                        printer.DrawLine(0.8, rozmiar, 0.8, rozmiar3);
                        printer.DrawLine(1.8, rozmiar, 1.8, rozmiar3);
                        printer.DrawLine(6, rozmiar, 6, rozmiar3);
                        printer.DrawLine(8.5, rozmiar, 8.5, rozmiar3);
                        printer.DrawLine(9.5, rozmiar, 9.5, rozmiar3);
                        printer.DrawLine(11, rozmiar, 11, rozmiar3);
                        printer.DrawLine(12, rozmiar, 12, rozmiar3);
                        printer.DrawLine(14, rozmiar, 14, rozmiar3);
                        printer.DrawLine(16, rozmiar, 16, rozmiar3);
                        printer.DrawLine(17, rozmiar, 17, rozmiar3);
                        printer.DrawLine(19, rozmiar, 19, rozmiar3);

                        printer.DrawText("Lp.", 0.1, rozmiar2);
                        printer.DrawText("Kod", 0.9, rozmiar2);
                        printer.DrawText("Nazwa towaru", 1.9, rozmiar2);
                        printer.DrawText("PKWiU", 6.1, rozmiar2);
                        printer.DrawText("J.m.", 8.6, rozmiar2);
                        printer.DrawText("Rabat %", 9.6, rozmiar2);
                        printer.DrawText("Ilość", 11.1, rozmiar2);

                        printer.DrawText("Cena netto", 12.1, rozmiar2);
                        printer.DrawText("Wart. netto", 14.1, rozmiar2);
                        printer.DrawText("Vat", 16.1, rozmiar2);
                        printer.DrawText("Wart. brutto", 17.1, rozmiar2);
                    }

                    // Font size 9 is used for item rows and for everything after them.
                    printer.FontSize = 9;

                    // Moves the start up by 0.508 minus 0.88 × 0.254 (0.2235), e.g. from 5.6 to
                    // about 5.3155. The first row then adds 0.508 and lands at about 5.82.
                    DrawHeight = DrawHeight - 0.508 + (0.88 * 0.254);
                    // The page-break check runs before a row is added, so a two-line row that
                    // starts just under 23.368 can end about 1 cm lower. After NewPage the cursor
                    // restarts at 1.524 and a line at 1.7653 closes the top of the continued
                    // table; the column header is not repeated.
                    while (rdr.Read())
                    {
                        // X offset added to the Lp and other item columns.
                        ShrinkKod = 0.1;
                        lp++;
                        if (DrawHeight >= 23.368)
                        {
                            page = NewPage(page);
                            DrawHeight = 1.524;
                            printer.DrawLine(0, DrawHeight + 0.2413, 19.304, DrawHeight + 0.2413);
                        }
                        // A row's vertical lines start 0.2235 below the previous cursor, and its
                        // bottom line is drawn 0.2794 below the new cursor. Each row's borders
                        // therefore start 0.0559 above the previous row's bottom line. First row:
                        // cursor 5.3155, top 5.539, cursor 5.8235, bottom 6.1029.
                        ShrinkHeight = (DrawHeight + (0.88 * 0.254));
                        DrawHeight = DrawHeight + 0.508;

                        // fl1 is set when Sww is split, fl2 when the name is split.
                        bool fl1 = false;
                        bool fl2 = false;

                        posY0 = DrawHeight;

                        string txtSww = rdr["Sww"].ToString().Trim();

                        // Only one split is made: the first 16 characters go on line one and the
                        // rest go on line two, 0.4064 below. For example a 20-character value
                        // prints as 16 plus 4, and a longer remainder is not split again.
                        if (txtSww.Length > 16)
                        {
                            ss = txtSww.Substring(0, 16);
                            if (COptions.PrintLayout == 1)
                            {
                                printer.DrawText(ss, ShrinkKod + 6.9, DrawHeight - 0.1524);
                            }
                            else
                            {
                                printer.DrawText(ss, ShrinkKod + 6.1, DrawHeight - 0.1524);
                            }

                            posY0 = DrawHeight + 0.508;
                            ss = txtSww.Remove(0, 16);

                            if (COptions.PrintLayout == 1)
                            {
                                printer.DrawText(ss, ShrinkKod + 6.9, posY0 - 0.254);
                            }
                            else
                            {
                                printer.DrawText(ss, ShrinkKod + 6.1, posY0 - 0.254);
                            }

                            // This offset pulls the other columns back up to the first line once
                            // the cursor moves down for the second line.
                            height2 = 0.508;
                            fl1 = true;
                        }
                        else
                        {
                            if (COptions.PrintLayout == 1)
                            {
                                printer.DrawText(txtSww, ShrinkKod + 6.9, DrawHeight - 0.1524);
                            }
                            else
                            {
                                printer.DrawText(txtSww, ShrinkKod + 6.1, DrawHeight - 0.1524);
                            }
                            height2 = 0;
                            fl1 = false;
                        }

                        string txtNazwa = rdr["Nazwa"].ToString();

                        // Same split at 40 characters for the name. Both layouts use x 1.9.
                        if (txtNazwa.Length > 40)
                        {
                            ss = txtNazwa.Substring(0, 40);
                            if (COptions.PrintLayout == 1)
                            {
                                printer.DrawText(ss, 1.9, DrawHeight - 0.1524);
                            }
                            else
                            {
                                printer.DrawText(ss, 1.9, DrawHeight - 0.1524);
                            }

                            posY0 = DrawHeight + 0.508;
                            ss = txtNazwa.Remove(0, 40);

                            if (COptions.PrintLayout == 1)
                            {
                                printer.DrawText(ss, 1.9, posY0 - 0.254);
                            }
                            else
                            {
                                printer.DrawText(ss, 1.9, posY0 - 0.254);
                            }

                            height0 = 0.508;
                            // Clearing height2 keeps the total offset at one 0.508 when both
                            // fields are split, matching the single 0.508 added to the cursor
                            // below.
                            height2 = 0;

                            fl2 = true;
                        }
                        else
                        {

                            if (COptions.PrintLayout == 1)
                            {
                                printer.DrawText(txtNazwa, 1.9, DrawHeight - 0.1524);
                            }
                            else
                            {
                                printer.DrawText(txtNazwa, 1.9, DrawHeight - 0.1524);
                            }

                            height0 = 0;
                            fl2 = false;
                        }

                        // A row grows by one extra line whether one or both fields were split.
                        if ((fl1) || (fl2))
                        {
                            DrawHeight = DrawHeight + 0.508; // wysokość 2 linii
                        }

                        ss = lp.ToString();

                        // For a split row, the cursor grew by 0.508 and the offsets subtract
                        // 0.508, so Lp lands on the same y as the first text line.
                        printer.DrawText(ss, ShrinkKod, DrawHeight - 0.1524 - height0 - height2);

                        if (COptions.PrintLayout == 1)
                        {
                            // Numeric columns are centred on the given x. Justification goes back
                            // to LEFT before the borders, so the next row's code and name stay
                            // left-aligned.
                            printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.CENTER;

                            ss = CTools.GetDecimalFormatted(rdr["Ilosc"].ToString() );
                            printer.DrawText(ss, ShrinkKod + 9.91, DrawHeight - 0.1524 - height0 - height2);

                            ss = rdr["Jm"].ToString();
                            printer.DrawText(ss, ShrinkKod + 10.61, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["CRabat"].ToString());
                            printer.DrawText(ss, ShrinkKod + 11.83, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["CNetto"].ToString());
                            printer.DrawText(ss, ShrinkKod + (12.0 + 1.9), DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["WNetto"].ToString());
                            printer.DrawText(ss, ShrinkKod + 15.8, DrawHeight - 0.1524 - height0 - height2);

                            // A rate of -1 prints as zw.; any other rate is converted with
                            // Convert.ToInt32, which rounds a fractional rate to a whole number
                            // before the % sign is added.
                            int Vat = Convert.ToInt32(CTools.GetDecimal(rdr["Vat"].ToString()));
                            ss = (Vat == -1 ? "zw." : Vat.ToString() + "%");
                            printer.DrawText(ss, ShrinkKod + 16.9, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["WBrutto"].ToString());
                            printer.DrawText(ss, ShrinkKod + 19, DrawHeight - 0.1524 - height0 - height2);

                            printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.LEFT;

                            // These x positions repeat the layout-1 header lines. The last call
                            // draws the row's bottom border.
                            printer.DrawLine(0, ShrinkHeight, 0, DrawHeight + 0.2794);
                            printer.DrawLine(0.8, ShrinkHeight, 0.8, DrawHeight + 0.2794);
                            printer.DrawLine(7, ShrinkHeight, 7, DrawHeight + 0.2794);
                            printer.DrawLine(9, ShrinkHeight, 9, DrawHeight + 0.2794);
                            printer.DrawLine(10.2, ShrinkHeight, 10.2, DrawHeight + 0.2794);
                            printer.DrawLine(10.9, ShrinkHeight, 10.9, DrawHeight + 0.2794);
                            printer.DrawLine(12.192, ShrinkHeight, 12.192, DrawHeight + 0.2794);
                            printer.DrawLine(14.224, ShrinkHeight, 14.224, DrawHeight + 0.2794);
                            printer.DrawLine(16.129, ShrinkHeight, 16.129, DrawHeight + 0.2794);
                            printer.DrawLine(17.272, ShrinkHeight, 17.272, DrawHeight + 0.2794);
                            printer.DrawLine(19.304, ShrinkHeight, 19.304, DrawHeight + 0.2794);
                            printer.DrawLine(0, DrawHeight + 0.2794, 19.304, DrawHeight + 0.2794);
                        }
                        else
                        {
                            // Layout 0 prints Kod and Jm left-aligned before switching to centred
                            // numbers.
                            ss = rdr["Kod"].ToString();
                            printer.DrawText(ss, ShrinkKod + 0.9, DrawHeight - 0.1524 - height0 - height2);

                            ss = rdr["Jm"].ToString();
                            printer.DrawText(ss, ShrinkKod + 8.6 - 0.05, DrawHeight - 0.1524 - height0 - height2);

                            printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.CENTER;

                            ss = CTools.GetDecimalFormatted(rdr["CRabat"].ToString());
                            printer.DrawText(ss, ShrinkKod + 10.7, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["Ilosc"].ToString());
                            printer.DrawText(ss, ShrinkKod + 11.8, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["CNetto"].ToString());
                            printer.DrawText(ss, ShrinkKod + 12 + 1.8, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["WNetto"].ToString());
                            printer.DrawText(ss, ShrinkKod + 15.8, DrawHeight - 0.1524 - height0 - height2);

                            int Vat = Convert.ToInt32(CTools.GetDecimal(rdr["Vat"].ToString()));
                            ss = (Vat == -1 ? "zw." : Vat.ToString() + "%");
                            printer.DrawText(ss, ShrinkKod + 16.5 + 0.2, DrawHeight - 0.1524 - height0 - height2);

                            ss = CTools.GetDecimalFormatted(rdr["WBrutto"].ToString());
                            printer.DrawText(ss, ShrinkKod + 18.6 + 0.2, DrawHeight - 0.1524 - height0 - height2);

                            printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.LEFT;

                            // Row borders at the layout-0 header positions, closed by a bottom
                            // line up to x 19.
                            printer.DrawLine(0, ShrinkHeight, 0, DrawHeight + 0.2794);
                            printer.DrawLine(0.8, ShrinkHeight, 0.8, DrawHeight + 0.2794);
                            printer.DrawLine(1.8, ShrinkHeight, 1.8, DrawHeight + 0.2794);
                            printer.DrawLine(6, ShrinkHeight, 6, DrawHeight + 0.2794);
                            printer.DrawLine(8.5, ShrinkHeight, 8.5, DrawHeight + 0.2794);
                            printer.DrawLine(9.5, ShrinkHeight, 9.5, DrawHeight + 0.2794);
                            printer.DrawLine(11, ShrinkHeight, 11, DrawHeight + 0.2794);
                            printer.DrawLine(12, ShrinkHeight, 12, DrawHeight + 0.2794);
                            printer.DrawLine(14, ShrinkHeight, 14, DrawHeight + 0.2794);
                            printer.DrawLine(16, ShrinkHeight, 16, DrawHeight + 0.2794);
                            printer.DrawLine(17, ShrinkHeight, 17, DrawHeight + 0.2794);
                            printer.DrawLine(19, ShrinkHeight, 19, DrawHeight + 0.2794);
                            printer.DrawLine(0, DrawHeight + 0.2794, 19, DrawHeight + 0.2794);

                        }
                    }
                    rdr.Close();

                    // After the items, a cursor at or below 19.558 moves the summary to a new page
                    // starting at 2.286. This leaves room for the summary, totals and signatures,
                    // which reach about 4.6 cm plus 0.6 cm per VAT group below the cursor.
                    if (DrawHeight >= 19.558)
                    {
                        page = NewPage(page);
                        DrawHeight = 2.286;
                    }


                    // lp equals the number of item rows read, which is 0 for a document without
                    // items.
                    printer.DrawText("Pozycji towarowych:" + lp.ToString(), 0, DrawHeight + 0.4);

                    // font size =9
                    printer.DrawRect(11, DrawHeight + 0.7, 19, DrawHeight + 1.2);
                    printer.DrawText("Netto", 11 + 0.8, DrawHeight + 0.7 + 0.1);
                    printer.DrawText("%", 13.6, DrawHeight + 0.7 + 0.1);
                    printer.DrawText("Vat", 14.95, DrawHeight + 0.7 + 0.1);
                    printer.DrawText("Brutto", 17.5, DrawHeight + 0.7 + 0.1);

                    decimal SumaNetto = 0.0m;
                    decimal SumaVat = 0.0m;
                    decimal SumaBrutto = 0.0m;

                    // Line nets are rounded exactly as in the item query and summed per rate; VAT
                    // and gross are then rounded once per group. For example, two lines of 17.00
                    // at rate 23 give net 34.00, VAT 7.82 and gross 41.82. Descending Vat order
                    // puts a rate of -1 last.
                    string expr = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
                    string e1 = "ROUND(" + expr + "*(" + CTools.GetVat() + "/100),2)";
                    string e2 = "ROUND(" + expr + "*((" + CTools.GetVat() + "+100)/100),2)";
                    string SQL0 = "SELECT " + expr + " AS WNetto,Vat," + e1 + " AS WVat," + e2 + " AS WBrutto FROM Pos WHERE DocNr='" + nrDocSql + "' GROUP BY Vat ORDER BY Vat DESC";

                    rdr = CBase.ExecuteReader(SQL0);
                    printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.CENTER;

                    // Together with the +0.6 in the loop, the first group row's DrawHeight lies
                    // 0.254 cm below the one the header box was drawn from.
                    DrawHeight = DrawHeight - 0.6 + 0.254;
                    // With no Pos rows the loop is skipped, the totals stay 0, and ShrinkHeight
                    // keeps the value it last had from the item table.
                    while (rdr.Read())
                    {
                        // Rows are 0.6 cm apart; the border lines run from ShrinkHeight + 1.32
                        // (1.066 cm below the previous row) to 1.6 cm below this one.
                        ShrinkHeight = DrawHeight - 0.254;
                        DrawHeight = DrawHeight + 0.6;

                        // The totals add up the group figures as printed, so Razem matches the
                        // column sums of this table.
                        SumaNetto = SumaNetto + CTools.GetDecimal(rdr["WNetto"].ToString());
                        SumaVat = SumaVat + CTools.GetDecimal(rdr["WVat"].ToString());
                        SumaBrutto = SumaBrutto + CTools.GetDecimal(rdr["WBrutto"].ToString());

                        ss = CTools.GetDecimalFormatted(rdr["WNetto"].ToString());
                        printer.DrawText(ss, 11 + 2.2, DrawHeight + 0.7 + 0.4);

                        int Vat = Convert.ToInt32(CTools.GetDecimal(rdr["Vat"].ToString()));
                        ss = (Vat == -1 ? "zw." : Vat.ToString() + "%");
                        printer.DrawText(ss, 13.6 + 0.5, DrawHeight + 0.7 + 0.4);

                        ss = CTools.GetDecimalFormatted(rdr["WVat"].ToString());
                        printer.DrawText(ss, 16, DrawHeight + 0.7 + 0.4);

                        ss = CTools.GetDecimalFormatted(rdr["WBrutto"].ToString());
                        printer.DrawText(ss, 18.1 + 0.8, DrawHeight + 0.7 + 0.4);

                        ss = "";
                        // The last call passes 1.6002 on the left and 1.6 on the right for the
                        // row's bottom border.
                        printer.DrawLine(11, ShrinkHeight + 1.32, 11, DrawHeight + 1.6);
                        printer.DrawLine(13.335, ShrinkHeight + 1.32, 13.335, DrawHeight + 1.6);
                        printer.DrawLine(14.224, ShrinkHeight + 1.32, 14.224, DrawHeight + 1.6);
                        printer.DrawLine(16.129, ShrinkHeight + 1.32, 16.129, DrawHeight + 1.6);
                        printer.DrawLine(19, ShrinkHeight + 1.32, 19, DrawHeight + 1.6);
                        printer.DrawLine(11, DrawHeight + 1.6002, 19, DrawHeight + 1.6);
                    }
                    rdr.Close();

                    // The totals row sits 0.0256 below the last group's bottom border. The rate
                    // column shows only "* ".
                    ss = "Razem:";
                    printer.DrawText(ss, 10.5, DrawHeight + 1.6256);

                    ss = CTools.GetDecimalFormatted(SumaNetto.ToString());
                    printer.DrawText(ss, 13.2, DrawHeight + 1.6256);

                    ss = "* ";
                    printer.DrawText(ss, 14.1, DrawHeight + 1.6256);

                    ss = CTools.GetDecimalFormatted(SumaVat.ToString());
                    printer.DrawText(ss, 16, DrawHeight + 1.6256);

                    ss = CTools.GetDecimalFormatted(SumaBrutto.ToString());
                    printer.DrawText(ss, 18.9, DrawHeight + 1.6256);

                    printer.JustifyHoriz = PrinterCE_NetCF.PrinterCE_Base.JUSTIFY_HORIZ.LEFT;
                    // These borders start at ShrinkHeight + 1.6002, which lies inside the last
                    // group row, and close the totals row at the cursor plus 2.032.
                    printer.DrawLine(11, ShrinkHeight + 1.6002, 11, DrawHeight + 2.032);
                    printer.DrawLine(13.335, ShrinkHeight + 1.6002, 13.335, DrawHeight + 2.032);
                    printer.DrawLine(14.224, ShrinkHeight + 1.6002, 14.224, DrawHeight + 2.032);
                    printer.DrawLine(16.129, ShrinkHeight + 1.6002, 16.129, DrawHeight + 2.032);
                    printer.DrawLine(19, ShrinkHeight + 1.6002, 19, DrawHeight + 2.032);
                    printer.DrawLine(11, DrawHeight + 2.032, 19, DrawHeight + 2.032);

                    printer.FontSize = 11;
                    // Gross total with the zł suffix, drawn in a larger font.
                    string Dozaplaty = "Do zapłaty: " + CTools.GetDecimalFormatted(SumaBrutto.ToString()) + " zł";
                    printer.DrawText(Dozaplaty, 0, DrawHeight + 1.9304);

                    printer.FontSize = 9;
                    // SumaBrutto is passed as a decimal to CTools.CenaSlownie, and the returned
                    // text follows the label.
                    printer.DrawText("Słownie:" + CTools.CenaSlownie(SumaBrutto), 0, DrawHeight + 2.286);

                    // The user name sits above the left signature line. The two lines span x 0 to
                    // 7.366 and 12 to 19, each with its caption beneath.
                    printer.DrawText(COptions.UsrName, 0, DrawHeight + 4.1);
                    printer.DrawLine(0, DrawHeight + 4.5, 7.366, DrawHeight + 4.5);
                    printer.DrawLine(12, DrawHeight + 4.5, 19, DrawHeight + 4.5);

                    printer.DrawText("Podpis osoby uprawnionej do wystawienia dokumentu", 0.5, DrawHeight + 4.56);
                    printer.DrawText("Podpis osoby uprawnionej do otrzymania dokumentu", 0.5 + 12, DrawHeight + 4.56);

                    // Ends the last page of this copy so the next pass starts on a new sheet.
                    printer.NewPage();
                }
                // Called once, after every copy has been drawn.
                printer.EndDoc();
            }
            catch (PrinterCE_NetCF.PrinterCEException)
            {
                // Setting the printer to null after ShutDown keeps the finally block from shutting
                // it down again. Only PrinterCEException is caught here; other exceptions pass
                // through finally and reach the caller.
                if (printer != null)
                    printer.ShutDown();
                printer = null;
            }
            finally
            {
                // Runs after a normal finish and after any uncaught exception; after a caught
                // PrinterCEException it finds null and does nothing.
                if (printer != null)
                    printer.ShutDown();
                printer = null;
            }
        }
    }
}
