/*
 * Prints one of several sales, stock, cash and accounting statements through PrinterCE, chosen by
 * the WhoDoc code and, in most cases, limited to documents dated from DateStart to DateEnd. The
 * method sets up the page and a shared header. One switch case per statement then runs a SQL query
 * through CBase into the shared CBase.rdr reader and draws each result row as a boxed table line.
 * Each row moves a running y position down by 0.508 cm, and NewPage starts a new page once a limit
 * is passed. After the switch, the accounting report gets a per-rate totals table and every other
 * code gets two signature lines, and then NewPage and EndDoc close the document. Justification,
 * font size and the ypos/ytop pair carry over from one drawing call to the next, so the order of
 * the calls shapes the layout.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using System.Windows.Forms;
using FieldSoftware.PrinterCE_NetCF;

namespace Pocket_Seller
{
    public partial class CPrt
    {
        /// <summary>
        /// WhoDoc is compared with the CBase.STATISTIC values cast to int. DateStart and DateEnd
        /// feed the SQL date filters and, as text, the period labels. A PrinterCEException raised
        /// while drawing is shown as an error message rather than passed to the caller.
        /// </summary>
        public void PrintGfxZst(DateTime DateStart, DateTime DateEnd, int WhoDoc)
        {
            DateTime DateNow;
            string sDateNow;
            string sDateEnd;
            string sDateBeg;

            PrinterCE printer;
            // ypos is the baseline of the current row in cm and grows by 0.508 per row; ytop is
            // the upper end of that row's vertical grid lines.
            double ypos;
            int counter;
            string Strings;
            // x2 is either the x of one joined, padded line (10.668) or, set to 0.0, the base that
            // each cell's fixed offset is added to.
            double ytop, x2;
            string Field;
            // PageNr is passed to NewPage at every break and replaced by its return value, so the
            // page label follows each break.
            int PageNr=1;
            // SqlWhere holds a WHERE/GROUP BY tail for the cases that build one; the accounting
            // case reuses it for each document and clears it afterwards.
            string SqlWhere = "";


            // The issue date is day-month-year, with each part zero-padded to two or four digits
            // and joined by hyphens.
            DateNow = System.DateTime.Now.ToLocalTime();
            sDateNow = DateNow.Day.ToString("00") + "-" +
                       DateNow.Month.ToString("00") + "-" +
                       DateNow.Year.ToString("0000");

            // sDateBeg and sDateEnd are year-month-day text of the range ends without the time of
            // day. They are used only as printed labels in the period and accounting reports.
            sDateBeg = DateStart.Year.ToString("0000") + "-" +
                        DateStart.Month.ToString("00") + "-" +
                        DateStart.Day.ToString("00");

            sDateEnd = DateEnd.Year.ToString("0000") + "-" +
                        DateEnd.Month.ToString("00") + "-" +
                        DateEnd.Day.ToString("00");

            printer = null;
            // Construction and the page setup below run before the try block. An exception from
            // them therefore leaves the method without reaching the catch or the ShutDown in
            // finally.
            printer = new PrinterCE(License);

            printer.SelectPrinter(true);
            printer.PrOrientation = PrinterCE.ORIENTATION.PORTRAIT;
            // With ScaleMode set to centimetres, every margin, line width and coordinate in this
            // method is in cm.
            printer.ScaleMode = PrinterCE.MEASUREMENT_UNITS.CM;
            printer.PrLeftMargin = 1.27;
            printer.PrTopMargin = 1.778;
            printer.PrRightMargin = 1.27;
            printer.PrBottomMargin = 1.778;
            printer.DrawWidth = 0.02032;

            // Left justification covers the footer and the top line; the title block below
            // switches to centre.
            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

            // The footer rule at 25.908 cm and the credit text at 25.4 cm are drawn here once, on
            // the first page.
            printer.DrawLine(0, 25.908, 19.304, 25.908);
            printer.FontSize = 6;
            printer.DrawText("BELLAZA Software (www.bellaza.example)", 0.0, 25.4);

            printer.FontSize = 10;
            // Page number at the left and issue date from 14.5 cm, both on the top line at y 0.
            printer.DrawText("Strona " + PageNr, 0, 0);
            printer.DrawText("Data wystawienia " + sDateNow, 14.5, 0);


            /////////// TYTUL ///////////////
            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;
            // Vertical justification is set to CENTER once and never changed, so every later
            // DrawText in the method uses it.
            printer.JustifyVert = PrinterCE.JUSTIFY_VERT.CENTER;

            // The 16-point size is in force only for each case's title; every case changes
            // FontSize before drawing its table.
            printer.FontSize = 16;



            //*******************//
            //     BODY!!!!!     //
            //*******************//

            ypos = 5.3848;
            // ypos is the baseline of the last drawn row, whose bottom rule lies 0.2794 cm below
            // it: here the column header box at 5.08 to 5.6642 cm. Each row adds 0.508 cm, so the
            // first data row lands at 5.893 cm, under the box.
            Strings = "";
            // counter supplies the printed Lp. number. Each case resets it and increments it once
            // per reader row, so numbering starts at 1.
            counter = 0;

            // Each case sets ytop again and, where it draws a joined string, x2 as well.
            ytop = 5.08;
            x2 = 10.668;

            // Only PrinterCEException is caught; the finally block shuts the printer down
            // whichever way the try exits.
            try
            {
                // Each case prints a title, runs its query, and draws a header box and one grid
                // row per reader row. Most cases place the header box at 5.08 to 5.6642 cm, while
                // ST_DOCKSIEGOWY uses its own layout near the top of the page.
                switch (WhoDoc)
                {
                    case (int)CBase.STATISTIC.ST_DAY:    /// Sprzedarz dzienna
                        // The title is drawn at x 9.144 and y 1.778 cm in the 16-point font while
                        // horizontal justification is still CENTER.
                        printer.DrawText("Sprzedaż dzienna", 9.144, 1.778);
                        // The query groups lines by CONVERT(NVARCHAR(10), DocDta, 120); style 120
                        // gives yyyy-mm-dd hh:mi:ss, so ten characters group by day. S1 is the
                        // discounted net, S2 the gross and S3 the quantity. For example, Netto
                        // 10.00, Rabat 15, Vat 23 and Ilosc 3 give 8.50 x 3 = 25.50 net, and
                        // ROUND(8.50 x 1.23, 2) = 10.46, x 3 = 31.38 gross; Vat -1 counts as 0 %.
                        // GetBetweenDate supplies the rest of the DocDta condition.
                        CBase.rdr = CBase.GetReader("SELECT CONVERT(NVARCHAR(10),Doc.DocDta,120) AS D1," +
                                                    "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                                    "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                                                    "SUM(Pos.Ilosc) AS S3 " +
                                                    "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr " +
                                                    "WHERE DocTyp<4 AND DocDta " +
                                                    CTools.GetBetweenDate(DateStart, DateEnd) +
                                                    " GROUP BY CONVERT(NVARCHAR(10),Doc.DocDta,120)");
                        // Strings, Field, counter, x2 and ytop are reset per case but ypos is not,
                        // so the first row follows the 5.3848 start value.
                        Strings = "";
                        Field = "";
                        counter = 0;
                        x2 = 10.668;
                        ytop = 5.08;
                        // The header box is drawn before the data, at a fixed 5.08 to 5.6642 cm,
                        // above the first row.
                        printer.FontSize = 11;
                        // The rectangle spans the full 19.304 cm table width. The four inner lines
                        // at 2.032, 5.08, 7.874 and 13.716 cm match the row dividers drawn in the
                        // loop.
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(2.032, 5.08, 2.032, 5.6642);
                        printer.DrawLine(5.08, 5.08, 5.08, 5.6642);
                        printer.DrawLine(7.874, 5.08, 7.874, 5.6642);
                        printer.DrawLine(13.716, 5.08, 13.716, 5.6642);
                        // Header labels sit at y 5.334, inside the box, and are centre-justified
                        // because this case never sets LEFT.
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Dzień", 3.302, 5.334);
                        printer.DrawText("Ilość", 6.35, 5.334);
                        printer.DrawText("Cena netto", 9.906, 5.334);
                        printer.DrawText("Cena brutto", 16.002, 5.334);
                        // There is one reader row per day in the range that has documents; days
                        // without any produce no row.
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 11;
                            counter++;

                            // ytop is the top of the row's vertical lines, so each row's
                            // grid reaches 0.254 cm above the previous baseline.
                            ytop = ypos - 0.254;
                            ypos = ypos + 0.508;


                            // At 20.828 cm the row moves to a new page and restarts at 1.524 cm,
                            // its grid from 0.254 cm above that. The rule drawn here takes the
                            // place of the header row on continued pages.
                            if (ypos >= 20.828)
                            {
                                // NewPage receives the current page number and its return value
                                // becomes PageNr.
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                ytop = ypos - 0.254;
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }
                            // Each l value is the length of a raw column value before formatting,
                            // and it shrinks the pad width of that field.
                            int l1, l2, l3, l4, l21;
                            l1 = CBase.rdr["D1"].ToString().Length;
                            l2 = CBase.rdr["S3"].ToString().Length;
                            l3 = CBase.rdr["S1"].ToString().Length;
                            l4 = CBase.rdr["S2"].ToString().Length;

                            l21 = counter.ToString().Length;

                            Field = counter.ToString();
                            // The row is one string in which each field is right-padded so the
                            // next field starts a set number of characters later. Row 7 has l21 =
                            // 1, so PadRight(22) gives 22 characters; row 12 gives PadRight(21).
                            // PadRight never shortens text, so an over-long field pushes the rest
                            // of the line to the right.
                            Strings = Field.PadRight(23 - l21);

                            Field = CBase.rdr["D1"].ToString();
                            // D1 holds at most ten characters from the NVARCHAR(10) conversion, so
                            // the 17-character cut does not apply and 33 - l1 becomes 23.
                            if (Field.Length > 17)
                            {
                                Field = Field.Substring(0, 17);
                            }
                            Strings = Strings + Field.PadRight(33 - l1);

                            // The pad widths come from the raw lengths in l2 and l3, while the
                            // text being padded is the output of GetDecimalFormatted.
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            Strings = Strings + Field.PadRight(33 - l2);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            Strings = Strings + Field.PadRight(73 - l3);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            Strings = Strings + Field.PadRight(50);

                            // The joined line is drawn once at x2 = 10.668 under the CENTER
                            // justification still in force. Its columns line up only through the
                            // character padding, not through separate x positions.
                            printer.DrawText(Strings, x2, ypos);
                            // Six verticals (both edges plus four dividers) run from ytop to
                            // 0.2794 cm below the baseline, where the horizontal rule closes the
                            // row. For the first row, ytop is 5.1308, ypos is 5.8928 and the rule
                            // is at 6.1722.
                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(2.032, ytop, 2.032, ypos + 0.2794);
                            printer.DrawLine(5.08, ytop, 5.08, ypos + 0.2794);
                            printer.DrawLine(7.874, ytop, 7.874, ypos + 0.2794);
                            printer.DrawLine(13.716, ytop, 13.716, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        // Each case closes CBase.rdr once its loop ends.
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_MONTH:    /// Sprzedarz miesieczna
                        printer.DrawText("Sprzedaż miesięczna", 9.144, 1.778);
                        // NVARCHAR(7) keeps yyyy-mm of the style 120 text, so each row is one
                        // calendar month; the sums are the same as in the day report.
                        CBase.rdr = CBase.GetReader("SELECT CONVERT(NVARCHAR(7),Doc.DocDta,120) AS D1," +
                                                    "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                                    "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                                                    "SUM(Pos.Ilosc) AS S3 " +
                                                    "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr " +
                                                    "WHERE DocTyp<4 AND DocDta " +
                                                    CTools.GetBetweenDate(DateStart, DateEnd) +
                                                    " GROUP BY CONVERT(NVARCHAR(7),Doc.DocDta,120)");
                        Strings = "";
                        Field = "";
                        // x2 is not reset here; it is set to 0.0 on each row because this case
                        // draws each cell at its own x instead of one padded string.
                        counter = 0;
                        ytop = 5.08;

                        printer.DrawText("\n\n");
                        printer.FontSize = 11;
                        // This header box has only its outline. The row grid uses dividers at
                        // 1.524, 5.842, 9.906 and 14.986 cm, which differ from the day report.
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Miesiąc", 2.9972, 5.334);
                        printer.DrawText("Ilość", 8.128, 5.334);
                        printer.DrawText("Cena netto", 12.446, 5.334);
                        printer.DrawText("Cena brutto", 17.0688, 5.334);
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 11;
                            x2 = 0.0;
                            counter++;

                            // The order is advance, then test: ytop comes from the old baseline
                            // before ypos moves down one row, and ytop is rebuilt from the new
                            // page's start if the break fires.
                            ytop = ypos - 0.254;
                            ypos = ypos + 0.508;

                            // The break rule matches the day report. Row 30 lands at 20.6248 cm
                            // (5.3848 + 30 x 0.508) and stays, while row 31 would reach 21.1328 cm
                            // and moves to the next page.
                            if (ypos >= 20.828)
                            {
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                ytop = ypos - 0.254;
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }
                            int l2;
                            l2 = counter.ToString().Length;

                            Field = counter.ToString();
                            // Each cell is drawn at a fixed offset from x2, under the CENTER
                            // justification left over from the title block.
                            printer.DrawText(Field, x2 + 0.381, ypos);

                            Field = CBase.rdr["D1"].ToString();
                            // The month text has seven characters, so the 32-character cut has no
                            // effect on this column.
                            if (Field.Length > 32)
                            {
                                Field = Field.Substring(0, 32);
                            }
                            printer.DrawText(Field, x2 + 2.9972, ypos);

                            Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(Field, x2 + 8.128, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(Field, x2 + 12.446, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(Field, x2 + 17.018, ypos);

                            // The row verticals are at 0, 1.524, 5.842, 9.906, 14.986 and 19.304
                            // cm.
                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.524, ytop, 1.524, ypos + 0.2794);
                            printer.DrawLine(5.842, ytop, 5.842, ypos + 0.2794);
                            printer.DrawLine(9.906, ytop, 9.906, ypos + 0.2794);
                            printer.DrawLine(14.986, ytop, 14.986, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_YEAR:    /// Sprzedarz roczna
                        printer.DrawText("Sprzedaż roczna", 9.144, 1.778);
                        // Here the range is written straight into the SQL as two CONVERT(DATETIME,
                        // ..., 120) literals that keep the time of day of DateStart and DateEnd,
                        // and BETWEEN includes both ends. Grouping on the first four characters of
                        // the style 120 text gives one row per year.
                        SqlWhere = " WHERE DocTyp<4 AND DocDta BETWEEN CONVERT(DATETIME, '" +
                              DateStart.ToString("yyyy-MM-dd HH:mm:ss") + "',120) AND CONVERT(DATETIME,'" +
                             DateEnd.ToString("yyyy-MM-dd HH:mm:ss") +
                               "',120) GROUP BY CONVERT(NVARCHAR(4),Doc.DocDta,120)";
                        CBase.rdr = CBase.GetReader("SELECT CONVERT(NVARCHAR(4),Doc.DocDta,120) AS D1," +
                                                    "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                                    "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                                                    "SUM(Pos.Ilosc) AS S3 FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr" + SqlWhere);
                        Strings = "";
                        Field = "";
                        counter = 0;
                        x2 = 10.668;
                        ytop = 5.08;
                        // This loop has no page-break test, so every year row is drawn on the
                        // current page.
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 11;
                            counter++;
                            // The advance is the same as in the day report, with ypos carrying on
                            // from 5.3848.
                            ytop = ypos - 0.254;
                            ypos = ypos + 0.508;

                            int l1, l2, l3, l4, l21;
                            l1 = CBase.rdr["D1"].ToString().Length;
                            l2 = CBase.rdr["S3"].ToString().Length;
                            l3 = CBase.rdr["S1"].ToString().Length;
                            l4 = CBase.rdr["S2"].ToString().Length;

                            l21 = counter.ToString().Length;

                            Field = counter.ToString();
                            // The padded-string method of the day report is used with widths 26,
                            // 30, 36 and 70, each reduced by the raw length. A four-character year
                            // gives 30 - l1 = 26.
                            Strings = Field.PadRight(26 - l21);

                            Field = CBase.rdr["D1"].ToString();
                            if (Field.Length > 17)
                            {
                                Field = Field.Substring(0, 17);
                            }
                            Strings = Strings + Field.PadRight(30 - l1);

                            Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            Strings = Strings + Field.PadRight(36 - l2);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            Strings = Strings + Field.PadRight(70 - l3);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            Strings = Strings + Field.PadRight(50);

                            printer.DrawText(Strings, x2, ypos);
                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(2.032, ytop, 2.032, ypos + 0.2794);
                            printer.DrawLine(5.08, ytop, 5.08, ypos + 0.2794);
                            printer.DrawLine(7.874, ytop, 7.874, ypos + 0.2794);
                            printer.DrawLine(13.716, ytop, 13.716, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();

                        // The header box and labels are drawn only after the rows, at the fixed
                        // 5.08 to 5.6642 cm position above them.
                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(2.032, 5.08, 2.032, 5.6642);
                        printer.DrawLine(5.08, 5.08, 5.08, 5.6642);
                        printer.DrawLine(7.874, 5.08, 7.874, 5.6642);
                        printer.DrawLine(13.716, 5.08, 13.716, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Rok", 3.302, 5.334);
                        printer.DrawText("Ilość", 6.35, 5.334);
                        printer.DrawText("Cena netto", 9.906, 5.334);
                        printer.DrawText("Cena brutto", 16.002, 5.334);
                        break;

                    case (int)CBase.STATISTIC.ST_PERIOD:    /// Sprzedarz okresowa
                        printer.DrawText("Sprzedaż w okresie", 9.144, 1.778);
                        // The query has no GROUP BY, so it returns a single aggregate row for the
                        // whole range and the loop runs once. The gross sum uses the SQL text from
                        // CTools.GetVat() where most other cases use the Vat column.
                        CBase.rdr = CBase.GetReader("SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                                     "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS S2," +
                                                    "SUM(Pos.Ilosc) AS S3 " +
                                                    "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr " +
                                                    "WHERE DocTyp<4 AND DocDta " +
                                                    CTools.GetBetweenDate(DateStart, DateEnd));
                        Strings = "";
                        Field = "";
                        counter = 0;
                        x2 = 10.668;
                        ytop = 5.08;
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 11;
                            counter++;
                            ytop = ypos - 0.254;
                            ypos = ypos + 0.508;

                            Field = counter.ToString();
                            printer.DrawText(Field, 0.381, ypos);

                            // The period label joins the two year-month-day strings built at the
                            // top with " do ".
                            Field = sDateBeg + " do " + sDateEnd;
                            printer.DrawText(Field, 3.0988, ypos);

                            // RIGHT justification is set inside the loop and never restored, so
                            // the three numbers are right-justified at 7.6, 13.5 and 19 cm. When a
                            // row was read, the header drawn after the loop is also
                            // right-justified.
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(Field, 7.6, ypos);

                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(Field, 13.5, ypos);

                            Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(Field, 19, ypos);

                            printer.DrawText(Strings, x2, ypos);
                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.27, ytop, 1.27, ypos + 0.2794);
                            printer.DrawLine(5.08, ytop, 5.08, ypos + 0.2794);
                            printer.DrawLine(7.874, ytop, 7.874, ypos + 0.2794);
                            printer.DrawLine(13.716, ytop, 13.716, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();

                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        // The header dividers at 1.27, 5.08, 7.874 and 13.716 cm match the row
                        // verticals drawn in the loop.
                        printer.DrawLine(1.27, 5.08, 1.27, 5.6642);
                        printer.DrawLine(5.08, 5.08, 5.08, 5.6642);
                        printer.DrawLine(7.874, 5.08, 7.874, 5.6642);
                        printer.DrawLine(13.716, 5.08, 13.716, 5.6642);
                        printer.DrawText("Lp.", 0.7, 5.334);
                        printer.DrawText("Okres", 3.5, 5.334);
                        printer.DrawText("Ilość", 6.8, 5.334);
                        printer.DrawText("Cena netto", 11.5, 5.334);
                        printer.DrawText("Cena brutto", 17.0, 5.334);
                        break;

                    case (int)CBase.STATISTIC.ST_CST:    /// Sprzedarz wg kontrachentów
                        printer.DrawText("Sprzedaż wg kontrahentów", 9.144, 1.778);
                        // Grouping by CstName gives one row per distinct customer name in the
                        // range.
                        CBase.rdr = CBase.GetReader("SELECT CstName AS D1," +
                                                    "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                                    "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                                                    "SUM(Pos.Ilosc) AS S3 " +
                                                    "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr " +
                                                    "WHERE DocTyp<4 AND DocDta " +
                                                    CTools.GetBetweenDate(DateStart, DateEnd)+
                                                    " GROUP BY CstName");
                        Strings = "";
                        Field = "";
                        counter = 0;
                        ytop = 5.08;
                        printer.FontSize = 11;
                        // As in the month report, the header box has only its outline; the row
                        // dividers are at 1.016, 8.382, 11.176 and 14.986 cm.
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Kontrahent", 3.5052, 5.334);
                        printer.DrawText("Ilość", 9.652, 5.334);
                        printer.DrawText("Cena netto", 13.208, 5.334);
                        printer.DrawText("Cena brutto", 17.0688, 5.334);
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 11;
                            x2 = 0.0;
                            counter++;
                            ytop = ypos - 0.254;
                            ypos = ypos + 0.508;

                            if (ypos >= 20.828)
                            {
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                ytop = ypos - 0.254;
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }
                            Field = counter.ToString();
                            printer.DrawText(Field, x2 + 0.381, ypos);

                            // The customer name is cut to 32 characters and drawn from x 4.5212
                            // under the inherited CENTER justification.
                            Field = CBase.rdr["D1"].ToString();
                            if (Field.Length > 32)
                            {
                                Field = Field.Substring(0, 32);
                            }
                            printer.DrawText(Field, x2 + 4.5212, ypos);

                            Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(Field, x2 + 9.652, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(Field, x2 + 13.208, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(Field, x2 + 17.018, ypos);

                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.016, ytop, 1.016, ypos + 0.2794);
                            printer.DrawLine(8.382, ytop, 8.382, ypos + 0.2794);
                            printer.DrawLine(11.176, ytop, 11.176, ypos + 0.2794);
                            printer.DrawLine(14.986, ytop, 14.986, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_ART:    /// Sprzedarz wg towarów
                        // Case 5 and the cases after it also draw their header before the rows,
                        // then reset ypos on each new page. Rows start at 5.893 cm, under the fixed
                        // header position at 5.08 cm.
                        printer.DrawText("Sprzedaż wg Towarów", 10.16, 1.778);

                        // From here on, cells start left-justified and numbers are centred only
                        // while they are drawn, after which LEFT is restored.
                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                        // SqlWhere carries both the date filter and GROUP BY Nazwa, so the query
                        // returns one row per article name.
                        SqlWhere = " WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) + "GROUP BY Nazwa";

                        CBase.rdr = CBase.GetReader("SELECT Nazwa AS D1," +
                                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                                            "SUM(Pos.Ilosc) AS S3 " +
                                            "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr" + SqlWhere);

                        Strings = "";
                        Field = "";
                        counter = 0;
                        ytop = 5.08;

                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                        printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                        printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Towar", 3.5052, 5.334);
                        printer.DrawText("Ilość", 9.271, 5.334);
                        printer.DrawText("Cena netto", 12.446, 5.334);
                        printer.DrawText("Cena brutto", 16.3068, 5.334);
                        while (CBase.rdr.Read())
                        {
                            // Rows use a 9-point font while the header stays at 11.
                            printer.FontSize = 9;
                            x2 = 0.0;
                            counter++;

                            // Here the break test runs before ypos advances, so a row moves to a
                            // new page once the previous baseline has reached 20.828 cm. From
                            // 5.3848, 31 rows fit (the last at 21.1328 cm) and the 32nd is drawn
                            // at 2.032 cm on the new page.
                            if (ypos >= 20.828)
                            {
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }

                            // ytop is the old baseline + 0.2032, which is 0.0762 cm above the
                            // previous row's bottom rule at old baseline + 0.2794, so each row's
                            // verticals overlap that rule. The first row's verticals start at
                            // 5.588, inside the header box.
                            ytop = ypos + 0.2032;
                            ypos = ypos + 0.508;

                            Field = counter.ToString();
                            printer.DrawText(Field, x2 + 0.381, ypos);

                            Field = CBase.rdr["D1"].ToString();
                            if (Field.Length > 32)
                            {
                                Field = Field.Substring(0, 32);
                            }
                            // The name starts at 1.2192 cm, just right of the Lp. divider at
                            // 1.016, with the row number at 0.381.
                            printer.DrawText(Field, x2 + 1.2192, ypos);

                            // Centre justification covers only the three numbers; restoring LEFT
                            // after them keeps the next row's first cells left-justified.
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                            Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(Field, x2 + 9.652, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(Field, x2 + 13.208, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(Field, x2 + 17.018, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.016, ytop, 1.016, ypos + 0.2794);
                            printer.DrawLine(8.382, ytop, 8.382, ypos + 0.2794);
                            printer.DrawLine(11.176, ytop, 11.176, ypos + 0.2794);
                            printer.DrawLine(14.986, ytop, 14.986, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_RAPORTKASOWY:    // raport kasowy
                        printer.DrawText("Raport kasowy", 9.906, 1.778);

                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                        // SqlWhere keeps only DocTyp 5 documents in the date range, while the
                        // sales cases take DocTyp below 4.
                        SqlWhere = " WHERE DocTyp=5 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) + "";

                        CBase.rdr = CBase.GetReader("SELECT SUM(Zaplata) AS S1 " +
                                                    "FROM Doc" + SqlWhere);
                        Strings = "";
                        Field = "";
                        counter = 0;
                        ytop = 5.08;

                        printer.FontSize = 11;
                        // The table has two inner dividers: Lp. up to 1.016 cm, payment type up to
                        // 5.842 cm and the amount beyond that.
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(5.842, 5.08, 5.842, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Płatność", 2.286, 5.334);
                        printer.DrawText("Kwota zł", 7.747, 5.334);
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 9;
                            x2 = 0.0;
                            counter++;

                            if (ypos >= 20.828)
                            {
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                // On a continued page the page label is drawn again at y 0.3175.
                                printer.DrawText("Strona " + PageNr, 0, 0.3175);
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }
                            ytop = ypos + 0.2032;
                            ypos = ypos + 0.508;

                            int l2;
                            l2 = counter.ToString().Length;

                            Field = counter.ToString();
                            printer.DrawText(Field, x2 + 0.381, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;
                            // The query's one row is the cash taken on DocTyp 5 documents, in S1.
                            Field = "Gotówka";
                            printer.DrawText(Field, x2 + 2.921, ypos);

                            // If no document matches, SUM gives NULL and GetDecimalFormatted
                            // receives the empty text of DBNull.
                            Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(Field, x2 + 8.382, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                            // There are only four verticals here: both edges and the two inner
                            // dividers.
                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.016, ytop, 1.016, ypos + 0.2794);
                            printer.DrawLine(5.842, ytop, 5.842, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_ARTMAGAZYN:    /// Stan magazynowy
                        printer.DrawText("Stan magazynowy", 10.16, 1.778);

                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                        // Lists every article regardless of the date range, ordered by code.
                        // Brutto uses the article's rate from GetVatArt but is not printed; the
                        // Cena column shows the net price.
                        CBase.rdr = CBase.GetReader("SELECT Kod,Nazwa,Stan,Cena,ROUND(Cena*(1+" + CTools.GetVatArt() + "/100),2) AS Brutto FROM Art ORDER BY Kod");
                        Strings = "";
                        Field = "";
                        counter = 0;
                        ytop = 5.08;

                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                        printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                        printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        // The labels Kod, Nazwa, Stan and Cena sit over the same five-column grid
                        // as the article report.
                        printer.DrawText("Kod", 3.5052, 5.334);
                        printer.DrawText("Nazwa", 9.271, 5.334);
                        printer.DrawText("Stan", 12.446, 5.334);
                        printer.DrawText("Cena", 16.3068, 5.334);
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 9;
                            x2 = 0.0;
                            counter++;

                            if (ypos >= 20.828)
                            {
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }
                            ytop = ypos + 0.2032;
                            ypos = ypos + 0.508;

                            Field = counter.ToString();
                            printer.DrawText(Field, x2 + 0.381, ypos);

                            // The code fills the wide second column and is cut to 32 characters;
                            // Nazwa is centred at 9.652 cm with no length limit.
                            Field = CBase.rdr["Kod"].ToString();
                            if (Field.Length > 32)
                            {
                                Field = Field.Substring(0, 32);
                            }
                            printer.DrawText(Field, x2 + 1.2192, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                            Field = CBase.rdr["Nazwa"].ToString();
                            printer.DrawText(Field, x2 + 9.652, ypos);
                            // Stan and Cena both pass through GetDecimalFormatted before drawing.
                            Field = CTools.GetDecimalFormatted(CBase.rdr["Stan"].ToString());
                            printer.DrawText(Field, x2 + 13.208, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["Cena"].ToString());
                            printer.DrawText(Field, x2 + 17.018, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.016, ytop, 1.016, ypos + 0.2794);
                            printer.DrawLine(8.382, ytop, 8.382, ypos + 0.2794);
                            printer.DrawLine(11.176, ytop, 11.176, ypos + 0.2794);
                            printer.DrawLine(14.986, ytop, 14.986, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_VAT:    /// Stawki Vat

                        printer.DrawText("Sprzedaż wg stawek vat", 10.16, 1.778);

                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                        // The query groups and orders by the expression text from CTools.GetVat(),
                        // and the same text is the Stawka column, so each row is one such value.
                        // Brutto is written as the net sum plus the same VAT sum that forms the
                        // Vat column, so in the query result Brutto minus Netto equals Vat.
                        CBase.rdr = CBase.GetReader("SELECT " + CTools.GetVat() + " AS Stawka," +
                                                    "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS Netto," +
                                                    "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)+" +
                                                    "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS Brutto," +
                                                    "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS Vat " +
                                                    "FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr WHERE DocTyp<4 AND DocDta " +
                                                    CTools.GetBetweenDate(DateStart, DateEnd) +
                                                    " GROUP BY " + CTools.GetVat() + " ORDER BY " + CTools.GetVat());
                        Strings = "";
                        Field = "";
                        counter = 0;
                        ytop = 5.08;

                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                        printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                        printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                        printer.DrawText("Lp.", 0.508, 5.334);
                        printer.DrawText("Stawka Vat", 3.5052, 5.334);
                        printer.DrawText("Netto", 9.271, 5.334);
                        printer.DrawText("Brutto", 12.446, 5.334);
                        printer.DrawText("Vat", 16.3068, 5.334);
                        while (CBase.rdr.Read())
                        {
                            printer.FontSize = 9;
                            x2 = 0.0;
                            counter++;

                            if (ypos >= 20.828)
                            {
                                PageNr = NewPage(PageNr);
                                ypos = 1.524;
                                printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                            }
                            ytop = ypos + 0.2032;
                            ypos = ypos + 0.508;

                            Field = counter.ToString();
                            printer.DrawText(Field, x2 + 0.381, ypos);

                            // Stawka is printed as returned, cut to 32 characters, without
                            // GetDecimalFormatted or the zw. label used in the accounting report.
                            Field = CBase.rdr["Stawka"].ToString();
                            if (Field.Length > 32)
                            {
                                Field = Field.Substring(0, 32);
                            }
                            printer.DrawText(Field, x2 + 1.2192, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                            Field = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            printer.DrawText(Field, x2 + 9.652, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            printer.DrawText(Field, x2 + 13.208, ypos);
                            Field = CTools.GetDecimalFormatted(CBase.rdr["Vat"].ToString());
                            printer.DrawText(Field, x2 + 17.018, ypos);

                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                            printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                            printer.DrawLine(1.016, ytop, 1.016, ypos + 0.2794);
                            printer.DrawLine(8.382, ytop, 8.382, ypos + 0.2794);
                            printer.DrawLine(11.176, ytop, 11.176, ypos + 0.2794);
                            printer.DrawLine(14.986, ytop, 14.986, ypos + 0.2794);
                            printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                            printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;

                    case (int)CBase.STATISTIC.ST_DOC:   /// sprzedarz wg dokumentow
                        printer.DrawText("Sprzedaż wg dokumentów", 10.16, 1.778);

                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                        // DocCount[i] holds the number of type-i documents in the range, one COUNT
                        // query per type, all run before the main query.
                        int[] DocCount;
                        DocCount = new int[4];

                        // Types 0 to 3 match the WHEN branches of the main query below.
                        for (int i = 0; i < 4; i++)
                        {
                            CBase.rdr = CBase.ExecuteReader("SELECT Count(DocTyp) From Doc Where DocTyp =" + i + "AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd));

                            // Only the first row of each COUNT query is read.
                            if (CBase.rdr.Read())
                            {
                                try
                                {
                                    // Empty text leaves the slot at its default 0, and a failed
                                    // conversion sets it to 0, so neither stops the report.
                                    if (CBase.rdr[0].ToString().Length > 0)
                                        DocCount[i] = Convert.ToInt32(CBase.rdr[0].ToString());
                                }
                                catch
                                {
                                    DocCount[i] = 0;
                                }
                            }

                        }
                        CBase.rdr.Close();

                        // The four counts enter the SQL as integer literals in a CASE on DocTyp,
                        // so S3 shows documents per type while S1 and S2 sum their lines. The LEFT
                        // JOIN keeps documents without lines, whose sums add nothing and, for a
                        // type with no lines at all, come back NULL.
                        CBase.rdr = CBase.ExecuteReader("SELECT (CASE DocTyp WHEN 0 Then 'Faktura VAT' WHEN 1 Then 'Wydanie zewnętrzne' " +
                                                "WHEN 2 Then 'Zamówienie klienta' WHEN 3 Then 'Sprzedaż paragonowa' END) " +
                                                "AS D1, SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1, " +
                                                "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+" + CTools.GetVat() +
                                                "/100),2)*Pos.Ilosc) AS S2, (CASE DocTyp WHEN 0 Then " + DocCount[0] +
                                                " WHEN 1 Then " + DocCount[1] + " WHEN 2 Then " + DocCount[2] +
                                                " WHEN 3 Then " + DocCount[3] + " END) AS S3 FROM Doc " +
                                                "Left JOIN Pos ON Doc.DocNr=Pos.DocNr " +
                                                "Where DocTyp<4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) + " GROUP BY DocTyp ORDER BY DocTyp");

                                Strings = "";
                                Field = "";
                                counter = 0;
                                ytop = 5.08;

                                printer.FontSize = 11;
                                printer.DrawRect(0, 5.08, 19.304, 5.6642);
                                printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                                printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                                printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                                printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                                printer.DrawText("Lp.", 0.508, 5.334);
                                printer.DrawText("Dokument", 3.5052, 5.334);
                                printer.DrawText("Ilość", 9.271, 5.334);
                                printer.DrawText("Cena netto", 12.446, 5.334);
                                printer.DrawText("Cena brutto", 16.3068, 5.334);
                                // This loop has no page-break test, and its rows follow on from
                                // the 5.3848 start.
                                while (CBase.rdr.Read())
                                {
                                    printer.FontSize = 9;
                                    x2 = 0.0;
                                    counter++;

                                    ytop = ypos + 0.2032;
                                    ypos = ypos + 0.508;

                                    Field = counter.ToString();
                                    printer.DrawText(Field, x2 + 0.381, ypos);

                                    Field = CBase.rdr["D1"].ToString();
                                    if (Field.Length > 32)
                                    {
                                        Field = Field.Substring(0, 32);
                                    }
                                    printer.DrawText(Field, x2 + 1.2192, ypos);

                                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                                    // S3 is the count literal taken from DocCount, formatted like
                                    // the sums.
                                    Field = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                                    printer.DrawText(Field, x2 + 9.652, ypos);
                                    Field = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                                    printer.DrawText(Field, x2 + 13.208, ypos);
                                    Field = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                                    printer.DrawText(Field, x2 + 17.018, ypos);

                                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                                    printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                                    printer.DrawLine(1.016, ytop, 1.016, ypos + 0.2794);
                                    printer.DrawLine(8.382, ytop, 8.382, ypos + 0.2794);
                                    printer.DrawLine(11.176, ytop, 11.176, ypos + 0.2794);
                                    printer.DrawLine(14.986, ytop, 14.986, ypos + 0.2794);
                                    printer.DrawLine(19.304, ytop, 19.304, ypos + 0.2794);
                                    printer.DrawLine(0, ypos + 0.2794, 19.304, ypos + 0.2794);
                                }
                                CBase.rdr.Close();
                                break;

                    ///// raport dla księgowosci. /////////
                    case (int)CBase.STATISTIC.ST_DOCKSIEGOWY:
                                // The title goes on the top line at y 0, the same line as the page
                                // number and issue date, and the period line goes 0.5 cm lower.
                                printer.DrawText("Raport dla księgowości", 9.144, 0);
                                printer.FontSize = 11;
                                // Both arguments are the yyyy-MM-dd strings built at the top. A
                                // string ignores the format items, so the printed dates keep that
                                // year-month-day order.
                                printer.DrawText(string.Format("w okresie od {0:dd-MM-yyyy} do {1:dd-MM-yyyy}",
                                    sDateBeg, sDateEnd), 9.144, 0.5);

                                printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                                // The query returns one row per document, grouped by date, number
                                // and customer code, with the document's net, VAT and gross and
                                // with Vat -1 taken as 0 %. Line amounts are rounded before
                                // summing and the sums are rounded again to two places. The LEFT
                                // JOIN keeps documents without lines.
                                Field = "SELECT Doc.DocNr AS NumerDok, DocDta AS DataWyst, " +
                                        "ROUND(SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc),2) AS Netto, " +
                                        "ROUND((SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*((CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100))),2) AS Vat, " +
                                        "ROUND(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(((CASE Vat WHEN -1 THEN 0 ELSE Vat END)+100)/100)),2) AS Brutto, " +
                                        "Cst AS Kod_Klienta FROM Doc Left JOIN Pos ON Doc.DocNr=Pos.DocNr " +
                                        "WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) +
                                        " GROUP BY Doc.DocDta,Doc.DocNr,Cst ORDER BY Doc.DocDta";
                                CBase.rdr = CBase.GetReader(Field);
                                Strings = "";
                                Field = "";
                                counter = 0;
                                // This report starts near the top: ypos 1.0334 is the header
                                // baseline and the header box runs from 0.7474 to 1.3354 cm (ypos
                                // - 0.286 to ypos + 0.302).
                                ytop = 1.008;
                                ypos = 1.0334;

                                printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                                // The 9-point size stays for every row, because the loop never
                                // changes FontSize.
                                printer.FontSize = 9;
                                printer.DrawRect(0, ypos - 0.286, 19.304, ypos + 0.302);
                                printer.DrawText("Lp.", 0.330, ypos + 0.00);
                                printer.DrawText("Nr dokumentu", 1.850, ypos + 0.00);
                                printer.DrawText("Data wyst.", 3.930, ypos + 0.0);
                                printer.DrawText("Netto", 5.500, ypos + 0.0);
                                printer.DrawText("%", 6.770, ypos + 0.0);
                                printer.DrawText("Vat", 7.800, ypos + 0);
                                printer.DrawText("Brutto", 9.400, ypos + 0);
                                printer.DrawText("Klient,  Adres", 12.600, ypos + 0.0);
                                printer.DrawText("NIP", 18.01, ypos + 0);

                                // A single vertical at 17.004 cm runs between 1.008 and 0.7794 cm
                                // (ypos - 0.254).
                                printer.DrawLine(17.004, ytop, 17.004, ypos - 0.254);
                                while (CBase.rdr.Read())
                                {
                                    x2 = 0.0;
                                    counter++;

                                    // Document rows advance and then test, as in the day report,
                                    // but they break at 25.5 cm, lower on the page than the 20.828
                                    // limit of the other reports.
                                    ytop = ypos - 0.254;
                                    ypos = ypos + 0.508;

                                    if (ypos >= 25.5)
                                    {
                                        PageNr = NewPage(PageNr);
                                        ypos = 1.524;
                                        ytop = ypos - 0.254;
                                        printer.DrawLine(0, ypos + 0.2413, 19.304, ypos + 0.2413);
                                    }

                                    string Nazwa = "";
                                    string Miasto = "";
                                    string Adres = "";
                                    string Nip = "";
                                    // Customer details are looked up by the Kod_Klienta code, with
                                    // single quotes doubled so the value stays inside the SQL
                                    // string literal. If several rows match, the last one read
                                    // wins; if none match, all four fields stay empty.
                                    string Get_Cst_Data = string.Format("SELECT Nazwa, (Pkod + ' ' + Miasto) as Miasto, Adres as Adres, Nip FROM Cst Where Cst.Kod = '{0}'", CBase.rdr["Kod_Klienta"].ToString().Replace("'", "''"));
                                    SqlCeDataReader rdr_Cst;

                                    rdr_Cst = CBase.ExecuteReader(Get_Cst_Data);
                                    while(rdr_Cst.Read())
                                    {
                                        Nazwa = rdr_Cst[0].ToString();
                                        Miasto = rdr_Cst[1].ToString();
                                        Adres = rdr_Cst[2].ToString();
                                        Nip = rdr_Cst[3].ToString();
                                    }

                                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                                    Field = counter.ToString();
                                    printer.DrawText(Field, x2 + 0.4, ypos);

                                    Field = CBase.rdr["NumerDok"].ToString();
                                    printer.DrawText(Field, x2 + 1.8912, ypos);

                                    // DataWyst is formatted from the column value itself, so the
                                    // dd-MM-yyyy pattern applies when that value is a DateTime.
                                    Field = String.Format("{0:dd-MM-yyyy}", CBase.rdr["DataWyst"]);
                                    printer.DrawText(Field, x2 + 3.9, ypos);

                                    Field = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                                    printer.DrawText(Field, x2 + 5.55, ypos);

                                    // The rate cell of the document row shows an asterisk; the
                                    // real rates appear on the rate lines beneath it.
                                    Field = "*";
                                    printer.DrawText(Field, x2 + 6.8, ypos);

                                    Field = CTools.GetDecimalFormatted(CBase.rdr["Vat"].ToString());
                                    printer.DrawText(Field, x2 + 7.9, ypos);

                                    Field = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                                    printer.DrawText(Field, x2 + 9.45, ypos);

                                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                                    // The customer name is cut to 50 characters and drawn
                                    // left-justified from 10.4 cm. The NIP is trimmed, cut to 15
                                    // characters and drawn from 17.1 cm.
                                    Field = Nazwa;
                                    if (Field.Length > 50)
                                    {
                                        Field = Field.Substring(0, 50);
                                    }
                                    printer.DrawText(Field, x2 + 10.4, ypos);

                                    Field = Nip.Trim();
                                    if (Field.Length > 15)
                                    {
                                        Field = Field.Substring(0, 15);
                                    }
                                    printer.DrawText(Field, x2 + 17.1, ypos);

                                    // A short divider at 17.004 cm between name and NIP spans only
                                    // this row's text height, from ypos - 0.208 to ypos + 0.290.
                                    printer.DrawLine(17.004, ypos - 0.208, 17.004, ypos + 0.290);

                                    // i counts this document's rate lines so that the address is
                                    // printed only on the first one, and y1 to y3 add up this
                                    // document's rate sums.
                                    int i = 1;
                                    decimal y1 = 0.0M, y2 = 0.0M, y3 = 0.0M;

                                    string WNetto, WVat, WBrutto, WIlosc;
                                    // WNetto rounds each line's discounted net times quantity to
                                    // two places and sums the results. WVat multiplies that sum by
                                    // the GetVat() expression over 100, and WBrutto by (that
                                    // expression + 100)/100. A net sum of 200.00 with the
                                    // expression at 8 gives 16.00 VAT and 216.00 gross.
                                    WNetto = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
                                    WVat = WNetto + "*(" + CTools.GetVat() + "/100)";
                                    WBrutto = WNetto + "*((" + CTools.GetVat() + "+100)/100)";
                                    WIlosc = "SUM(Pos.Ilosc)";

                                    // SqlWhere is reused for this document's filter, again with
                                    // quotes doubled, and is cleared after the rate lines.
                                    SqlWhere = string.Format("Where Doc.DocNr = '{0}'", CBase.rdr["NumerDok"].ToString().Replace("'", "''"));

                                    SqlCeDataReader drv;
                                    // The query returns one row per Vat value among this
                                    // document's lines. Because of the INNER JOIN to Cst, a
                                    // document whose customer code has no Cst row gets no rate
                                    // lines.
                                    drv = CBase.ExecuteReader("SELECT " + WNetto + " AS WNetto,Vat," + WVat + " AS WVat," +
                                                              WBrutto + " AS WBrutto," + WIlosc + " AS WIlosc FROM Pos " +
                                                              "INNER JOIN Doc ON Pos.DocNr=Doc.DocNr INNER JOIN Cst ON Doc.Cst = Cst.Kod " + SqlWhere + " GROUP BY Vat");
                                    while (drv.Read())
                                    {
                                        // Each rate line goes 0.508 cm lower, and rate lines break
                                        // at 23.5 cm, earlier than the 25.5 cm limit for document
                                        // rows.
                                        ypos = ypos + 0.508;
                                        if (ypos >= 23.5)
                                        {
                                            PageNr = NewPage(PageNr);
                                            ypos = 1.524;
                                            ytop = ypos - 0.254;


                                            // On a continued page the top rule runs to 19.000 cm,
                                            // the right edge of this report's grid.
                                            printer.DrawLine(0, ypos + 0.2413, 19.000, ypos + 0.2413);
                                        }

                                        // These casts need each sum to come back as a non-null
                                        // decimal.
                                        y1 = y1 + (decimal)drv["WNetto"];
                                        y2 = y2 + (decimal)drv["WVat"];
                                        y3 = y3 + (decimal)drv["WBrutto"];

                                        printer.DrawText("", x2 + 0.451, ypos);
                                        printer.DrawText("", x2 + 1.891, ypos);
                                        printer.DrawText("", x2 + 3.9, ypos);

                                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                                        Field = CTools.GetDecimalFormatted(drv["WNetto"].ToString());
                                        printer.DrawText(Field, x2 + 5.55, ypos);

                                        // The rate is read through CTools.GetDecimal and converted
                                        // to int; -1 prints as zw. and any other value as the
                                        // number with a percent sign, e.g. 23%.
                                        int iVat = System.Convert.ToInt32(CTools.GetDecimal(drv["Vat"].ToString()));
                                        Field = (iVat == -1 ? "zw." : iVat.ToString() + "%");
                                        printer.DrawText(Field, x2 + 6.8, ypos);

                                        Field = CTools.GetDecimalFormatted(drv["WVat"].ToString());
                                        printer.DrawText(Field, x2 + 7.9, ypos);

                                        Field = CTools.GetDecimalFormatted(drv["WBrutto"].ToString());
                                        printer.DrawText(Field, x2 + 9.45, ypos);

                                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                                        // Street and city, cut to 62 characters, fill the customer
                                        // column on the first rate line only, and later lines
                                        // leave it blank.
                                        Field = (i == 1 ? Adres + ", " + Miasto : "");
                                        if (Field.Length > 62)
                                        {
                                            Field = Field.Substring(0, 62);
                                        }
                                        printer.DrawText(Field, x2 + 10.4, ypos);

                                        printer.DrawText("", x2 + 17.1, ypos);

                                        // ytop still holds the top from the document row, so on the
                                        // first rate line the verticals span both rows, and later
                                        // lines overlap them. After a page break, ytop is 0.254 cm
                                        // above the new page's first line.
                                        printer.DrawLine(0, ytop, 0, ypos + 0.2794);
                                        printer.DrawLine(0.616, ytop, 0.616, ypos + 0.2794);
                                        printer.DrawLine(3.162, ytop, 3.162, ypos + 0.2800);
                                        printer.DrawLine(4.700, ytop, 4.700, ypos + 0.2794);
                                        printer.DrawLine(6.386, ytop, 6.386, ypos + 0.2794);
                                        printer.DrawLine(7.186, ytop, 7.186, ypos + 0.2794);
                                        printer.DrawLine(8.586, ytop, 8.586, ypos + 0.2794);
                                        printer.DrawLine(10.316, ytop, 10.316, ypos + 0.2794);
                                        printer.DrawLine(19.000, ytop, 19.000, ypos + 0.2794);
                                        Field = "";
                                        i++;
                                    }
                                    drv.Close();

                                    SqlWhere = "";
                                    // After the rate lines, one rule 0.2794 cm below the last
                                    // baseline closes the whole document block out to 19.000 cm.
                                    printer.DrawLine(0, ypos + 0.2794, 19.000, ypos + 0.2794);
                                }
                                CBase.rdr.Close();
                                break;


                    default:
                                // The default case only shows a message, and it still reaches the
                                // signature block, NewPage and EndDoc after the switch.
                                CMessages.MessageOk("Brak wydruku dla wybranego zestawienia!");
                                break;

                    // wypisanie sumy &  podpisow
                }
                // The accounting report gets a totals table per VAT rate and every other code gets
                // signature lines, both placed relative to the final ypos.
                if (WhoDoc == (int)CBase.STATISTIC.ST_DOCKSIEGOWY)
                {
                    // Moving up 0.5 cm puts the top of the totals box 0.36 cm below the last
                    // baseline (-0.5 + 0.86).
                    ypos -= 0.5;
                    printer.FontSize = 9;

                    // The header of the totals table spans 11.1252 to 19.000 cm across and is
                    // 0.5602 cm high.
                    printer.DrawRect(11.1252, ypos + 0.86, 19.000, ypos + 1.4202);
                    printer.DrawText("Ilość", 12.0552, ypos + 1.143);
                    printer.DrawText("%", 13.2, ypos + 1.143);
                    printer.DrawText("NETTO", 14.5670, ypos + 1.143);
                    printer.DrawText("VAT", 16.3, ypos + 1.143);
                    printer.DrawText("BRUTTO", 17.70, ypos + 1.143);

                    // y1 to y4 collect quantity, net, VAT and gross over all rates for the Razem
                    // line.
                    decimal y1 = 0.0M, y2 = 0.0M, y3 = 0.0M, y4 = 0.0M;
                    string WNetto, WVat, WBrutto, WIlosc;
                    WNetto = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
                    WVat = WNetto + "*(" + CTools.GetVat() + "/100)";
                    WBrutto = WNetto + "*((" + CTools.GetVat() + "+100)/100)";
                    WIlosc = "SUM(Pos.Ilosc)";

                    SqlCeDataReader rdrSum;
                    // These are the same per-rate sums as the document rate lines, taken over
                    // every DocTyp below 4 document in the range and grouped only by Vat. The
                    // INNER JOIN to Cst again leaves out documents whose customer is missing from
                    // Cst.
                    rdrSum = CBase.GetReader("SELECT " + WNetto + " AS WNetto,Vat," + WVat + " AS WVat," +
                                               WBrutto + " AS WBrutto," + WIlosc + " AS WIlosc FROM Pos " +
                                               "INNER JOIN Doc ON Pos.DocNr=Doc.DocNr INNER JOIN Cst ON Doc.Cst=Cst.Kod " +
                                               "WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) + " GROUP BY Vat");

                    // Each number here is right-justified at its x, just left of the next column
                    // line, and this holds for the Razem line too.
                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;

                    while (rdrSum.Read())
                    {
                        // Each total row moves 0.508 cm down, with its text at ypos + 1.1938 and
                        // its verticals from ytop + 1.12 down to the closing rule at ypos +
                        // 1.4002. This table has no page-break test.
                        ytop = ypos - 0.254;
                        ypos = ypos + 0.508;

                        // As on the rate lines, the casts need non-null decimal values.
                        y1 = y1 + (decimal)rdrSum["WIlosc"];
                        y2 = y2 + (decimal)rdrSum["WNetto"];
                        y3 = y3 + (decimal)rdrSum["WVat"];
                        y4 = y4 + (decimal)rdrSum["WBrutto"];

                        Field = CTools.GetDecimalFormatted(rdrSum["WIlosc"].ToString());
                        printer.DrawText(Field, 12.7000, ypos + 1.1938);

                        // The rate label follows the rate lines: -1 becomes zw. and other values
                        // gain a percent sign.
                        int iVat = System.Convert.ToInt32(CTools.GetDecimal(rdrSum["Vat"].ToString()));
                        Field = (iVat == -1 ? "zw." : iVat.ToString() + "%");
                        printer.DrawText(Field, 13.450, ypos + 1.1938);

                        Field = CTools.GetDecimalFormatted(rdrSum["WNetto"].ToString());
                        printer.DrawText(Field, 15.4000, ypos + 1.1938);

                        Field = CTools.GetDecimalFormatted(rdrSum["WVat"].ToString());
                        printer.DrawText(Field, 17.10, ypos + 1.1938);

                        Field = CTools.GetDecimalFormatted(rdrSum["WBrutto"].ToString());
                        printer.DrawText(Field, 18.90, ypos + 1.1938);

                        Field = "";
                        printer.DrawLine(11.1252, ytop + 1.12, 11.1252, ypos + 1.4002);
                        printer.DrawLine(12.8000, ytop + 1.12, 12.8000, ypos + 1.4002);
                        printer.DrawLine(13.5000, ytop + 1.12, 13.5000, ypos + 1.4002);
                        printer.DrawLine(15.5000, ytop + 1.12, 15.5000, ypos + 1.4002);
                        printer.DrawLine(17.2000, ytop + 1.12, 17.2000, ypos + 1.4002);
                        printer.DrawLine(19.000, ytop + 1.12, 19.000, ypos + 1.4002);
                        printer.DrawLine(11.1252, ypos + 1.4002, 19.000, ypos + 1.4002);
                    }
                    rdrSum.Close();

                    // The Razem line sits at ypos + 1.6256, which is 0.2254 cm below the last
                    // total row's rule at ypos + 1.4002.
                    Field = "Razem:";
                    printer.DrawText(Field, 11.000, ypos + 1.6256);

                    Field = CTools.GetDecimalFormatted(y1.ToString());
                    printer.DrawText(Field, 12.7000, ypos + 1.6256);

                    // The rate cell holds an asterisk because this line covers all rates.
                    Field = "*  ";
                    printer.DrawText(Field, 13.4000, ypos + 1.6256);

                    Field = CTools.GetDecimalFormatted(y2.ToString());
                    printer.DrawText(Field, 15.4000, ypos + 1.6256);

                    Field = CTools.GetDecimalFormatted(y3.ToString());
                    printer.DrawText(Field, 17.10, ypos + 1.6256);

                    Field = CTools.GetDecimalFormatted(y4.ToString());
                    printer.DrawText(Field, 18.90, ypos + 1.6256);

                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                    // The Razem verticals start at ytop + 1.5002, which is ypos + 0.7382 after a
                    // total row, and end at the closing rule at ypos + 1.832.
                    printer.DrawLine(11.1252, ytop + 1.5002, 11.1252, ypos + 1.8320);
                    printer.DrawLine(12.8000, ytop + 1.5002, 12.8000, ypos + 1.8320);
                    printer.DrawLine(13.5000, ytop + 1.5002, 13.5000, ypos + 1.8320);
                    printer.DrawLine(15.5000, ytop + 1.5002, 15.5000, ypos + 1.8320);
                    printer.DrawLine(17.2000, ytop + 1.5002, 17.2000, ypos + 1.8320);
                    printer.DrawLine(19.000, ytop + 1.5002, 19.000, ypos + 1.8320);
                    printer.DrawLine(11.1252, ypos + 1.8320, 19.000, ypos + 1.8320);

                }
                else
                {
                    // Two signature rules, of 7.366 and 7.2644 cm, go 3.048 cm below the last
                    // baseline at the left and right, with captions 0.254 cm under them.
                    printer.FontSize = 9;

                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;

                    printer.DrawLine(0.0, ypos + 3.048, 7.366, ypos + 3.048);

                    printer.DrawLine(11.9126, ypos + 3.048, 19.177, ypos + 3.048);

                    printer.DrawText("Podpis osoby uprawnionej do wystawienia dokumentu", 0, ypos + 3.302);

                    printer.DrawText("Podpis osoby uprawnionej do otrzymania dokumentu", 12.0142, ypos + 3.302);
                }

                // NewPage and then EndDoc finish the document; both are skipped when a
                // PrinterCEException leaves the try early.
                printer.NewPage();
                printer.EndDoc();
            }
            catch (PrinterCEException)
            {
                // ShutDown runs here and printer is set to null, so the finally block does not
                // shut it down a second time.
                if (printer != null)
                {
                    printer.ShutDown();
                }
                printer = null;
                CMessages.MessageError("Błąd podczas drukowania!");
            }
            finally
            {
                // On normal completion this is the only ShutDown call; after the catch, printer is
                // already null.
                if (printer != null)
                {
                    printer.ShutDown();
                }
                printer = null;
            }
        }
    }
}
