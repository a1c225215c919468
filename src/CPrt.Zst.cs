/*
 * Prints one statistics or register report, chosen by idx, to the external printer as fixed-width
 * text tables built from SQL Compact queries. Once CheckPrt passes, the printer is initialised and
 * a period line is written. A switch then runs the queries for the chosen report and formats each
 * row into pipe-separated, padded columns. Several cases first hand the range and a grouping
 * expression to CBase.ObliczaSpr and then execute CBase.sqlZst, so those two calls must stay in
 * that order. Eight report kinds share a trailing per-VAT-rate summary, and the print ends with a
 * form feed, a reset and closing of the port.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;

namespace Pocket_Seller
{
    /// <summary>
    /// Funkcje drukowania na drukarkach ręcznych, zewnętrznych
    /// </summary>
    public partial class CPrt
    {
        public void PrintZst(int idx, DateTime Begin, DateTime End)
        {
            // sbBody holds the row being built. Each row is written as soon as it is complete, so
            // nothing accumulates across rows.
            StringBuilder sbBody, sbHead;
            // Netto, Vat, Brutto and Ilosc are reused as SQL expression text in the per-document
            // and summary queries, not as printed values. Text is the scratch string for each
            // column before it is padded.
            string Netto, Brutto, Vat, Ilosc, Nazwa, Miasto, Adres, NIP, Text, NrDokumentu, kod_klienta;
            // lp counts rows read, printed or not, and becomes the Lp. column. pozycja_poczatkowa
            // and wys_druku define the printed window. il_pozycji counts the VAT-rate lines within
            // one document.
            int lp, pozycja_poczatkowa, il_pozycji, wys_druku;
            // The Tot* fields accumulate sums across reader rows. wartosc_zap, wplaty and
            // wplaty1lub2 are used only by the cash report.
            decimal TotNetto, TotBrutto, TotVat, wartosc_zap, wplaty, wplaty1lub2, TotIlosc, TotZysk, TotZyskBrutto;
            // DtaDocDo is the upper bound for the cases that stretch End to the end of its day.
            // DtaWyst is one document's issue date in the document register.
            DateTime DtaDocDo, DtaWyst;
            // rdrKl is a second reader, so the customer and per-document lookups can run while
            // CBase.rdr is still walking the outer document list.
            SqlCeDataReader rdrKl;
            // An empty sbHead signals that no table row was printed. Each printing loop replaces
            // it with the table's closing border, and the check after the loop writes that border
            // once.
            sbHead = new StringBuilder("");
            sbBody = new StringBuilder("");
            Text = "";
            lp = 0;
            pozycja_poczatkowa = 0;
            // With pozycja_poczatkowa at 0 the window covers rows 1 to 44. The cases without a
            // window test print every row regardless of this value.
            wys_druku = 44;
            // This is only a default. Every case that feeds the final VAT summary overwrites it,
            // while the period, cash and document register cases pass End to GetBetweenDate
            // directly.
            DtaDocDo = DateTime.Today;

            // When CheckPrt reports false, the method returns before any printer command is sent,
            // so nothing is printed.
            if (!CheckPrt()) return;

            PrintInit(COptions.PrintChar); // <-- tutaj jest ustalana wersja znaków drukowania
            FontBold(false); //wypisywanie tekstu bez wydruku pogrubień
            FontBig(false);
            // Condensed print stays on for the stock, price list, receivables and stocktaking
            // tables, which never change it. The 55-character tables switch it off, and the
            // customer and document register tables set it on again.
            FontCondensed(true);
            LineFeed();

            // Every report except the price list starts with the period line, with dates as
            // day-month-year. The stock, receivables and stocktaking queries have no date
            // condition but still print this line.
            if (idx != (int)CBase.STATISTIC.ST_CENNIK) WriteLine("W okresie od  " + Begin.ToString("dd-MM-yyyy") + " do " + End.ToString("dd-MM-yyyy"));
            switch (idx)
            {
                case (int)CBase.STATISTIC.ST_DAY:
                    // -------------------------------------------
                    // Ewidencja Transakcji Wg Pozyc
                    // -------------------------------------------
                    FontCondensed(false);
                    // Moves the upper bound to 23:59 on End's day, so End at midnight becomes
                    // 23:59 of the same day. The final VAT summary reuses this value.
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    // The four header lines must match the widths used for the rows below: 3, 17,
                    // 9, 10 and 10 characters between the pipes.
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    WriteLine("|   |                 |         |  Cena    |  Cena    |");
                    WriteLine("|Lp.|     Pozycja     |  Ilość  |  netto   |  brutto  |");
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    // CONVERT style 120 renders yyyy-mm-dd hh:mi:ss. Cut to NVARCHAR(10) it keeps
                    // yyyy-mm-dd, so the rows are per day. The month and year cases cut to 7 and 4
                    // characters to get yyyy-mm and yyyy.
                    CBase.ObliczaSpr(Begin, DtaDocDo, "CONVERT(NVARCHAR(10), Doc.DocDta, 120)");
                    // The reader returns whatever ObliczaSpr left in CBase.sqlZst. The loop reads
                    // its Pozycja, Ilość, Netto and Brutto columns by name.
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        // Paging window: a row is printed only while lp lies in
                        // [pozycja_poczatkowa*wys_druku, (pozycja_poczatkowa+1)*wys_druku). With 0
                        // and 44 that means rows 1-44 are printed, and from the 45th row on lp is
                        // only counted. The same test is repeated in cases 1, 2, 4, 5, 6, 9 and
                        // 10, so changing wys_druku or pozycja_poczatkowa changes all of them.
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            // lp is incremented before it is printed, so the first printed row is
                            // numbered 1.
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            // The number is right-aligned in the 3-wide Lp. column. Inside the
                            // 44-row window it never needs more than two digits.
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            // Labels are cut to 17 characters so the column keeps its width.
                            // Numeric columns are only padded, and PadRight never shortens, so a
                            // formatted value longer than its column widens that row.
                            if (Text.Length > 17) Text = Text.Substring(0, 17);
                            sbBody.Append("|" + Text.PadRight(17));
                            // Each numeric value is passed to GetDecimalFormatted as its text
                            // form. In these narrow tables the numbers are left-aligned by
                            // PadRight, while the customer table right-aligns them.
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            sbBody.Append("|");
                            WriteLine(sbBody.ToString());
                            // Assigned on every printed row, but only its final value matters: it
                            // becomes the closing border written after the loop.
                            sbHead = new StringBuilder("+---+-----------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    // The shared reader is closed before the next query on CBase.rdr. The final
                    // summary opens another reader on the same field.
                    CBase.rdr.Close();
                    // The border is written only if at least one row was printed. With an empty
                    // result the table has a header and no closing border.
                    if (sbHead.ToString().Length > 0) WriteLine(sbHead.ToString());
                    break;
                // Same layout and paging as the daily case; only the grouping expression passed to
                // ObliczaSpr differs.
                case (int)CBase.STATISTIC.ST_MONTH:
                    // -------------------------------------------
                    // Ewidencja Transakcji Wg Pozyc Miesiace
                    // -------------------------------------------
                    FontCondensed(false);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    WriteLine("|   |                 |         |  Cena    |  Cena    |");
                    WriteLine("|Lp.|     Pozycja     |  Ilość  |  netto   |  brutto  |");
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    // The first 7 characters of style 120, yyyy-mm, group the rows by month.
                    CBase.ObliczaSpr(Begin, DtaDocDo, "CONVERT(NVARCHAR(7),Doc.DocDta,120)");
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            if (Text.Length > 17) Text = Text.Substring(0, 17);
                            sbBody.Append("|" + Text.PadRight(17));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            sbBody.Append("|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+-----------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                // Same as the daily case, grouped by the 4-character year.
                case (int)CBase.STATISTIC.ST_YEAR:
                    // -------------------------------------------
                    // Ewidencja Transakcji Wg Pozyc Roki
                    // -------------------------------------------
                    FontCondensed(false);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    WriteLine("|   |                 |         |  Cena    |  Cena    |");
                    WriteLine("|Lp.|     Pozycja     |  Ilość  |  netto   |  brutto  |");
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    CBase.ObliczaSpr(Begin, DtaDocDo, "CONVERT(NVARCHAR(4),Doc.DocDta,120)");
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            if (Text.Length > 17) Text = Text.Substring(0, 17);
                            sbBody.Append("|" + Text.PadRight(17));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            sbBody.Append("|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+-----------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                // This case prints summary figures instead of a table. No paging applies and the
                // VAT summary does not follow.
                case (int)CBase.STATISTIC.ST_PERIOD:
                    // -------------------------------------------
                    // Ewidencja Transakcji Skrot
                    // -------------------------------------------
                    FontCondensed(false);
                    WriteLine("-----------------------------------------------------");
                    // Totals over document types 0, 1 and 3, one row per VAT rate, summed in C#
                    // below. For Netto 10.00, Rabat 15 and Ilosc 3, ROUND(10.00*0.85,2) is 8.50,
                    // so S1 gets 25.50. With a rate of 23 from GetVat, S2 gets 25.50*1.23 =
                    // 31.365. S4 and S5 subtract Zakup*Ilosc from the net and gross values.
                    CBase.rdr = CBase.ExecuteReader("SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS S1,(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((" + CTools.GetVat() + "+100)/100)) AS S2,SUM(Pos.Ilosc) AS S3,SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc)-SUM(Zakup*Pos.Ilosc) AS S4,(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((" + CTools.GetVat() + "+100)/100))-(SUM(ROUND((Zakup*Ilosc),2))*((" + CTools.GetVat() + "+100)/100)) AS S5 FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr INNER JOIN Art ON Art.Kod=Pos.Kod WHERE DocTyp IN(0,1,3) AND DocDta " + CTools.GetBetweenDate(Begin, End) + " GROUP BY Pos.Vat");
                    // Totals start at zero, so a range with no positions returns no groups and
                    // every line prints 0.
                    TotNetto = 0;
                    TotBrutto = 0;
                    TotZysk = 0;
                    TotZyskBrutto = 0;
                    TotIlosc = 0;
                    while (CBase.rdr.Read())
                    {
                        // The unboxing casts need each column to arrive as a non-null decimal. A
                        // DBNull value would throw InvalidCastException.
                        TotNetto += (decimal)CBase.rdr[0];
                        TotBrutto += (decimal)CBase.rdr[1];
                        TotIlosc += (decimal)CBase.rdr[2];
                        TotZysk += (decimal)CBase.rdr[3];
                        TotZyskBrutto += (decimal)CBase.rdr[4];
                    }
                    CBase.rdr.Close();
                    // Each total goes through its ToString and GetDecimalFormatted before the
                    // currency label is appended. The quantity line below has no currency label.
                    WriteLine("Wartość netto: " + CTools.GetDecimalFormatted(TotNetto.ToString()) + " zł");
                    WriteLine("Wartość brutto: " + CTools.GetDecimalFormatted(TotBrutto.ToString()) + " zł");
                    WriteLine("Zysk netto: " + CTools.GetDecimalFormatted(TotZysk.ToString()) + " zł");
                    WriteLine("Zysk brutto: " + CTools.GetDecimalFormatted(TotZyskBrutto.ToString()) + " zł");
                    WriteLine("Sprzedana ilość: " + CTools.GetDecimalFormatted(TotIlosc.ToString()));
                    WriteLine("-----------------------------------------------------");
                    break;
                case (int)CBase.STATISTIC.ST_CST:
                    // --------------------------------------------
                    // Ewidencja Transakcji Wg Kontrahentow
                    // --------------------------------------------
                    FontCondensed(true);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+--------------------------------------------------------------------------------------+---------+--------------+--------------+");
                    WriteLine("|Lp.|                                        Klient                                        |  Ilość  |  Cene netto  |  Cena brutto |");
                    WriteLine("+---+--------------------------------------------------------------------------------------+---------+--------------+--------------+");
                    // Rows are grouped by CstName. The 86-character customer column is why this
                    // case turns condensed print back on.
                    CBase.ObliczaSpr(Begin, DtaDocDo, "CstName");
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            // The customer column is 86 wide, and the numbers are right-aligned
                            // with PadLeft, unlike the narrow tables.
                            if (Text.Length > 86) Text = Text.Substring(0, 86);
                            sbBody.Append("|" + Text.PadRight(86));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadLeft(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadLeft(14));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadLeft(14) + "|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+--------------------------------------------------------------------------------------+---------+--------------+--------------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_ART:
                    // --------------------------------------------
                    // Ewidencja Transakcji Wg Towaru
                    // --------------------------------------------
                    FontCondensed(false);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    WriteLine("|   |                 |         |  Cena    |  Cena    |");
                    WriteLine("|Lp.|     Pozycja     |  Ilość  |  netto   |  brutto  |");
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    // Grouped by article name, with the same layout and paging as the daily case.
                    CBase.ObliczaSpr(Begin, DtaDocDo, "Art.Nazwa");
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            if (Text.Length > 17) Text = Text.Substring(0, 17);
                            sbBody.Append("|" + Text.PadRight(17));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10) + "|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+-----------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_ARTGRP:
                    // --------------------------------------------
                    // Ewidencja Transakcji Wg Grup
                    // --------------------------------------------
                    FontCondensed(false);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    WriteLine("|   |                 |         |  Cena    |  Cena    |");
                    WriteLine("|Lp.|     Pozycja     |  Ilość  |  netto   |  brutto  |");
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    // Grouped by article group, with the same layout and paging as the daily case.
                    CBase.ObliczaSpr(Begin, DtaDocDo, "Art.Grupa");
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            if (Text.Length > 17) Text = Text.Substring(0, 17);
                            sbBody.Append("|" + Text.PadRight(17));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10) + "|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+-----------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                // The cash report prints three SUM queries over Zaplata by document type, with no
                // table.
                case (int)CBase.STATISTIC.ST_RAPORTKASOWY:
                    // --------------------------------------------
                    // Ewidencja Transakcji Wg Kasa
                    // --------------------------------------------
                    FontCondensed(false);
                    WriteLine("-----------------------------------------------------");
                    // Each sum defaults to 0.00 and is replaced only when the query returns a
                    // non-empty value. SUM over no rows yields DBNull, whose ToString is empty.
                    wartosc_zap = 0.00M;
                    wplaty = 0.00M;
                    wplaty1lub2 = 0.00M;
                    // Sum of Zaplata for DocTyp 5 in the range.
                    CBase.rdr = CBase.ExecuteReader("SELECT SUM(Zaplata) AS S1 FROM Doc WHERE DocTyp=5 AND DocDta " + CTools.GetBetweenDate(Begin, End));
                    if (CBase.rdr.Read())
                        if (CBase.rdr[0].ToString().Length > 0)
                            wartosc_zap = CTools.GetDecimal(CBase.rdr[0].ToString());
                    CBase.rdr.Close();
                    // Sum of Zaplata for DocTyp 0 with PlTyp 0. It is added to the DocTyp 5 sum
                    // below.
                    CBase.rdr = CBase.ExecuteReader("SELECT SUM(Zaplata) FROM Doc WHERE DocTyp = 0 AND PlTyp = 0 AND DocDta " + CTools.GetBetweenDate(Begin, End));
                    if (CBase.rdr.Read())
                        if (CBase.rdr[0].ToString().Length > 0)
                            wplaty = CTools.GetDecimal(CBase.rdr[0].ToString());
                    CBase.rdr.Close();
                    // Pobrano is the two sums together. For example, 150.00 from DocTyp 5 and
                    // 49.99 from DocTyp 0 give 199.99.
                    wplaty1lub2 = wartosc_zap + wplaty;
                    Text = "0.00";
                    Text = CTools.GetDecimalFormatted(wplaty1lub2.ToString());
                    WriteLine("Pobrano: " + Text + " zł");
                    // An aggregate without GROUP BY returns one row even when nothing matches, so
                    // the Wydano line is printed. It shows 0.00 when the sum is DBNull.
                    CBase.rdr = CBase.ExecuteReader("SELECT SUM(Zaplata) AS S1 FROM Doc WHERE DocTyp=6 AND DocDta " + CTools.GetBetweenDate(Begin, End));
                    if (CBase.rdr.Read())
                    {
                        Text = "0.00";
                        if (CBase.rdr[0].ToString().Length > 0) Text = CTools.GetDecimalFormatted(CBase.rdr[0].ToString());
                        WriteLine("Wydano: " + Text + " zł");
                    }
                    CBase.rdr.Close();
                    WriteLine("-----------------------------------------------------");
                    break;
                case (int)CBase.STATISTIC.ST_ARTMAGAZYN:
                    // -------------------------------------------
                    // Stany Magazynowe Br
                    // -------------------------------------------
                    WriteLine("+---+------------+----------------------------------------+---------+----------+-----------+");
                    WriteLine("|   | Kod towaru |                                        |         |  Cena    |  Cena     |");
                    WriteLine("|Lp.| lub usługi |         Nazwa towaru lub usługi        |  Ilość  |  netto   |  brutto   |");
                    WriteLine("+---+------------+----------------------------------------+---------+----------+-----------+");
                    // Lists every article with no date filter and no paging window. Brutto is Cena
                    // raised by the rate from GetVatArt and rounded to cents, so Cena 10.00 at
                    // rate 8 gives 10.80.
                    CBase.rdr = CBase.ExecuteReader("SELECT Kod,Nazwa,Stan,Cena,ROUND(Cena*(1+" + CTools.GetVatArt() + "/100),2) AS Brutto FROM Art ORDER BY Kod");
                    while (CBase.rdr.Read())
                    {
                        // lp counts every row here, since no window test is applied.
                        lp++;
                        Text = lp.ToString();
                        sbBody = new StringBuilder();
                        sbBody.Append("|" + Text.PadLeft(3));
                        Text = CBase.rdr["Kod"].ToString();
                        if (Text.Length > 12) Text = Text.Substring(0, 12);
                        sbBody.Append("|" + Text.PadRight(12));
                        // Nazwa is padded to 40 but not cut, so a longer name widens the row. Kod
                        // is cut to 12.
                        Text = CBase.rdr["Nazwa"].ToString();
                        sbBody.Append("|" + Text.PadRight(40));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Stan"].ToString());
                        sbBody.Append("|" + Text.PadRight(9));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Cena"].ToString());
                        sbBody.Append("|" + Text.PadRight(10));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                        // The gross price is right-aligned in its 11-character column, while the
                        // other numbers are left-aligned.
                        sbBody.Append("|" + Text.PadLeft(11) + "|");
                        WriteLine(sbBody.ToString());
                        sbHead = new StringBuilder("+---+------------+----------------------------------------+---------+----------+-----------+");
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_VAT:
                    // --------------------------------------------
                    // Ewidencja Transakcji Wg Podatke
                    // --------------------------------------------
                    FontCondensed(false);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    WriteLine("|   |                 |  Cena   |  Cena    |          |");
                    WriteLine("|Lp.|   Stawka VAT    |  netto  |  brutto  |    VAT   |");
                    WriteLine("+---+-----------------+---------+----------+----------+");
                    // Uses DtaDocDo, so the range reaches 23:59 on End's day. DocTyp<4 covers
                    // types 0 to 3.
                    Text = " WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(Begin, DtaDocDo);
                    // Gives one row per VAT rate. VAT is rounded per unit before multiplying by
                    // quantity, so it can differ from gross minus net. With unit net 8.50, rate 23
                    // and Ilosc 3, ROUND(1.955,2) = 1.96 gives 5.88, against 25.50*0.23 = 5.865.
                    // Rows come through CBase.GetReader rather than ExecuteReader.
                    CBase.rdr = CBase.GetReader("SELECT " + CTools.GetVat() + " AS Stawka,SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS Netto,(SUM(ROUND((ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((" + CTools.GetVat() + "+100)/100)) AS Brutto,SUM(ROUND(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*(" + CTools.GetVat() + "/100),2)*Pos.Ilosc) AS Vat FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr " + Text + " GROUP BY " + CTools.GetVat() + ",Vat ORDER BY " + CTools.GetVat());
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            // The rate value is printed as text in the 17-wide label column.
                            Text = CBase.rdr["Stawka"].ToString();
                            if (Text.Length > 17) Text = Text.Substring(0, 17);
                            sbBody.Append("|" + Text.PadRight(17));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Vat"].ToString());
                            sbBody.Append("|" + Text.PadRight(10) + "|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+-----------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_DOC:
                    // ---------------------------------------------
                    // Ewidencja Transakcji Wg Rodzaju Dokumentu
                    // ---------------------------------------------
                    FontCondensed(false);
                    DtaDocDo = End.AddHours(23).AddMinutes(59);
                    WriteLine("+---+-------------------+---------+----------+----------+");
                    WriteLine("|   |                   |         |  Cena    |  Cena    |");
                    WriteLine("|Lp.|      Dokument     |  Ilość  |  netto   |  brutto  |");
                    WriteLine("+---+-------------------+---------+----------+----------+");
                    // il_dok[i] holds the number of documents of type i, for types 0 to 3, in the
                    // range. An entry stays 0 when its count cannot be read or converted.
                    int[] il_dok = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        // One count query per document type, each assigned to CBase.rdr.
                        CBase.rdr = CBase.ExecuteReader("SELECT Count(DocTyp) From Doc Where DocTyp =" + i + "AND DocDta " + CTools.GetBetweenDate(Begin, DtaDocDo));
                        if (CBase.rdr.Read())
                            try // dło oddzielenia błedów
                            {
                                // A conversion failure is caught and leaves that type's count at
                                // 0.
                                if (CBase.rdr[0].ToString().Length > 0)
                                    il_dok[i] = Convert.ToInt32(CBase.rdr[0].ToString());
                            }
                            catch { il_dok[i] = 0; }
                    }
                    CBase.rdr.Close();
                    // ObliczaSpr gets a full SELECT here, not a grouping column. The CASE inlines
                    // the counts above as literals, so each row shows its type's document count
                    // under Ilość. Counts {5,2,0,7} make a DocTyp 3 row show 7. Grouping by DocTyp
                    // and Vat can give several rows per type, each repeating the count.
                    CBase.ObliczaSpr(Begin, DtaDocDo, "SELECT SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc) AS Netto, (SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))*((" + CTools.GetVat() + "+100)/100)) AS Brutto, (CASE DocTyp WHEN 0 Then 'Faktura Vat' WHEN 1 Then 'Wyd Zewnętrzne' WHEN 2 Then 'Zam klienta' WHEN 3 Then 'Sp paragonowa' END) AS Pozycja, (CASE DocTyp WHEN 0 Then " + il_dok[0] + " WHEN 1 Then " + il_dok[1] + " WHEN 2 Then " + il_dok[2] + " WHEN 3 Then " + il_dok[3] + " END) AS Ilość FROM Doc Left JOIN Pos ON Doc.DocNr=Pos.DocNr Where DocTyp<4 AND DocDta " + CTools.GetBetweenDate(Begin, DtaDocDo) + " GROUP BY DocTyp, Vat ORDER BY DocTyp");
                    // Executes what ObliczaSpr left in CBase.sqlZst, so the call above must come
                    // first.
                    CBase.rdr = CBase.ExecuteReader(CBase.sqlZst);
                    while (CBase.rdr.Read())
                    {
                        if (lp >= pozycja_poczatkowa * wys_druku && lp < (pozycja_poczatkowa + 1) * wys_druku)
                        {
                            lp++;
                            Text = lp.ToString();
                            sbBody = new StringBuilder();
                            sbBody.Append("|" + Text.PadLeft(3));
                            Text = CBase.rdr["Pozycja"].ToString();
                            // The label column is 19 wide here, two more than in the other narrow
                            // tables, and the borders below match that width.
                            if (Text.Length > 19) Text = Text.Substring(0, 19);
                            sbBody.Append("|" + Text.PadRight(19));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Ilość"].ToString());
                            sbBody.Append("|" + Text.PadRight(9));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Netto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10));
                            Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                            sbBody.Append("|" + Text.PadRight(10) + "|");
                            WriteLine(sbBody.ToString());
                            sbHead = new StringBuilder("+---+-------------------+---------+----------+----------+");
                        }
                        else lp++;
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_DOCKSIEGOWY:
                    // -------------------------------------------
                    // Ewidencja dokumentów
                    // -------------------------------------------
                    FontCondensed(true);
                    // The header's 47-character Klient column, its border and the 14-character NIP
                    // column add up to 62 characters. The address lines below use that width to
                    // span both columns.
                    WriteLine("+---+----------------+----------+----------+---+---------+----------+-----------------------------------------------+--------------+");
                    WriteLine("|Lp.|  Nr dokumentu  |Data wyst.|   NETTO  | % |  VAT    |  BRUTTO  |     Klient,  Adres                            |     NIP      | ");
                    WriteLine("+---+----------------+----------+----------+---+---------+----------+-----------------------------------------------+--------------+");

                    // Gives one row per document of types 0 to 3, ordered by issue date. Rate -1
                    // counts as 0 in the Vat and Brutto sums. The range uses End as given, without
                    // the 23:59 extension.
                    Text = "SELECT Doc.DocNr AS NumerDok, DocDta AS DataWyst, ROUND(SUM(ROUND(Pos.Netto*(1-Pos.Rabat/100),2)*Pos.Ilosc),2) AS Netto, ROUND((SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*((CASE Vat WHEN -1 THEN 0 ELSE Vat END)/100))),2) AS Vat, ROUND(SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)*(((CASE Vat WHEN -1 THEN 0 ELSE Vat END)+100)/100)),2) AS Brutto, Cst AS Kod_Klienta FROM Doc Left JOIN Pos ON Doc.DocNr=Pos.DocNr WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(Begin, End) + " GROUP BY Doc.DocDta,Doc.DocNr,Cst ORDER BY Doc.DocDta";
                    CBase.rdr = CBase.ExecuteReader(Text);

                    while (CBase.rdr.Read())
                    {
                        // pobranie dodatkowych danych klienta
                        Nazwa = "";
                        // The customer fields are reset for each document so one document's data
                        // never carries into the next. They stay empty when no Cst row matches.
                        Miasto = "";
                        Adres = "";
                        NIP = "";
                        kod_klienta = CBase.rdr["Kod_Klienta"].ToString();
                        // Apostrophes in the code are doubled so the value stays a single SQL
                        // string literal.
                        Text = string.Format("SELECT Nazwa, (Pkod + ' ' + Miasto) as Miasto, Adres as Adres, Nip FROM Cst Where Cst.Kod = '{0}'", kod_klienta.Replace("'", "''"));
                        rdrKl = CBase.ExecuteReader(Text);
                        // If several Cst rows share the code, the last one read wins.
                        while (rdrKl.Read())
                        {
                            Nazwa = rdrKl[0].ToString();
                            Miasto = rdrKl[1].ToString();
                            Adres = rdrKl[2].ToString();
                            NIP = rdrKl[3].ToString();
                        }
                        // The customer reader is closed before rdrKl is reused for the position
                        // query.
                        rdrKl.Close();

                        // właściwa pętla zbierająca dane do wyliczeń
                        lp++;
                        // lp counts documents here, not printed lines. il_pozycji counts the
                        // current document's rate lines and picks the layout in the switch below.
                        // The totals are reset for each document.
                        il_pozycji = 0; // ilość pozycji
                        TotNetto = 0.0M;
                        TotVat = 0.0M;
                        TotBrutto = 0.0M;
                        Netto = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
                        Vat = Netto + "*(" + CTools.GetVat() + "/100)";
                        Brutto = Netto + "*((" + CTools.GetVat() + "+100)/100)";
                        Ilosc = "SUM(Pos.Ilosc)";
                        NrDokumentu = CBase.rdr["NumerDok"].ToString();
                        // The direct cast needs DocDta to be a non-null DateTime.
                        DtaWyst = (DateTime)CBase.rdr["DataWyst"];
                        // The document number is escaped the same way as the customer code before
                        // it forms the WHERE clause.
                        Text = string.Format("WHERE Doc.DocNr = '{0}'", NrDokumentu.Replace("'", "''"));
                        // drukowanie pozycji w dokumencie
                        rdrKl = CBase.ExecuteReader("SELECT " + Netto + " AS WNetto,Vat," + Vat + " AS WVat," + Brutto + " AS WBrutto," + Ilosc + " AS WIlosc FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr INNER JOIN Cst ON Doc.Cst = Cst.Kod " + Text + " GROUP BY Vat");
                        while (rdrKl.Read())
                        {
                            // The rate is converted to a whole number. -1 prints as zw.; any other
                            // value prints as the number followed by %.
                            int stawka_vat = Convert.ToInt32(CTools.GetDecimal(rdrKl["Vat"].ToString()));
                            // The first rate line carries the number, date, amounts, name and NIP.
                            // The second carries the amounts and the address, and any further line
                            // carries amounts only. A document with rates 23 and 8 prints the name
                            // on the first line and the address on the second.
                            switch (il_pozycji)
                            {
                                case 0:
                                    Text = lp.ToString();
                                    sbBody = new StringBuilder();
                                    sbBody.Append("|" + Text.PadLeft(3)); //1
                                    Text = NrDokumentu;
                                    sbBody.Append("|" + Text.PadRight(16)); //2
                                    Text = String.Format("{0:dd-MM-yyyy}", DtaWyst);
                                    sbBody.Append("|" + Text.PadLeft(10)); //3
                                    Text = CTools.GetDecimalFormatted(rdrKl["WNetto"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(10)); //4
                                    Text = stawka_vat == -1 ? "zw." : stawka_vat.ToString() + "%";
                                    // The rate column is 3 wide, so zw. and two-digit rates such
                                    // as 23% fill it exactly. A longer string widens the row.
                                    sbBody.Append("|" + Text.PadLeft(3)); //5
                                    Text = CTools.GetDecimalFormatted(rdrKl["WVat"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(9)); //6
                                    Text = CTools.GetDecimalFormatted(rdrKl["WBrutto"].ToString());                            
                                    sbBody.Append("|" + Text.PadLeft(10)); //7
                                    Text = Nazwa;
                                    if (Text.Length > 47) Text = Text.Substring(0, 47); // informacja za długa
                                    sbBody.Append("|" + Text.PadRight(47));
                                    sbBody.Append("|" + NIP.PadRight(14) + "|"); //11

                                    WriteLine(sbBody.ToString());
                                    break;
                                case 1:
                                    sbBody = new StringBuilder();
                                    // The Lp., number and date columns are left blank: 3, 16 and
                                    // 10 spaces between the pipes.
                                    sbBody.Append("|   |                |          ");
                                    Text = CTools.GetDecimalFormatted(rdrKl["WNetto"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(10)); //4
                                    Text = stawka_vat == -1 ? "zw." : stawka_vat.ToString() + "%";
                                    sbBody.Append("|" + Text.PadLeft(3)); //5
                                    Text = CTools.GetDecimalFormatted(rdrKl["WVat"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(9)); //6
                                    Text = CTools.GetDecimalFormatted(rdrKl["WBrutto"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(10)); //7
                                    // Postal code and city, then the address, cut to 62 characters
                                    // to span the Klient and NIP columns.
                                    Text = Miasto + ", " + Adres;
                                    if (Text.Length > 62) Text = Text.Substring(0, 62);
                                    sbBody.Append("|" + Text.PadRight(62));
                                    sbBody.Append("|");

                                    WriteLine(sbBody.ToString());
                                    break;
                                default:
                                    sbBody = new StringBuilder();
                                    sbBody.Append("|   |                |          ");
                                    Text = CTools.GetDecimalFormatted(rdrKl["WNetto"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(10)); //4
                                    Text = stawka_vat == -1 ? "zw." : stawka_vat.ToString() + "%";
                                    sbBody.Append("|" + Text.PadLeft(3)); //5
                                    Text = CTools.GetDecimalFormatted(rdrKl["WVat"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(9)); //6
                                    Text = CTools.GetDecimalFormatted(rdrKl["WBrutto"].ToString());
                                    sbBody.Append("|" + Text.PadLeft(10)); //7
                                    // Third and later rate lines leave the client area blank but
                                    // keep its 62-character width.
                                    Text = "";
                                    if (Text.Length > 62) Text = Text.Substring(0, 62);
                                    sbBody.Append("|" + Text.PadRight(62));
                                    sbBody.Append("|");
                                    WriteLine(sbBody.ToString());
                                    break;
                            }
                            // The totals add the formatted strings parsed back with
                            // Convert.ToDecimal, so they equal the sum of the printed amounts. The
                            // parse uses the current culture, so the formatted text must match it.
                            TotNetto += Convert.ToDecimal(CTools.GetDecimalFormatted(rdrKl["WNetto"].ToString()));
                            TotVat += Convert.ToDecimal(CTools.GetDecimalFormatted(rdrKl["WVat"].ToString()));
                            TotBrutto += Convert.ToDecimal(CTools.GetDecimalFormatted(rdrKl["WBrutto"].ToString()));
                            il_pozycji++;
                        }
                        // drukowanie razem w dokumencie
                        sbBody = new StringBuilder();
                        sbBody.Append("|   |                |          ");
                        Text = CTools.GetDecimalFormatted(TotNetto.ToString());
                        sbBody.Append("|" + Text.PadLeft(10)); //4
                        // An asterisk in the rate column marks the document's total line.
                        Text = " * ";
                        sbBody.Append("|" + Text.PadLeft(3)); //5
                        Text = CTools.GetDecimalFormatted(TotVat.ToString());
                        sbBody.Append("|" + Text.PadLeft(9)); //6
                        Text = CTools.GetDecimalFormatted(TotBrutto.ToString());
                        sbBody.Append("|" + Text.PadLeft(10)); //7
                        // The total line shows the address only when no second rate line printed
                        // it. With one rate line, or none, il_pozycji is at most 1 and the address
                        // appears here; with two or more the area stays blank.
                        Text = il_pozycji > 1 ? "" : Miasto + ", " + Adres;
                        if (Text.Length > 62) Text = Text.Substring(0, 62);
                        sbBody.Append("|" + Text.PadRight(62));
                        sbBody.Append("|");
                        WriteLine(sbBody.ToString());
                        // Each document gets its own closing border. sbHead is never set in this
                        // case, so the check after the loop prints nothing.
                        WriteLine("+---+----------------+----------+----------+---+---------+----------+-----------------------------------------------+--------------+");
                        rdrKl.Close();
                        Text = "";
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_CENNIK:
                    // -------------------------------------------
                    // Stany Magazynowe Nt
                    // -------------------------------------------
                    WriteLine("+---+------------+----------------------------------------+---------+----------+-----------+");
                    WriteLine("|   | Kod towaru |                                        |  Stawka |  Cena    |  Cena     |");
                    WriteLine("|Lp.| lub usługi |         Nazwa towaru lub usługi        |   VAT%  |  netto   |  brutto   |");
                    WriteLine("+---+------------+----------------------------------------+---------+----------+-----------+");
                    // Same article listing as the stock report, with the VAT rate column in place
                    // of stock. This is the one report printed without the period line.
                    CBase.rdr = CBase.ExecuteReader("SELECT Kod,Nazwa,Vat,Cena,ROUND(Cena*(1+" + CTools.GetVatArt() + "/100),2) AS Brutto FROM Art ORDER BY Kod");
                    while (CBase.rdr.Read())
                    {
                        lp++;
                        Text = lp.ToString();
                        sbBody = new StringBuilder();
                        sbBody.Append("|" + Text.PadLeft(3));
                        Text = CBase.rdr["Kod"].ToString();
                        if (Text.Length > 12) Text = Text.Substring(0, 12);
                        sbBody.Append("|" + Text.PadRight(12));
                        Text = CBase.rdr["Nazwa"].ToString();
                        sbBody.Append("|" + Text.PadRight(40));
                        // The rate goes through GetDecimalFormatted like the money columns.
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Vat"].ToString());
                        sbBody.Append("|" + Text.PadRight(9));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Cena"].ToString());
                        sbBody.Append("|" + Text.PadRight(10));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Brutto"].ToString());
                        sbBody.Append("|" + Text.PadLeft(11) + "|");
                        WriteLine(sbBody.ToString());
                        sbHead = new StringBuilder("+---+------------+----------------------------------------+---------+----------+-----------+");
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_NALEZNOSCI:
                    // -------------------------------------------
                    // Rozliczenie Płatności Bez Vat
                    // -------------------------------------------
                    WriteLine("+---+------------------------------------+----------------+----------+----------+----------+");
                    WriteLine("|   |                                    | Numer          |  Termin  |  Wartość |    Do    |");
                    WriteLine("|Lp.|         Nazwa klienta              | dokumentu      |  płatn.  |          |  zapłaty |");
                    WriteLine("+---+------------------------------------+----------------+----------+----------+----------+");
                    // Lists every open Roz entry regardless of the date range: those whose Saldo
                    // differs from Rozl and whose NrOdw is empty, sorted by customer name and due
                    // date. The result column Rozl is the outstanding amount, so Saldo 500.00 and
                    // Rozl 200.00 give 300.00 under Do zapłaty.
                    CBase.rdr = CBase.ExecuteReader("SELECT Cst.Nazwa AS [Klient],CASE WHEN (Roz.Saldo > Roz.Rozl) THEN 'Wn' ELSE 'Ma' END AS [WM],DocNr,CONVERT(NVARCHAR(10),DtaWyst,120) AS [Data wyst.],CONVERT(NVARCHAR(10),DtaTerm,120) AS [Termin],Roz.Saldo AS [Kwota],Roz.Saldo-Roz.Rozl AS [Rozl] FROM Roz INNER JOIN Cst ON Roz.Kod=Cst.Kod WHERE (Roz.Saldo-Roz.Rozl)<> 0 AND NrOdw ='' ORDER BY Cst.Nazwa,DtaTerm");
                    while (CBase.rdr.Read())
                    {
                        lp++;
                        Text = lp.ToString();
                        sbBody = new StringBuilder();
                        sbBody.Append("|" + Text.PadLeft(3));
                        Text = CBase.rdr["Klient"].ToString();
                        if (Text.Length > 36) Text = Text.Substring(0, 36);
                        sbBody.Append("|" + Text.PadRight(36));
                        Text = CBase.rdr["DocNr"].ToString();
                        sbBody.Append("|" + Text.PadRight(16));
                        // Termin is already text from CONVERT style 120 cut to 10 characters,
                        // yyyy-mm-dd, and is printed without reformatting.
                        Text = CBase.rdr["Termin"].ToString();
                        sbBody.Append("|" + Text.PadRight(10));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Kwota"].ToString());
                        sbBody.Append("|" + Text.PadRight(10));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Rozl"].ToString());
                        sbBody.Append("|" + Text.PadRight(10) + "|");
                        WriteLine(sbBody.ToString());
                        // A border follows every row, so sbHead is never set and the check after
                        // the loop prints nothing.
                        WriteLine("+---+------------------------------------+----------------+----------+----------+----------+");
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    break;
                case (int)CBase.STATISTIC.ST_REMANENT:
                    // -------------------------------------------
                    // Inwentaryzacje
                    // -------------------------------------------
                    WriteLine("+---+----------------------------------------+------------+---------+----------+-----------+");
                    WriteLine("|   |                                        |            |         |  Cena    |  Wartość  |");
                    WriteLine("|Lp.|         Nazwa towaru lub usługi        |    J.m.    |  Ilość  |  netto   |  netto    |");
                    WriteLine("+---+----------------------------------------+------------+---------+----------+-----------+");
                    // Running net value of all stock, used for the total and the amount-in-words
                    // lines after the table.
                    decimal SumaCalosc = 0;
                    // Lists every article by name. WNetto is Cena times Stan rounded to cents, so
                    // Cena 2.49 and Stan 3 give 7.47.
                    CBase.rdr = CBase.ExecuteReader("SELECT Nazwa,Jm,Stan,Cena,ROUND(Cena*Stan,2) AS WNetto FROM Art ORDER BY Nazwa");
                    while (CBase.rdr.Read())
                    {
                        lp++;
                        // The cast needs WNetto to be a non-null decimal.
                        SumaCalosc += (decimal)CBase.rdr["WNetto"];
                        Text = lp.ToString();
                        sbBody = new StringBuilder();
                        sbBody.Append("|" + Text.PadLeft(3));
                        Text = CBase.rdr["Nazwa"].ToString();
                        sbBody.Append("|" + Text.PadRight(40));
                        Text = CBase.rdr["Jm"].ToString();
                        if (Text.Length > 12) Text = Text.Substring(0, 12);
                        sbBody.Append("|" + Text.PadRight(12));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Stan"].ToString());
                        sbBody.Append("|" + Text.PadRight(9));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["Cena"].ToString());
                        sbBody.Append("|" + Text.PadRight(10));
                        Text = CTools.GetDecimalFormatted(CBase.rdr["WNetto"].ToString());
                        sbBody.Append("|" + Text.PadLeft(11) + "|");
                        WriteLine(sbBody.ToString());
                        sbHead = new StringBuilder("+---+------------+----------------------------------------+---------+----------+-----------+");
                    }
                    CBase.rdr.Close();
                    if (sbHead.Length > 0) WriteLine(sbHead.ToString());
                    // lp equals the number of items listed, so it is also the last position
                    // number.
                    WriteLine(string.Format("Remanent zakończono na pozycji: {0}", lp));
                    // The format string 0.00 always shows two decimals, with the current culture's
                    // separator.
                    WriteLine(string.Format("Wartość remanentu: {0:0.00} zł", SumaCalosc));
                    // The same total is passed to CTools.CenaSlownie for the Słownie line.
                    WriteLine(string.Format("Słownie: {0}", CTools.CenaSlownie(SumaCalosc)));
                    break;
            }
            //Ewidencja transakcji na koniec dnia
            if ((idx == (int)CBase.STATISTIC.ST_DAY) || (idx == (int)CBase.STATISTIC.ST_MONTH) || (idx == (int)CBase.STATISTIC.ST_YEAR) || (idx == (int)CBase.STATISTIC.ST_CST) || (idx == (int)CBase.STATISTIC.ST_ART) || (idx == (int)CBase.STATISTIC.ST_ARTGRP) || (idx == (int)CBase.STATISTIC.ST_VAT) || (idx == (int)CBase.STATISTIC.ST_DOC))
            {
                // Runs for the eight grouped reports. Each of them set DtaDocDo, so the summary
                // covers the same range as their table.
                FontCondensed(true);
                // The summary is indented by 32 spaces. Its columns are 10, 3, 9 and 10 wide, like
                // the rate lines of the document register.
                WriteLine("".PadLeft(32) + "|  NETTO   | % |   VAT   |  BRUTTO  |");
                WriteLine("".PadLeft(32) + "+----------+---+---------+----------+");
                Text = " WHERE DocTyp<4 AND DocDta " + CTools.GetBetweenDate(Begin, DtaDocDo) + " ";
                TotNetto = 0.0M;
                TotVat = 0.0M;
                TotBrutto = 0.0M;
                Netto = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
                Vat = Netto + "*(" + CTools.GetVat() + "/100)";
                Brutto = Netto + "*((" + CTools.GetVat() + "+100)/100)";
                // Gives one row per VAT rate over document types 0 to 3, highest rate first, so
                // rate -1 comes last. VAT and gross are computed from the rounded net sum, not per
                // unit as in the VAT report.
                CBase.rdr = CBase.ExecuteReader("SELECT " + Netto + " AS WNetto,Vat," + Vat + " AS WVat," + Brutto + " AS WBrutto FROM Pos INNER JOIN Doc ON Pos.DocNr=Doc.DocNr " + Text + " GROUP BY Vat ORDER BY Vat DESC");
                while (CBase.rdr.Read())
                {
                    sbBody = new StringBuilder();
                    // The totals again add parsed formatted strings, so they match the printed
                    // lines.
                    TotNetto += Convert.ToDecimal(CTools.GetDecimalFormatted(CBase.rdr["WNetto"].ToString()));
                    TotVat += Convert.ToDecimal(CTools.GetDecimalFormatted(CBase.rdr["WVat"].ToString()));
                    TotBrutto += Convert.ToDecimal(CTools.GetDecimalFormatted(CBase.rdr["WBrutto"].ToString()));
                    Text = CTools.GetDecimalFormatted(CBase.rdr["WNetto"].ToString());
                    sbBody.Append("|" + Text.PadLeft(10));
                    int stawka_vat = Convert.ToInt32(CTools.GetDecimal(CBase.rdr["Vat"].ToString()));
                    Text = stawka_vat == -1 ? "zw." : stawka_vat.ToString() + "%";
                    sbBody.Append("|" + Text.PadLeft(3));
                    Text = CTools.GetDecimalFormatted(CBase.rdr["WVat"].ToString());
                    sbBody.Append("|" + Text.PadLeft(9));
                    Text = CTools.GetDecimalFormatted(CBase.rdr["WBrutto"].ToString());
                    sbBody.Append("|" + Text.PadLeft(10) + "|");
                    WriteLine("".PadLeft(32) + sbBody.ToString());
                    Text = "";
                }
                CBase.rdr.Close();
                WriteLine("".PadRight(32) + "+----------+---+---------+----------+");
                Text = "Razem:";
                // Razem: is right-aligned in 32 characters, 26 spaces and then the word, so it
                // ends where the indented table begins.
                sbBody = new StringBuilder(Text.PadLeft(32));
                Text = CTools.GetDecimalFormatted(TotNetto.ToString());
                sbBody.Append("|" + Text.PadLeft(10));
                Text = " * ";
                sbBody.Append("|" + Text.PadLeft(3));
                Text = CTools.GetDecimalFormatted(TotVat.ToString());
                sbBody.Append("|" + Text.PadLeft(9));
                Text = CTools.GetDecimalFormatted(TotBrutto.ToString());
                sbBody.Append("|" + Text.PadLeft(10));
                sbBody.Append("|");
                WriteLine(sbBody.ToString());
                WriteLine("".PadRight(32) + "+----------+---+---------+----------+");
            }
            // Returns the printer to normal width, feeds the page out and resets it before the
            // port is closed.
            FontCondensed(false);
            LineFeed();
            FormFeed();
            Reset();
            prt.ClosePort();
        }

    }
}
