/*
 * Prints one summary page through the PrinterCE library, taking its figures from SQL queries run
 * through CBase.GetReader. After the printer is set up and a header is drawn, a switch on WhoDoc
 * picks one query and draws a bordered table with one row per reader row, moving a vertical cursor
 * down the page. Cases 0–3 track that cursor in add_hgth, while cases 4, 5, 7, 8 and 9 use aLine
 * and call NewPage when it grows too large. Each case puts its reader in CBase.rdr and closes it
 * after its loop, before the signature block is placed below aLine. A PrinterCEException shuts the
 * printer down and shows an error; otherwise the finally block shuts it down.
 */
using System;
using System.Data.SqlServerCe;
using FieldSoftware.PrinterCE_NetCF;

namespace Pocket_Seller {
    public partial class CPrt {
        /// <summary>
        /// Prints one sales summary for the dates DateStart..DateEnd. WhoDoc picks the report: 0
        /// daily, 1 monthly, 2 yearly, 3 whole period, 4 by customer, 5 by product, 7 cash report,
        /// 8 stock levels, 9 by VAT rate, as CBase.STATISTIC numbers them. Any other value only
        /// shows a message, but the signature block is still printed and the page is still sent.
        /// </summary>
        public void PrintZstSipix(DateTime DateStart, DateTime DateEnd, int WhoDoc) {
            // Horizontal offset added to the column positions in cases 4, 5, 7, 8 and 9. Every
            // assignment in this method sets it to 0, so those columns sit at their literal
            // positions.
            double aStart = 0;
            // Vertical position of the last row drawn. Cases 0–3 copy add_hgth into it after their
            // loop. Cases 4, 5, 7, 8 and 9 start it at 0 and add 0.508 per row. The signature
            // block after the switch is drawn 3.048 below it.
            double aLine = 0;
            // Top of the current row's vertical border lines, set to 0.2032 below the previous
            // row's aLine before aLine is advanced.
            double aLineBack = 0;
            // Print date as day-month-year with no zero padding, so a single-digit day or month
            // stays one digit.
            string timeNow = DateTime.Now.ToLocalTime().Day + "-" + DateTime.Now.ToLocalTime().Month + "-" + DateTime.Now.ToLocalTime().Year;

            // Year-month-day strings without padding, built from the two arguments. Only case 3
            // prints them, as its period label.
            string sDateBeg = DateStart.Year + "-" + DateStart.Month + "-" + DateStart.Day;
            string sDateEnd = DateEnd.Year + "-" + DateEnd.Month + "-" + DateEnd.Day;
            PrinterCE printer = null;
            // License is a member of CPrt. The printer object must exist before the dialog text,
            // printer selection, orientation, scale and margins are set on the lines below.
            printer = new PrinterCE(License);
            printer.PrDialogBoxText("Trwa drukowanie", "Drukowanie...", "Anuluj");
            printer.SelectPrinter(true);
            printer.PrOrientation = PrinterCE.ORIENTATION.PORTRAIT;
            // Coordinates passed to the drawing calls below are interpreted in the scale mode set
            // here. With all four margins set to 0, positions are measured from the printable
            // area's edge.
            printer.ScaleMode = PrinterCE.MEASUREMENT_UNITS.MILLIMETERS;
            printer.PrLeftMargin = 0;
            printer.PrTopMargin = 0;
            printer.PrRightMargin = 0;
            printer.PrBottomMargin = 0;
            string drukuj = "";
            // Row height used by cases 0–3. It is read right after "Strona 1" is drawn at font
            // size 8, so it is the height of one line at that size.
            double hghtText = 0;
            // Vertical cursor for the report title and for the tables in cases 0–3. Each row adds
            // hghtText to it before the row is drawn.
            double add_hgth = 0;
            // This right and bottom justification stays in force for the header and for every
            // table in cases 0, 1, 2 and 4, because those cases never change it. Case 3 switches
            // to centre, and cases 5, 7, 8 and 9 switch to left.
            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
            printer.JustifyVert = PrinterCE.JUSTIFY_VERT.BOTTOM;
            printer.DrawLine(0, 25.908,
                19.304, 25.908);
            // The font size must be set before GetStringHeight is read, because hghtText takes the
            // height at whatever size is current.
            printer.FontSize = 8;
            printer.DrawText("Strona 1", 0, 0);
            hghtText = printer.GetStringHeight;
            printer.DrawText("Data wystawienia: " + timeNow, (94 -
                printer.GetStringWidth(drukuj)), 0);
            // Moves the cursor one line down so the report title drawn in each case sits below the
            // page number and print date.
            add_hgth = add_hgth + hghtText;
            String txtDrukuj = "";
            // Running row number printed in the Lp column. Each case resets it to 0 before its
            // loop.
            int a_Lp = 0;
            String txtSubTot = "";
            // Current page number. NewPage(iPage) returns the new value, which is stored back here
            // when a table in cases 4–9 overflows.
            int iPage = 1;
            // Filled only by case 5, with its WHERE clause and GROUP BY, which are appended after
            // the join.
            String a_where = "";
            // The outer try only supplies the finally that shuts the printer down. The inner try
            // catches printing errors from the library.
            try {
                try {
                    // Cases 0–5 are matched by literal numbers. Cases 7, 8 and 9 are matched
                    // through the CBase.STATISTIC casts below, so renumbering that enum changes
                    // which WhoDoc values reach them.
                    switch (WhoDoc) {
                    case 1:
                        printer.DrawText("Sprzedaż miesięczna", 40.0D, add_hgth);
                        // Style 120 formats DocDta as yyyy-mm-dd hh:mi:ss, so NVARCHAR(7) keeps
                        // yyyy-mm and groups the sales by month. S1 is the net total: the unit
                        // price after the percentage discount, rounded to 2 decimals, times the
                        // quantity. Example: Netto 10.00 with Rabat 15 gives 8.50, and with Ilosc
                        // 3 gives 25.50. S2 applies VAT to that rounded price, rounds again and
                        // multiplies: at Vat 8, 8.50 × 1.08 = 9.18, and 9.18 × 3 = 27.54. A Vat of
                        // -1 counts as 0. Only documents whose DocTyp is below 4 are counted.
                        CBase.rdr = CBase.GetReader("SELECT CONVERT(NVARCHAR(7), Doc.DocDta, 120) AS D1," +
                                "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                                "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                                "SUM(Pos.Ilosc) AS S3 " +
                                "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr WHERE DocTyp < 4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) +
                                " GROUP BY CONVERT(NVARCHAR(7), Doc.DocDta, 120)");
                        a_Lp = 0;
                        // The header row takes one line below the title. It is a rectangle from x
                        // 0 to 92 with column dividers at 6, 40, 60 and 77.
                        add_hgth = add_hgth + hghtText;
                        printer.DrawRect(0.0D, add_hgth, 92, add_hgth + hghtText);
                        printer.DrawLine(6, add_hgth, 6, add_hgth + hghtText);
                        printer.DrawLine(40, add_hgth, 40, add_hgth + hghtText);
                        printer.DrawLine(60, add_hgth, 60, add_hgth + hghtText);
                        printer.DrawLine(77, add_hgth, 77, add_hgth + hghtText);
                        printer.DrawText("Lp.", 0.508D, add_hgth);
                        printer.DrawText("Miesiąc", 2.9972D, add_hgth);
                        printer.DrawText("Ilość", 8.128D, add_hgth);
                        printer.DrawText("Cena netto", 12.446D, add_hgth);
                        printer.DrawText("Cena brutto", 17.0688D, add_hgth);

                        // One iteration per month group. If no document matches the range, the
                        // loop never runs and only the header row is printed.
                        while (CBase.rdr.Read()) {
                            a_Lp = a_Lp + 1;
                            // The cursor moves down before drawing, so each row's borders span
                            // add_hgth - hghtText to add_hgth.
                            add_hgth = add_hgth + hghtText;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, 1, add_hgth);
                            txtDrukuj = CBase.rdr["D1"].ToString();
                            // The month label is at most 7 characters because of NVARCHAR(7), so
                            // this cut to 32 never takes effect here.
                            if (txtDrukuj.Length > 32)
                                txtDrukuj = txtDrukuj.Substring(0, 32);
                            printer.DrawText(txtDrukuj, 7.0D, add_hgth);
                            // The sums reach CTools.GetDecimalFormatted as strings from the
                            // reader's ToString. The columns print in the order quantity, net,
                            // gross.
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(txtDrukuj, 41.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, 61.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(txtDrukuj, 78.0D, add_hgth);
                            // Vertical borders of this row at the same x positions as the header
                            // dividers. The last line below closes the row along its bottom edge.
                            printer.DrawLine(0, add_hgth - hghtText, 0, add_hgth);
                            printer.DrawLine(6, add_hgth - hghtText, 6, add_hgth);
                            printer.DrawLine(40, add_hgth - hghtText, 40, add_hgth);
                            printer.DrawLine(60, add_hgth - hghtText, 60, add_hgth);
                            printer.DrawLine(77, add_hgth - hghtText, 77, add_hgth);
                            printer.DrawLine(0, add_hgth, 93, add_hgth);
                        }
                        // The reader must be closed here, because CBase.rdr holds a single reader
                        // and the next report run replaces it.
                        CBase.rdr.Close();
                        // Hands the table's end position to the signature block after the switch.
                        aLine = add_hgth;
                        break;
                    case 0:
                        printer.DrawText("Sprzedaż dzienna", 40.0D, add_hgth);
                        // NVARCHAR(10) keeps yyyy-mm-dd from style 120, giving one group per day.
                        // The net and gross sums are calculated as in the monthly report.
                        CBase.rdr = CBase.GetReader("SELECT CONVERT(NVARCHAR(10),Doc.DocDta,120) AS D1," +
                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                            "SUM(Pos.Ilosc) AS S3 " +
                            "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr " +
                            "WHERE DocTyp < 4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) + " GROUP BY CONVERT(NVARCHAR(10), Doc.DocDta, 120)");
                        txtDrukuj = "";
                        a_Lp = 0;
                        add_hgth = add_hgth + hghtText;
                        printer.DrawRect(0.0D, add_hgth, 92, add_hgth + hghtText);
                        printer.DrawLine(6, add_hgth, 6, add_hgth + hghtText);
                        printer.DrawLine(40, add_hgth, 40, add_hgth + hghtText);
                        printer.DrawLine(60, add_hgth, 60, add_hgth + hghtText);
                        printer.DrawLine(77, add_hgth, 77, add_hgth + hghtText);
                        printer.DrawText("Lp.", 0.508D, add_hgth);
                        printer.DrawText("Dzień", 3.302D, add_hgth);
                        printer.DrawText("Ilość", 6.35D, add_hgth);
                        printer.DrawText("Cena netto", 9.906D, add_hgth);
                        printer.DrawText("Cena brutto", 16.002D, add_hgth);
                        // One row per day that has sales. Days without documents in the range
                        // produce no row.
                        while (CBase.rdr.Read()) {
                            a_Lp = a_Lp + 1;
                            add_hgth = add_hgth + hghtText;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, 1, add_hgth);
                            txtDrukuj = CBase.rdr["D1"].ToString();
                            // A day label is 10 characters, so the cut to 17 characters never
                            // shortens it.
                            if (txtDrukuj.Length > 17)
                                txtDrukuj = txtDrukuj.Substring(0, 17);
                            printer.DrawText(txtDrukuj, 7.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(txtDrukuj, 41.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, 61.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(txtDrukuj, 78.0D, add_hgth);
                            printer.DrawLine(0, add_hgth - hghtText, 0, add_hgth);
                            printer.DrawLine(6, add_hgth - hghtText, 6, add_hgth);
                            printer.DrawLine(40, add_hgth - hghtText, 40, add_hgth);
                            printer.DrawLine(60, add_hgth - hghtText, 60, add_hgth);
                            printer.DrawLine(77, add_hgth - hghtText, 77, add_hgth);
                            printer.DrawLine(0, add_hgth, 94, add_hgth);
                        }
                        CBase.rdr.Close();
                        aLine = add_hgth;
                        break;
                    case 2:
                        printer.DrawText("Sprzedaż roczna", 40.0D, add_hgth);
                        // NVARCHAR(4) keeps only the year from style 120, so each row totals one
                        // calendar year.
                        CBase.rdr = CBase.GetReader("SELECT CONVERT(NVARCHAR(4),Doc.DocDta,120) AS D1," +
                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                            "SUM(Pos.Ilosc) AS S3 " +
                            "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr  " +
                            "WHERE DocTyp < 4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) +
                            " GROUP BY CONVERT(NVARCHAR(4), Doc.DocDta, 120)");
                        txtDrukuj = "";
                        a_Lp = 0;
                        add_hgth = add_hgth + hghtText;
                        // Unlike the daily and monthly headers, this header rectangle reaches x
                        // 94. Each row below also draws a right border at 94.
                        printer.DrawRect(0.0D, add_hgth, 94, add_hgth + hghtText);
                        printer.DrawLine(6, add_hgth, 6, add_hgth + hghtText);
                        printer.DrawLine(40, add_hgth, 40, add_hgth + hghtText);
                        printer.DrawLine(60, add_hgth, 60, add_hgth + hghtText);
                        printer.DrawLine(77, add_hgth, 77, add_hgth + hghtText);
                        printer.DrawText("Lp.", 1.0D, add_hgth);
                        printer.DrawText("Rok", 7.0D, add_hgth);
                        printer.DrawText("Ilość", 41.0D, add_hgth);
                        printer.DrawText("Cena netto", 61.0D, add_hgth);
                        printer.DrawText("Cena brutto", 78.0D, add_hgth);
                        while (CBase.rdr.Read()) {
                            a_Lp = a_Lp + 1;
                            add_hgth = add_hgth + hghtText;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, 1, add_hgth);
                            txtDrukuj = CBase.rdr["D1"].ToString();
                            if (txtDrukuj.Length > 17)
                                txtDrukuj = txtDrukuj.Substring(0, 17);
                            printer.DrawText(txtDrukuj, 7.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(txtDrukuj, 41.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, 61.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(txtDrukuj, 78.0D, add_hgth);
                            printer.DrawText(txtSubTot, aStart, aLine);
                            printer.DrawLine(0, add_hgth - hghtText, 0, add_hgth);
                            printer.DrawLine(6, add_hgth - hghtText, 6, add_hgth);
                            printer.DrawLine(40, add_hgth - hghtText, 40, add_hgth);
                            printer.DrawLine(60, add_hgth - hghtText, 60, add_hgth);
                            printer.DrawLine(77, add_hgth - hghtText, 77, add_hgth);
                            printer.DrawLine(94, add_hgth - hghtText, 94, add_hgth);
                            printer.DrawLine(0, add_hgth, 94, add_hgth);
                        }
                        CBase.rdr.Close();
                        aLine = add_hgth;
                        break;
                    case 3:
                        printer.DrawText("Sprzedaż w okresie", 40.0D, add_hgth);
                        // This query has no GROUP BY, so it returns exactly one row even when
                        // nothing matches. In that case the sums are NULL and reach
                        // GetDecimalFormatted as DBNull's string form. The gross rate comes from
                        // the SQL text returned by CTools.GetVat() rather than the CASE on Vat
                        // used in the other reports.
                        CBase.rdr = CBase.GetReader("SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS S2," +
                            "SUM(Pos.Ilosc) AS S3 " +
                            "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr " +
                            "WHERE DocTyp < 4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd));
                        txtDrukuj = "";
                        a_Lp = 0;
                        printer.DrawRect(0.0D, add_hgth, 92, add_hgth + hghtText);
                        printer.DrawLine(6, add_hgth, 6, add_hgth + hghtText);
                        printer.DrawLine(40, add_hgth, 40, add_hgth + hghtText);
                        printer.DrawLine(60, add_hgth, 60, add_hgth + hghtText);
                        printer.DrawLine(77, add_hgth, 77, add_hgth + hghtText);
                        printer.DrawText("Lp.", 1.0D, add_hgth);
                        printer.DrawText("Okres", 7.0D, add_hgth);
                        printer.DrawText("Ilość", 41.0D, add_hgth);
                        printer.DrawText("Cena netto", 61.0D, add_hgth);
                        printer.DrawText("Cena brutto", 78.0D, add_hgth);
                        // Runs once, because the aggregate query above always yields a single row.
                        while (CBase.rdr.Read()) {
                            a_Lp = a_Lp + 1;
                            add_hgth = add_hgth + hghtText;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, 1, add_hgth);
                            // The period label is built from the unpadded year-month-day strings
                            // made at the start of the method.
                            txtDrukuj = sDateBeg + " do " + sDateEnd;
                            printer.DrawText(txtDrukuj, 7.0D, add_hgth);
                            // Centre justification set here stays in force until the reset to left
                            // after the switch.
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(txtDrukuj, 41.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, 61.0D, add_hgth);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(txtDrukuj, 78.0D, add_hgth);
                            printer.DrawLine(0, add_hgth - hghtText, 0, add_hgth);
                            printer.DrawLine(1.27, add_hgth - hghtText, 1.27, add_hgth);
                            printer.DrawLine(5.08, add_hgth - hghtText, 5.08, add_hgth);
                            printer.DrawLine(7.874, add_hgth - hghtText, 7.874, add_hgth);
                            printer.DrawLine(13.716, add_hgth - hghtText, 13.716, add_hgth);
                            printer.DrawLine(19.304, add_hgth - hghtText, 19.304, add_hgth);
                            printer.DrawLine(0, add_hgth, 94, add_hgth);
                        }
                        CBase.rdr.Close();
                        aLine = add_hgth;
                        break;
                    case 4:
                        printer.DrawText("Sprzedaż wg kontrahentów", 40.0D, add_hgth);
                        // Groups by CstName, giving one row per customer with that customer's
                        // quantity, net and gross totals for the range.
                        CBase.rdr = CBase.GetReader("SELECT CstName AS D1," +
                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                            "SUM(Pos.Ilosc) AS S3 " +
                            "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr WHERE DocTyp < 4 AND DocDta " +
                            CTools.GetBetweenDate(DateStart, DateEnd) + " GROUP BY CstName");
                        txtDrukuj = "";
                        a_Lp = 0;
                        // From here on, rows are placed with aLine, which starts at 0, instead of
                        // add_hgth.
                        while (CBase.rdr.Read()) {
                            a_Lp = a_Lp + 1;
                            // Page break check, made before each row is drawn. Rows are 0.508
                            // apart, so the limit is reached after about 41 rows, since 41 × 0.508
                            // = 20.828. Repeated floating-point addition can land just under that
                            // value and allow one more row. After the break, drawing resumes at
                            // 1.524 under a new top border.
                            if (aLine >= 20.828D) {
                                iPage = NewPage(iPage);
                                aLine = 1.524;
                                printer.DrawLine(0, aLine + 0.2413, 19.304, aLine + 0.2413);
                            }
                            // The border top is taken from the previous aLine before it advances.
                            // Example: from aLine 0 the row spans 0.2032 to 0.7874, and its text
                            // is drawn at 0.508.
                            aLineBack = aLine + 0.2032;
                            aLine = aLine + 0.508;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, aStart + 0.381D, aLine);
                            txtDrukuj = CBase.rdr["D1"].ToString();
                            // Customer names longer than 32 characters are cut to 32 before
                            // drawing.
                            if (txtDrukuj.Length > 32)
                                txtDrukuj = txtDrukuj.Substring(0, 32);
                            printer.DrawText(txtDrukuj, aStart + 4.5212D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 9.652D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 13.208D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 17.018D, aLine);
                            printer.DrawLine(0, aLineBack, 0, aLine + 0.2794);
                            printer.DrawLine(1.016D, aLineBack, 1.016D, aLine + 0.2794);
                            printer.DrawLine(8.382D, aLineBack, 8.382D, aLine + 0.2794);
                            printer.DrawLine(11.176D, aLineBack, 11.176D, aLine + 0.2794);
                            printer.DrawLine(14.986D, aLineBack, 14.986D, aLine + 0.2794);
                            printer.DrawLine(19.304D, aLineBack, 19.304D, aLine + 0.2794);
                            // The bottom border at aLine + 0.2794 is 0.508 below the previous
                            // row's bottom border, so consecutive rows share an edge.
                            printer.DrawLine(0, aLine + 0.2794, 19.304, aLine + 0.2794);
                        }
                        CBase.rdr.Close();
                        // The header box is drawn after the rows, at a fixed position and at font
                        // size 11. Because it has a fixed position, drawing it last does not move
                        // it.
                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawText("Lp.", 0.508D, 5.334D);
                        printer.DrawText("Kontrahent", 3.5052D, 5.334D);
                        printer.DrawText("Ilość", 9.652D, 5.334D);
                        printer.DrawText("Cena netto", 13.208D, 5.334D);
                        printer.DrawText("Cena brutto", 17.0688D, 5.334D);
                        break;
                    case 5:
                        // The title is placed at a fixed position instead of at add_hgth. Left
                        // justification then applies to the header labels and to the start of each
                        // row.
                        printer.DrawText("Sprzedaż wg Towarów", 10.16D, 1.778D);
                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                        // a_where carries both the date filter and the grouping by product name
                        // into the query below.
                        a_where = " WHERE DocTyp < 4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) + "GROUP BY Nazwa";
                        CBase.rdr = CBase.GetReader("SELECT Nazwa AS D1," +
                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1," +
                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(1+(CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100),2)*Pos.Ilosc) AS S2," +
                            "SUM(Pos.Ilosc) AS S3 " +
                            "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr" + a_where);
                        txtDrukuj = "";
                        a_Lp = 0;
                        // aLineBack starts at the top of the header box; each row sets it again
                        // before drawing its borders.
                        aLineBack = 5.08;
                        // The header box, dividers and labels are drawn at font size 11 before any
                        // row. Rows switch to size 9 inside the loop.
                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                        printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                        printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                        printer.DrawText("Lp.", 0.508D, 5.334D);
                        printer.DrawText("Towar", 3.5052D, 5.334D);
                        printer.DrawText("Ilość", 9.271D, 5.334D);
                        printer.DrawText("Cena netto", 12.446D, 5.334D);
                        printer.DrawText("Cena brutto", 16.3068D, 5.334D);
                        while (CBase.rdr.Read()) {
                            // The font size and offset are set again on every row. This keeps the
                            // header's size 11 from carrying into the rows.
                            printer.FontSize = 9;
                            aStart = 0;
                            a_Lp = a_Lp + 1;
                            // Same page break rule as the customer report: a new page when aLine
                            // reaches 20.828, then drawing resumes at 1.524.
                            if (aLine >= 20.828D) {
                                iPage = NewPage(iPage);
                                aLine = 1.524;
                                printer.DrawLine(0, aLine + 0.2413, 19.304, aLine + 0.2413);
                            }
                            aLineBack = aLine + 0.2032;
                            aLine = aLine + 0.508;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, aStart + 0.381D, aLine);
                            txtDrukuj = CBase.rdr["D1"].ToString();
                            if (txtDrukuj.Length > 32)
                                txtDrukuj = txtDrukuj.Substring(0, 32);
                            printer.DrawText(txtDrukuj, aStart + 1.2192D, aLine);
                            // Only the three numeric columns are right-justified. Justification
                            // goes back to left before the next row's number and name.
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S3"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 9.652D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 13.208D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S2"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 17.018D, aLine);
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                            printer.DrawLine(0, aLineBack, 0, aLine + 0.2794);
                            printer.DrawLine(1.016D, aLineBack, 1.016D, aLine + 0.2794);
                            printer.DrawLine(8.382D, aLineBack, 8.382D, aLine + 0.2794);
                            printer.DrawLine(11.176D, aLineBack, 11.176D, aLine + 0.2794);
                            printer.DrawLine(14.986D, aLineBack, 14.986D, aLine + 0.2794);
                            printer.DrawLine(19.304D, aLineBack, 19.304D, aLine + 0.2794);
                            printer.DrawLine(0, aLine + 0.2794, 19.304, aLine + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;
                    case (int)CBase.STATISTIC.ST_RAPORTKASOWY:
                        printer.DrawText("Raport kasowy", 9.906D, 1.778D);
                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                        // No GROUP BY, so the reader yields one row holding the summed Zaplata of
                        // documents with DocTyp 5 in the range. That sum is NULL when none match.
                        CBase.rdr = CBase.GetReader("SELECT SUM(Zaplata) AS S1 FROM Doc WHERE DocTyp = 5 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd));
                        txtDrukuj = "";
                        a_Lp = 0;
                        // aLineBack starts at the top of the header box. Each row sets it again
                        // before drawing its borders.
                        aLineBack = 5.08;
                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(5.842, 5.08, 5.842, 5.6642);
                        printer.DrawText("Lp.", 0.508D, 5.334D);
                        printer.DrawText("Płatność", 2.286D, 5.334D);
                        printer.DrawText("Kwota zł", 7.747D, 5.334D);
                        while (CBase.rdr.Read()) {
                            printer.FontSize = 9;
                            aStart = 0;
                            a_Lp = a_Lp + 1;
                            // This is the only report that prints the new page number at the top
                            // of the page after a break.
                            if (aLine >= 20.828D) {
                                iPage = NewPage(iPage);
                                aLine = 1.524;
                                printer.DrawText("Strona " + iPage, 0, 0.3175);
                                printer.DrawLine(0, aLine + 0.2413, 19.304, aLine + 0.2413);
                            }
                            aLineBack = aLine + 0.2032;
                            aLine = aLine + 0.508;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, aStart + 0.381D, aLine);
                            // Right justification is set for the payment label and the amount,
                            // then reset to left before the borders.
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
                            // The query's one row is the cash taken on DocTyp 5 documents, in S1.
                            txtDrukuj = "Gotówka";
                            printer.DrawText(txtDrukuj, aStart + 2.921D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["S1"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 8.382D, aLine);
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                            printer.DrawLine(0, aLineBack, 0, aLine + 0.2794);
                            printer.DrawLine(1.016D, aLineBack, 1.016D, aLine + 0.2794);
                            printer.DrawLine(5.842D, aLineBack, 5.842D, aLine + 0.2794);
                            printer.DrawLine(19.304D, aLineBack, 19.304D, aLine + 0.2794);
                            printer.DrawLine(0, aLine + 0.2794, 19.304, aLine + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;
                    case (int)CBase.STATISTIC.ST_ARTMAGAZYN:
                        printer.DrawText("Stan magazynowy", 10.16D, 1.778D);
                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                        // The stock report ignores the date range and lists every article ordered
                        // by Kod. Brutto adds the article's VAT rate from CTools.GetVatArt() and
                        // rounds to 2 decimals.
                        CBase.rdr = CBase.GetReader("SELECT Kod,Nazwa,Stan,Cena,ROUND(Cena*(1+" + CTools.GetVatArt() +
                            "/100),2) AS Brutto FROM Art ORDER BY Kod");
                        txtDrukuj = "";
                        a_Lp = 0;
                        // aLineBack starts at the top of the header box. Each row sets it again
                        // before drawing its borders.
                        aLineBack = 5.08;
                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                        printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                        printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                        printer.DrawText("Lp.", 0.508D, 5.334D);
                        printer.DrawText("Kod", 3.5052D, 5.334D);
                        printer.DrawText("Nazwa", 9.271D, 5.334D);
                        printer.DrawText("Stan", 12.446D, 5.334D);
                        printer.DrawText("Cena", 16.3068D, 5.334D);
                        // One row per article, in the order given by ORDER BY Kod.
                        while (CBase.rdr.Read()) {
                            printer.FontSize = 9;
                            aStart = 0;
                            a_Lp = a_Lp + 1;
                            if (aLine >= 20.828D) {
                                iPage = NewPage(iPage);
                                aLine = 1.524;
                                printer.DrawLine(0, aLine + 0.2413, 19.304, aLine + 0.2413);
                            }
                            aLineBack = aLine + 0.2032;
                            aLine = aLine + 0.508;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, aStart + 0.381D, aLine);
                            txtDrukuj = CBase.rdr["Kod"].ToString();
                            // Codes are cut to 32 characters. Names in the next column are printed
                            // at full length.
                            if (txtDrukuj.Length > 32)
                                txtDrukuj = txtDrukuj.Substring(0, 32);
                            printer.DrawText(txtDrukuj, aStart + 1.2192D, aLine);
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
                            txtDrukuj = CBase.rdr["Nazwa"].ToString();
                            printer.DrawText(txtDrukuj, aStart + 9.652D, aLine);
                            // Stan and Cena go through the same decimal formatting as the sales
                            // sums. Brutto is selected but is not drawn.
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["Stan"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 13.208D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["Cena"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 17.018D, aLine);
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                            printer.DrawLine(0, aLineBack, 0, aLine + 0.2794);
                            printer.DrawLine(1.016D, aLineBack, 1.016D, aLine + 0.2794);
                            printer.DrawLine(8.382D, aLineBack, 8.382D, aLine + 0.2794);
                            printer.DrawLine(11.176D, aLineBack, 11.176D, aLine + 0.2794);
                            printer.DrawLine(14.986D, aLineBack, 14.986D, aLine + 0.2794);
                            printer.DrawLine(19.304D, aLineBack, 19.304D, aLine + 0.2794);
                            printer.DrawLine(0, aLine + 0.2794, 19.304, aLine + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;
                    case (int)CBase.STATISTIC.ST_VAT:
                        printer.DrawText("Sprzedaż wg stawek vat", 10.16D, 1.778D);
                        printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                        // The SQL text returned by CTools.GetVat() is selected as Stawka and is
                        // also used to group and order, so each row covers one rate. Vat is the
                        // tax on the rounded discounted price, rounded and multiplied by the
                        // quantity, and Brutto is Netto plus that tax. Example: 8.50 at rate 8
                        // gives a tax of 0.68, times 3 gives 2.04, so Brutto is 25.50 + 2.04 =
                        // 27.54.
                        CBase.rdr = CBase.GetReader("SELECT " + CTools.GetVat() +
                            " AS Stawka," +
                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS Netto," +
                            "SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)+SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS Brutto," +
                            "SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS Vat " +
                            "FROM Pos INNER JOIN Doc ON Pos.DocNr = Doc.DocNr " +
                            "WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(DateStart, DateEnd) +
                            " GROUP BY " + CTools.GetVat() + " ORDER BY " + CTools.GetVat());
                        txtDrukuj = "";
                        a_Lp = 0;
                        aLineBack = 5.08;
                        printer.FontSize = 11;
                        printer.DrawRect(0, 5.08, 19.304, 5.6642);
                        printer.DrawLine(1.016, 5.08, 1.016, 5.6642);
                        printer.DrawLine(8.382, 5.08, 8.382, 5.6642);
                        printer.DrawLine(11.176, 5.08, 11.176, 5.6642);
                        printer.DrawLine(14.986, 5.08, 14.986, 5.6642);
                        printer.DrawText("Lp.", 0.508D, 5.334D);
                        printer.DrawText("Stawka Vat", 3.5052D, 5.334D);
                        printer.DrawText("Netto", 9.271D, 5.334D);
                        printer.DrawText("Brutto", 12.446D, 5.334D);
                        printer.DrawText("Vat", 16.3068D, 5.334D);
                        // Uses the same row layout, page break and justification toggling as the
                        // product report. Only the fields and column labels differ.
                        while (CBase.rdr.Read()) {
                            printer.FontSize = 9;
                            aStart = 0;
                            a_Lp = a_Lp + 1;
                            if (aLine >= 20.828D) {
                                iPage = NewPage(iPage);
                                aLine = 1.524;
                                printer.DrawLine(0, aLine + 0.2413, 19.304, aLine + 0.2413);
                            }
                            aLineBack = aLine + 0.2032;
                            aLine = aLine + 0.508;
                            txtDrukuj = a_Lp.ToString();
                            printer.DrawText(txtDrukuj, aStart + 0.381D, aLine);
                            // The rate is printed as returned and cut to 32 characters. It is not
                            // passed through the decimal formatting used for the amounts.
                            txtDrukuj = CBase.rdr["Stawka"].ToString();
                            if (txtDrukuj.Length > 32)
                                txtDrukuj = txtDrukuj.Substring(0, 32);
                            printer.DrawText(txtDrukuj, aStart + 1.2192D, aLine);
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 9.652D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 13.208D, aLine);
                            txtDrukuj = CTools.GetDecimalFormatted(CBase.rdr["Vat"].ToString());
                            printer.DrawText(txtDrukuj, aStart + 17.018D, aLine);
                            printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                            printer.DrawLine(0, aLineBack, 0, aLine + 0.2794);
                            printer.DrawLine(1.016D, aLineBack, 1.016D, aLine + 0.2794);
                            printer.DrawLine(8.382D, aLineBack, 8.382D, aLine + 0.2794);
                            printer.DrawLine(11.176D, aLineBack, 11.176D, aLine + 0.2794);
                            printer.DrawLine(14.986D, aLineBack, 14.986D, aLine + 0.2794);
                            printer.DrawLine(19.304D, aLineBack, 19.304D, aLine + 0.2794);
                            printer.DrawLine(0, aLine + 0.2794, 19.304, aLine + 0.2794);
                        }
                        CBase.rdr.Close();
                        break;
                    default:
                        // After the message, control still reaches the signature block below.
                        // aLine is still 0 there, so the block sits near the top of the page.
                        CMessages.MessageOk("Wybierz zestawienie z listy.");
                        break;
                    }
                    // Every path out of the switch resets the font size and justification here,
                    // whatever the chosen case left behind.
                    printer.FontSize = 9;
                    printer.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                    // Two signature lines are drawn 3.048 below the last row, one on the left and
                    // one on the right. Their captions go 0.254 further down.
                    printer.DrawLine(0, aLine + 3.048, 7.366, aLine + 3.048);
                    printer.DrawLine(11.9126, aLine + 3.048, 19.177, aLine + 3.048);
                    printer.DrawText("Podpis osoby uprawnionej do wystawienia dokumentu", 0, aLine + 3.302);
                    printer.DrawText("Podpis osoby uprawnionej do otrzymania dokumentu", 12.0142, aLine + 3.302);
                    // The page must be ejected before EndDoc. EndDoc has to run last on the
                    // success path before the finally block calls ShutDown.
                    printer.NewPage();
                    printer.EndDoc();
                } catch (PrinterCEException) {
                    // Any other exception type is not caught here. It passes through the finally
                    // block, which still shuts the printer down.
                    if (printer != null)
                        printer.ShutDown();
                    // printer is set to null so the finally block does not call ShutDown a second time.
                    printer = null;
                    // The error message is shown only after the printer has been shut down.
                    CMessages.MessageError("Błąd podczas drukowania!");
                }
            }
            finally {
                // Reached after a successful EndDoc and after any uncaught exception. On the error
                // path it does nothing, because the catch already set printer to null.
                if (printer != null)
                    printer.ShutDown();
                printer = null;
            }
        }
    }
}
