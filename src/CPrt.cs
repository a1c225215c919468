/*
 * Sends sales documents, cash vouchers and lines of text to a printer, with an option to also
 * collect the text as an RTF document. A CPrt instance opens one AsciiCE text connection in its
 * constructor. The public writers (WriteLine, Write, LineFeed, FormFeed and the font switches)
 * send text and control characters through that connection, converting Polish letters with
 * ConvertChars. In export mode the writers also append the same text as RTF to sbExport. PrintKpw
 * and PrintDocTxt read the document and customer rows first, drive those writers once per copy and
 * then close the port. PrintKpwGfx ignores the text connection and draws a voucher with its own
 * PrinterCE object in centimetre coordinates.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Text;
using FieldSoftware.PrinterCE_NetCF;
using System.Threading;

namespace Pocket_Seller
{
    /// <summary>
    /// Prints documents, reports and KP/KW cash vouchers either as raw text commands through AsciiCE
    /// or drawn on a graphic printer, and can mirror the text output into an RTF document held in
    /// sbExport.
    /// </summary>
    public partial class CPrt
    {
        /// <summary>
        /// The text-mode printer connection, created first in the constructor. It stays null only
        /// if that creation threw, which is what CheckPrt tests.
        /// </summary>
        private AsciiCE prt = null;
        /// <summary>
        /// Set only by the constructor. When true, WriteLine, LineFeed and FormFeed skip their 200
        /// ms pause, the writers also append RTF to sbExport, FontBoldStr returns an empty string
        /// and the text printouts make a single copy.
        /// </summary>
        private bool flgExport = false;
        /// <summary>
        /// Created only in export mode and null otherwise, so callers read it only after
        /// constructing with export on. It holds the complete document only after ShutDown has
        /// appended the closing brace.
        /// </summary>
        public StringBuilder sbExport;
        private int plTyp;
        private int dt;
        private String License = "YOUR_PRINTERCE_LICENSE_KEY";
        private int prtType = COptions.PrintType;

        #region CPrt -------------------------------------------------------------
        /// <summary>
        /// When flg is false or printType is 1, the object is in export mode: flgExport is set and
        /// sbExport is opened with an RTF header using code page 1250 and a Courier New CE font, so
        /// the text written later needs no further conversion. printType 0 selects the port set in
        /// COptions.PrintPort; any other printType with flg true leaves no port selected.
        /// </summary>
        public CPrt(bool flg, int printType)
        {
            try
            {
                // The AsciiCE object is created before any branch, so even export mode sends its
                // commands to a port; in export mode that port is USB, and WriteLine, LineFeed
                // and FormFeed skip their delay.
                prt = new AsciiCE(License);
                // flg true with printType 0 prints to the configured port. flg true with printType
                // 1 and flg false both lead to the same export setup, written out twice below.
                if (flg)
                {
                    switch (printType)
                    {
                        case 0: //ręczna
                            //---ASCII---
                            prt.PrDialogBoxText("Trwa drukowanie", "Drukowanie...", "Anuluj");
                            // A PrintPort value outside 0..10 selects no port here.
                            switch (COptions.PrintPort)
                            {
                                case 0: prt.SelectPort(AsciiCE.ASCIIPORT.COM2); break; //ppRs232
                                case 1: prt.SelectPort(AsciiCE.ASCIIPORT.COM1); break;
                                case 2: prt.SelectPort(AsciiCE.ASCIIPORT.IRDA); break; //ppIr
                                case 3: prt.SelectPort(AsciiCE.ASCIIPORT.COM3); break;
                                case 4: prt.SelectPort(AsciiCE.ASCIIPORT.Dial); break; //ppTel
                                case 5: prt.SelectPort(AsciiCE.ASCIIPORT.GPRS); break; //ppGPRS
                                case 6: prt.SelectPort(AsciiCE.ASCIIPORT.File); break; //ppFile
                                case 7: prt.SelectPort(AsciiCE.ASCIIPORT.COM6); break;
                                case 8: prt.SelectPort(AsciiCE.ASCIIPORT.GPRS2); break; //ppGPRS2
                                case 9: prt.SelectPort(AsciiCE.ASCIIPORT.COM9); break;
                                case 10: prt.SelectPort(AsciiCE.ASCIIPORT.USB); break; //ppUsb
                                default: break;
                            }
                            break;
                        case 1: //export
                            flgExport = true;
                            // The header fixes code page 1250 and declares the single font f0,
                            // which FontCondensed and FontBig later select with \f0.
                            sbExport = new StringBuilder("{\\rtf1\\ansi\\ansicpg1250\\deff0\\deflang1045{\\fonttbl{\\f0\\fmodern\\fprq1\\fcharset238{\\*\\fname Courier New;}Courier New CE;}}");
                            // Paper size and margins are in twips (1/1440 inch). For example,
                            // margl340 is about 0.6 cm and margt567 about 1 cm.
                            sbExport.Append("\n\\viewkind1\\paperw11906\\paperh16838\\margl340\\margr340\\margt567\\margb567\n");
                            prt.PrDialogBoxText("Trwa eksportowanie", "Eksportowanie...", "Anuluj");
                            prt.SelectPort(AsciiCE.ASCIIPORT.USB);
                            break;
                        default: break;
                    }
                }
                else
                {
                    // With flg false the printType argument is ignored completely.
                    flgExport = true;
                    sbExport = new StringBuilder("{\\rtf1\\ansi\\ansicpg1250\\deff0\\deflang1045{\\fonttbl{\\f0\\fmodern\\fprq1\\fcharset238{\\*\\fname Courier New;}Courier New CE;}}");
                    sbExport.Append("\n\\viewkind1\\paperw11906\\paperh16838\\margl340\\margr340\\margt567\\margb567\n");
                    prt.PrDialogBoxText("Trwa eksportowanie", "Eksportowanie...", "Anuluj");
                    prt.SelectPort(AsciiCE.ASCIIPORT.USB);
                }
            }
            catch (PrinterCEException)
            {
                // ShutDown only closes the RTF group if export was already set up. prt keeps
                // whatever value it had, so if the failure happened after the AsciiCE object
                // existed, CheckPrt still passes later.
                CMessages.MessageError("Błąd podczas inicjacji drukarki!");
                ShutDown();
            }
        }
        #endregion
        #region CheckPrt() -------------------------------------------------------
        /// <summary>
        /// The printouts (PrintKpw, PrintDocTxt, PrintZst, ...) check this before printing. The
        /// public writers call prt directly and do not check.
        /// </summary>
        private bool CheckPrt()
        {
            if (prt != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region SqlText
        private static string SqlText(string str)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example, a'b becomes a''b. A null input becomes an empty string.
            return (str == null ? "" : str.Replace("'", "''"));
        }
        #endregion
        #region ShutDown
        /// <summary>
        /// Only closes the RTF group; the printer port is closed separately by the text printouts.
        /// Each call appends another closing brace, so a second call unbalances the export text.
        /// </summary>
        public void ShutDown()
        {
            // sbExport is null when not exporting, so this flag check keeps the append from
            // throwing a NullReferenceException.
            if (flgExport)
            {
                sbExport.Append("}\n");
            }
        }
        #endregion
        #region WriteLine
        public void WriteLine(string str)
        {
            // Export mode never pauses. Otherwise each line waits 200 ms before sending unless the
            // port is USB (value 10) or PrtFast is non-zero, so a 60-line page adds about 12 s of
            // waiting.
            if (!flgExport)
            {
                if (COptions.PrintPort != 10 && COptions.PrtFast == 0) //usb - pracuje bez opóźnień
                {
                    Thread.Sleep(200);
                }
            }
            Write(str);
            // CrLf ends the line on the printer, and the RTF side gets a \par, so both outputs
            // break at the same point.
            prt.CrLf();
            if (flgExport)
            {
                sbExport.Append("\\par\n");
            }
        }
        /// <summary>
        /// Pads on the left by half the free width, e.g. a 20-character string with total 40 gets
        /// 10 spaces. A string longer than total is written without padding.
        /// </summary>
        public void WriteLineCenter(string str,int total)
        {
            // Length is measured before ConvertChars. Under conversion 5 an accented letter counts
            // as one column, which matches its printed width because the backspace makes the
            // accent overstrike the base letter.
            WriteLine("".PadLeft(Math.Max(0, (total - str.Length) / 2)) + str);
        }
        public void WriteLineRight(string str, int total)
        {
            // Right-aligns within total columns. A longer string is sent unchanged and is not cut.
            WriteLine(str.PadLeft(total, ' '));
        }
        #endregion
        #region Write
        public void Write(string str)
        {
            // The printer gets text converted for the COptions.PrintChar code page, while the RTF
            // copy always uses conversion 1, which in ConvertChars is just the plain code page
            // 1250 round trip.
            prt.Text(ConvertChars(str, COptions.PrintChar));
            // Backslashes must be escaped before braces. In the other order the backslashes added
            // by the brace escapes would be doubled, turning { into \\{ instead of \{.
            if (flgExport)
            {
                // The text's backslashes and braces are escaped, so they stay text in the RTF.
                sbExport.Append(ConvertChars(str, 1).Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}"));
            }
        }
        #endregion
        #region  LineFeed
        public void LineFeed()
        {
            // Uses the same pause rule as WriteLine: no wait in export mode, on USB or with
            // PrtFast set.
            if (!flgExport)
            {
                if (COptions.PrintPort != 10 && COptions.PrtFast == 0) //usb - pracuje bez opóźnień
                {
                    Thread.Sleep(200);
                }
            }
            // Sends a line feed character only, with no carriage return, unlike the CrLf that
            // WriteLine sends.
            prt.Char('\n');
            if (flgExport)
            {
                sbExport.Append("\\par\n");
            }
        }
        #endregion
        #region FormFeed
        public void FormFeed()
        {
            // Pauses under the same rule as WriteLine before the page ends.
            if (!flgExport)
            {
                if (COptions.PrintPort != 10 && COptions.PrtFast == 0) //usb - pracuje bez opóźnień
                {
                    Thread.Sleep(200);
                }
            }
            // Switches on COptions.PrintType as read at call time, not on the printType passed to
            // the constructor. Any other value sends nothing, and the RTF export never gets a page
            // break from this method.
            switch (COptions.PrintType)
            {
                // ASCII form feed (12) ends the page for PrintType 0.
                case 0: prt.Char((char)12); break;
                // PrintType 1 ends the page with an escape sequence instead of a single control
                // character.
                case 1: prt.Char((char)27); prt.Char('&'); prt.Char('l'); prt.Char('0'); prt.Char('H'); break;
            }
        }
        #endregion
        #region FontCondensed
        public void FontCondensed(bool flg)
        {
            // On PrintType 0 a single control character switches condensed print on or off. On
            // PrintType 1 an ESC sequence carries the mode as a digit. With any other PrintType
            // nothing is sent to the printer, but the RTF part below still runs.
            switch (COptions.PrintType)
            {
                case 0:
                    if (flg)
                    {
                        prt.Char((char)15);
                    }
                    else
                    {
                        prt.Char((char)18);
                    }
                    break;
                case 1:
                    // FontBig uses the same ESC & k … S sequence, so on PrintType 1
                    // FontCondensed(false) and FontBig(false) send identical bytes with digit 0.
                    prt.Char((char)27);
                    prt.Char('&');
                    prt.Char('k');
                    if (flg)
                    {
                        prt.Char('2');
                    }
                    else
                    {
                        prt.Char('0');
                    }
                    prt.Char('S');
                    break;
            }
            if (flgExport)
            {
                if (flg)
                {
                    // RTF font sizes are in half-points, so fs14 is 7 pt for condensed text and
                    // fs22 (below) is 11 pt for normal text. Both settings also switch bold off
                    // with \b0.
                    sbExport.Append("\\f0\\b0\\fs14 ");
                }
                else
                {
                    sbExport.Append("\\f0\\b0\\fs22 ");
                }
            }
        }
        #endregion
        #region FontBold
        public void FontBold(bool flg)
        {
            // Only the printer is affected: nothing is appended to sbExport, so bold set with this
            // method does not appear in the export.
            switch (COptions.PrintType)
            {
                case 0:
                    prt.Char((char)27);
                    if (flg)
                    {
                        prt.Char('E');
                    }
                    else
                    {
                        prt.Char('F');
                    }
                    break;
                case 1:
                    prt.Char((char)27);
                    prt.Char('(');
                    prt.Char('s');
                    if (flg)
                    {
                        prt.Char('1');
                    }
                    else
                    {
                        prt.Char('0');
                    }
                    prt.Char('B');
                    break;
            }
        }
        // WERSJA TEXTOWA
        public string FontBoldStr(bool flg)
        {
            // Builds the same bytes FontBold would send, returned as a string that can be embedded
            // in text passed to Write. None of ConvertChars' byte tables touches ESC or these
            // ASCII letters.
            StringBuilder str = new StringBuilder();

            switch (COptions.PrintType)
            {
                case 0:
                    str.Append('\x1B');
                    if (flg)
                    {
                        str.Append('E');
                    }
                    else
                    {
                        str.Append('F');
                    }
                    break;
                case 1:
                    str.Append('\x1B');
                    str.Append('(');
                    str.Append('s');
                    if (flg)
                    {
                        str.Append('1');
                    }
                    else
                    {
                        str.Append('0');
                    }
                    str.Append('B');
                    break;
            }
            // In export mode the sequence is dropped so no control characters land in the RTF
            // text. The printer then gets no bold from this string either.
            return (flgExport ? "" : str.ToString());
        }
        #endregion
        #region FontBig
        public void FontBig(bool flg)
        {
            switch (COptions.PrintType)
            {
                case 0:
                    prt.Char((char)27);
                    prt.Char('W');
                    if (flg)
                    {
                        prt.Char('1');
                    }
                    else
                    {
                        prt.Char('0');
                    }
                    break;
                case 1:
                    prt.Char((char)27);
                    prt.Char('&');
                    prt.Char('k');
                    if (flg)
                    {
                        prt.Char('1');
                    }
                    else
                    {
                        prt.Char('0');
                    }
                    prt.Char('S');
                    break;
            }
            // Export switches to bold 16 pt (fs32). Switching off returns to non-bold 11 pt, the
            // same state FontCondensed(false) sets, so condensed text active before FontBig(true)
            // is not restored by FontBig(false).
            if (flgExport)
            {
                if (flg)
                {
                    sbExport.Append("\\f0\\b\\fs32 ");
                }
                else
                {
                    sbExport.Append("\\f0\\b0\\fs22 ");
                }
            }
        }
        #endregion
        #region PrintInit
        public void PrintInit(int charSet)
        {
            // Runs only when both PrintType and the PrintInit option are 1. Otherwise nothing is
            // sent and the printer keeps its current setup.
            if ((COptions.PrintType == 1) && (COptions.PrintInit == 1))
            {
                // Two fixed setup sequences go first, then one symbol-set sequence chosen by
                // charSet.
                prt.Char((char)27); prt.Char('&'); prt.Char('l'); prt.Char('2'); prt.Char('6'); prt.Char('A');
                prt.Char((char)27); prt.Char('&'); prt.Char('l'); prt.Char('@');
                // The printouts pass COptions.PrintChar here, the same number that Write hands to
                // ConvertChars. Values other than 0, 1 and 2 select no symbol set.
                switch (charSet)
                {
                    case 0: //kod 850
                        prt.Char((char)27); prt.Char('('); prt.Char('9'); prt.Char('E');
                        break;
                    case 1: //kod latin2
                        prt.Char((char)27); prt.Char('('); prt.Char('2'); prt.Char('N');
                        break;
                    case 2: //kod windows
                        prt.Char((char)27); prt.Char('('); prt.Char('1'); prt.Char('7'); prt.Char('U');
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region Reset
        public void Reset()
        {
            // Only PrintType 1 gets a reset sequence; PrintType 0 sends nothing. The text
            // printouts call this last, after their final form feed.
            if (COptions.PrintType == 1)
            {
                prt.Char((char)27);
                prt.Char('E');
            }
        }
        #endregion
        #region ConvertChars
        /// <summary>
        /// Turns the text into Windows-1250 bytes, remaps the Polish letters for the target code
        /// page, then decodes the bytes with code page 1250 again. The result only reaches the
        /// printer unchanged if each byte keeps its value through that decode.
        /// </summary>
        private string ConvertChars(string str, int codePage)
        {
            // Code page 1250 is single-byte and holds every Polish letter, so the byte array has
            // one entry per character and the switch can remap byte by byte. Characters outside
            // code page 1250 do not survive the round trip.
            Encoding enc = Encoding.GetEncoding(1250);
            char[] chars = new char[str.Length];
            Byte[] inter = enc.GetBytes(str);
            Int32 i;
            StringBuilder bu;
            Decoder d;
            // Only codes 0, 2, 3, 4 and 5 change anything. Code 1 and any other value fall to
            // default and only make the 1250 round trip, which is what the RTF export relies on.
            switch (codePage)
            {
                case 0: //kod 850
                    // Case 0 replaces each listed letter with a value below 128, and some letters
                    // share a target: Ź and Ż both become 90, and ź and ż both become 122. The
                    // three entries with no assignment leave their bytes as they are.
                    for (i = 0; i <= (inter.Length - 1); i++)
                    {
                        switch (inter[i])
                        {
                            case 165: inter[i] = 65; break; // Ą
                            case 198: inter[i] = 67; break; // Ć
                            case 140: inter[i] = 83; break; // Ś
                            case 143: inter[i] = 90; break; // Ź
                            case 202: inter[i] = 69; break; // Ę
                            case 163: inter[i] = 76; break; // Ł
                            case 209: inter[i] = 78; break; // Ń
                            case 211: inter[i] = 79; break; // Ó
                            case 175: inter[i] = 90; break; // Ż
                            case 185: inter[i] = 97; break; // ą - zamienione
                            case 230: inter[i] = 99; break; // ć - zamienione
                            case 156: inter[i] = 115; break; // ś - zamienione
                            case 159: inter[i] = 122; break; // ź - zamienione
                            case 191: inter[i] = 122; break; // ż - zamienione
                            case 234: inter[i] = 101; break; // ę - brak
                            case 179: inter[i] = 108; break; // ł - brak
                            case 241: inter[i] = 110; break; // ń - brak
                            case 243: inter[i] = 111; break; // ó - brak
                            case 210: break; // " - brak
                            case 164: break; // ' - brak
                            case 242: break; // - brak
                            default: break;
                        }
                    }
                    break;
                case 2: //kod mazovia
                    // Case 2 gives each of the eighteen letters its own byte between 0x86 and
                    // 0xA7. The remaining three entries change nothing.
                    for (i = 0; i <= (inter.Length - 1); i++)
                    {
                        switch (inter[i])
                        {
                            case 165: inter[i] = 0x8F; break; // Ą
                            case 198: inter[i] = 0x95; break; // Ć
                            case 140: inter[i] = 0x98; break; // Ś
                            case 143: inter[i] = 0xA0; break; // Ź
                            case 202: inter[i] = 0x90; break; // Ę
                            case 163: inter[i] = 0x9C; break; // Ł
                            case 209: inter[i] = 0xA5; break; // Ń
                            case 211: inter[i] = 0xA3; break; // Ó
                            case 175: inter[i] = 0xA1; break; // Ż
                            case 185: inter[i] = 0x86; break; // ą - zamienione
                            case 230: inter[i] = 0x8D; break; // ć - zamienione
                            case 156: inter[i] = 0x9E; break; // ś - zamienione
                            case 159: inter[i] = 0xA6; break; // ź - zamienione
                            case 191: inter[i] = 0xA7; break; // ż - zamienione
                            case 234: inter[i] = 0x91; break; // ę - zamienione
                            case 179: inter[i] = 0x92; break; // ł - zamienione
                            case 241: inter[i] = 0xA4; break; // ń - zamienione
                            case 243: inter[i] = 0xA2; break; // ó - zamienione
                            case 210: break; // " - brak
                            case 164: break; // ' - brak
                            case 242: break; // - brak
                            default: break;
                        }
                    }
                    break;
                case 3: //kod iso 8859-2
                    // In case 3 only Ą, Ś, Ź, ą, ś and ź actually change value. The other twelve
                    // letters map to the byte they already had; for example, Ć stays 198 (0xC6).
                    for (i = 0; i <= (inter.Length - 1); i++)
                    {
                        switch (inter[i])
                        {
                            case 165: inter[i] = 0xA1; break; // Ą
                            case 198: inter[i] = 0xC6; break; // Ć
                            case 140: inter[i] = 0xA6; break; // Ś
                            case 143: inter[i] = 0xAC; break; // Ź
                            case 202: inter[i] = 0xCA; break; // Ę
                            case 163: inter[i] = 0xA3; break; // Ł
                            case 209: inter[i] = 0xD1; break; // Ń
                            case 211: inter[i] = 0xD3; break; // Ó
                            case 175: inter[i] = 0xAF; break; // Ż
                            case 185: inter[i] = 0xB1; break; // ą - zamienione
                            case 230: inter[i] = 0xE6; break; // ć - zamienione
                            case 156: inter[i] = 0xB6; break; // ś - zamienione
                            case 159: inter[i] = 0xBC; break; // ź - zamienione
                            case 191: inter[i] = 0xBF; break; // ż - zamienione
                            case 234: inter[i] = 0xEA; break; // ę
                            case 179: inter[i] = 0xB3; break; // ł
                            case 241: inter[i] = 0xF1; break; // ń
                            case 243: inter[i] = 0xF3; break; // ó
                            case 210: break; // " - brak
                            case 164: break; // ' - brak
                            case 242: break; // - brak
                            default: break;
                        }
                    }
                    break;
                case 4: //kod latin 2
                    // Case 4 gives each of the eighteen letters its own byte between 0x86 and
                    // 0xE4.
                    for (i = 0; i <= (inter.Length - 1); i++)
                    {
                        switch (inter[i])
                        {
                            case 165: inter[i] = 0xA4; break; // Ą
                            case 198: inter[i] = 0x8F; break; // Ć
                            case 140: inter[i] = 0x97; break; // Ś
                            case 143: inter[i] = 0x8D; break; // Ź
                            case 202: inter[i] = 0xA8; break; // Ę
                            case 163: inter[i] = 0x9D; break; // Ł
                            case 209: inter[i] = 0xE3; break; // Ń
                            case 211: inter[i] = 0xE0; break; // Ó
                            case 175: inter[i] = 0xBD; break; // Ż
                            case 185: inter[i] = 0xA5; break; // ą - zamienione
                            case 230: inter[i] = 0x86; break; // ć - zamienione
                            case 156: inter[i] = 0x98; break; // ś - zamienione
                            case 159: inter[i] = 0xAB; break; // ź - zamienione
                            case 191: inter[i] = 0xBE; break; // ż - zamienione
                            case 234: inter[i] = 0xA9; break; // ę - brak
                            case 179: inter[i] = 0x88; break; // ł - brak
                            case 241: inter[i] = 0xE4; break; // ń - brak
                            case 243: inter[i] = 0xA2; break; // ó - brak
                            case 210: break; // " - brak
                            case 164: break; // ' - brak
                            case 242: break; // - brak
                            default: break;
                        }
                    }
                    break;
                // Case 5 does not map bytes. Each Polish letter is printed as a base letter, a
                // backspace and an accent mark struck over it, e.g. ą prints as a, backspace,
                // comma. The string is returned at once without the code page decode. The
                // upper-case forms use lower-case base letters except Ł and Ż, and ż uses an
                // upper-case Z.
                case 5:
                    str = str.Replace("Ą", "a\x08,");
                    str = str.Replace("Ć", "c\x08'");
                    str = str.Replace("Ę", "e\x08,");
                    str = str.Replace("Ł", "L\x08/");
                    str = str.Replace("Ń", "n\x08'");
                    str = str.Replace("Ó", "o\x08'");
                    str = str.Replace("Ś", "s\x08'");
                    str = str.Replace("Ź", "z\x08'");
                    str = str.Replace("Ż", "Z\x08-");
                    str = str.Replace("ą", "a\x08,");
                    str = str.Replace("ć", "c\x08'");
                    str = str.Replace("ę", "e\x08,");
                    str = str.Replace("ł", "l\x08/");
                    str = str.Replace("ń", "n\x08'");
                    str = str.Replace("ó", "o\x08'");
                    str = str.Replace("ś", "s\x08'");
                    str = str.Replace("ź", "z\x08'");
                    str = str.Replace("ż", "Z\x08-");
                    // Returning here skips both the byte table and the decode, so every other
                    // character of the string passes through exactly as given.
                    return str;
                default: break;
            }
            bu = new StringBuilder();
            // Code page 1250 is the device's ANSI code page. The Decoder writes into the array sized
            // from the character count.
            d = Encoding.GetEncoding(1250).GetDecoder();
            d.GetChars(inter, 0, inter.Length, chars, 0);
            bu.Append(chars);
            return bu.ToString();
        }
        #endregion
        #region PrintKpw
        public void PrintKpw(string nrDoc)
        {
            // When prt is null the method returns before the try, so neither ClosePort nor
            // ShutDown runs and the RTF group stays open.
            if (!CheckPrt()) return;
            try
            {
                //naglowek
                string Data = "";
                string Tytul = "";
                string Uwagi = "";
                string CstKod = "";
                string Kwota = "";
                // This uses the shared static CBase.rdr reader. If no document row matches, every
                // header value stays empty and the voucher prints a blank date, title and amount.
                CBase.rdr = CBase.ExecuteReader("SELECT * FROM Doc WHERE DocNr='" + SqlText(nrDoc) + "'");
                if (CBase.rdr.Read())
                    {
                    DateTime dta = (DateTime)CBase.rdr["DocDta"];
                    Data = dta.ToString("dd-MM-yyyy");
                    // Only the two cash voucher types set a title. Any other type leaves Tytul
                    // empty, so the heading reads just " nr " and the number.
                    switch(int.Parse(CBase.rdr["DocTyp"].ToString()))
                        {
                        case (int)CBase.DOCUMENT_TYPE.DT_WKP: Tytul = "DOWÓD WPŁATY"; break;
                        case (int)CBase.DOCUMENT_TYPE.DT_RKP: Tytul = "DOWÓD WYPŁATY"; break;
                        }
                    Uwagi = CBase.rdr["Uwagi"].ToString();
                    CstKod = CBase.rdr["Cst"].ToString();
                    Kwota = CBase.rdr["Zaplata"].ToString();
                    }
                // The reader must be closed here because the next query reassigns the same static
                // CBase.rdr field.
                CBase.rdr.Close();
                //odbiorca
                string CstKod2 = "";
                string Nazwa1 = "";
                string Nazwa2 = "";
                string Adres1 = "";
                string KodPocz = "";
                string Miasto = "";
                string Nip2 = "";
                // The customer code is passed through CTools.GetProperString, not SqlText. When no
                // customer row is found, the recipient block prints only separators and a blank
                // address line.
                CBase.rdr = CBase.ExecuteReader("SELECT * FROM Cst WHERE Kod='" + CTools.GetProperString(CstKod) + "'");
                if (CBase.rdr.Read())
                    {
                    CstKod2 = CBase.rdr["Kod"].ToString();
                    Nazwa1 = CBase.rdr["Nazwa"].ToString();
                    Nazwa2 = CBase.rdr["Nazwa2"].ToString();
                    Adres1 = CBase.rdr["Adres"].ToString();
                    KodPocz = CBase.rdr["PKod"].ToString();
                    Miasto = CBase.rdr["Miasto"].ToString();
                    Nip2 = CBase.rdr["Nip"].ToString();
                    }
                CBase.rdr.Close();
                //inicjalizacja drukarki
                PrintInit(COptions.PrintChar);
                //wydruk
                int copies = COptions.PrintCopy + 1;
                if (flgExport) copies = 1;
                for (int i = 0; i < copies; i++)
                    {
                    //data
                    FontCondensed(true);
                    // PadLeft(120) right-aligns the date within the 120-column condensed line, the
                    // same width as the dashed rules further down.
                    WriteLine(("Data wystawienia: " + Data).PadLeft(120));
                    LineFeed();
                    //sprzedawca
                    FontCondensed(false);
                    // Unlike PrintDocTxt, the seller lines here have no "SPRZEDAWCA:" heading.
                    WriteFrm();
                    LineFeed();
                    //tytul
                    FontBig(true);
                    if (CLicense.Success(COptions.Lic))
                        {
                        // The heading is centred in 40 columns because the big font is on; a
                        // longer heading is sent uncut.
                        WriteLineCenter(Tytul + " nr " + nrDoc,40);
                        }
                    else
                        {
                        // jesli nie mamy pelnej licencji do pelnego wydruku to wyswietlanie slowa DEMO
                        WriteLineCenter(Tytul + " nr " + nrDoc + " DEMO",40);
                        }
                    FontBig(false);
                    LineFeed();
                    //odbiorca
                    WriteLine("DLA:");
                    FontCondensed(true);
                    // Printed in condensed mode so that the 120 dashes span the same width as the
                    // date line.
                    WriteLine("------------------------------------------------------------------------------------------------------------------------");
                    FontCondensed(false);
                    if (Nazwa1.Length > 0)
                        {
                        WriteLine(" " + Nazwa1);
                        }
                    if (Nazwa2.Length > 0)
                        {
                        WriteLine(" " + Nazwa2);
                        }
                    // For example, postal code K and city M give " K, M" (5 characters), and the
                    // street is then appended after a space. With both empty the text is " , " (3
                    // characters), so the test below falls back to the street alone.
                    string Adres2 = " " + KodPocz + ", " + Miasto;
                    if (Adres2.Length < 4)
                        {
                        Adres2 = " " + Adres1;
                        }
                    else
                        {
                        Adres2 = Adres2 + " " + Adres1;
                        }
                    if (Adres2.Length > 0)
                        {
                        WriteLine(Adres2);
                        }
                    FontCondensed(true);
                    WriteLine("------------------------------------------------------------------------------------------------------------------------");
                    FontCondensed(false);
                    LineFeed();
                    //tytul platnosci
                    WriteLine("Tytułem: " + Uwagi);
                    LineFeed();
                    //kwota
                    decimal kwota = CTools.GetDecimal(Kwota);
                    WriteLine("  Kwota: " + CTools.GetDecimalFormatted(kwota.ToString()) + " zł");
                    FontCondensed(true);
                    // The amount in words and the signature footer stay condensed until the
                    // FontCondensed(false) further down.
                    WriteLine("Słownie:" + CTools.CenaSlownie(kwota));
                    LineFeed();
                    //stopka
                    LineFeed();
                    LineFeed();
                    // COptions.PrintUser is printed above the left signature rule, under which
                    // "wystawił" appears.
                    WriteLine(" " + COptions.PrintUser);
                    WriteLine(" --------------------------------------------                                -------------------------------------------");
                    WriteLine("                 wystawił                                                                    kwotę przyjął");
                    FontCondensed(false);
                    // Four blank lines separate consecutive copies on the same sheet; a single
                    // form feed follows the whole loop.
                    LineFeed();
                    LineFeed();
                    LineFeed();
                    LineFeed();
                    }
                //przesuniecie pustego odcinka za drukowana strona
                FormFeed();
                //reset drukarki
                Reset();
                }
            catch (PrinterCEException)
                {
                // Only PrinterCEException is caught. A database or parse error propagates after
                // the finally block has closed the port and the RTF group.
                CMessages.MessageError("Błąd podczas wydruku!");
                }
            finally
                {
                //zamkniecie portu szeregowego i drukarki
                prt.ClosePort();
                // This appends the RTF closing brace, so after PrintKpw the export text is already
                // complete and the caller must not call ShutDown again.
                ShutDown();
                }
        }
        #endregion
        #region WriteFrm
        /// <summary>
        /// Seller lines of the text printouts: each firm option that is filled in, on its own line.
        /// </summary>
        private void WriteFrm()
        {
            // The array order fixes the line order. Empty options are skipped, while a null option
            // would throw on Length.
            string[] frm = { COptions.FrmNazwa, COptions.FrmAdres1, COptions.FrmAdres2, COptions.FrmNip,
                             COptions.FrmInfo1, COptions.FrmInfo2, COptions.FrmInfo3 };
            foreach (string str in frm)
                {
                if (str.Length > 0)
                    {
                    WriteLine(" " + str);
                    }
                }
        }
        #endregion
        #region PrintDocTxt
        /// <summary>
        /// Prints a sales document as text, laid out like PrintKpw: seller, title, buyer, sale
        /// terms, the item table, the VAT summary, the amount due in figures and words and the
        /// signature lines. Document and customer data are read before printing starts; the item
        /// and summary queries run again for every copy. The caller closes the RTF group with
        /// ShutDown.
        /// </summary>
        public void PrintDocTxt(string nrDoc)
        {
            if (!CheckPrt()) return;
            try
            {
                //naglowek
                string Data = "";
                string Termin = "";
                string PlTrm = "";
                string Platnosc = "";
                string Tytul = "";
                string CstKod = "";
                // The query is parameterised, so the document number needs no quote escaping. Each
                // command is disposed right after its reader is closed.
                SqlCeCommand cmd = CBase.GetCommand("SELECT * FROM Doc WHERE DocNr=@DocNr");
                cmd.Parameters.AddWithValue("@DocNr", nrDoc);
                SqlCeDataReader rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    {
                    DateTime dta = (DateTime)rdr["DocDta"];
                    Data = dta.ToString("dd-MM-yyyy");
                    // PlTrm is a number of days counted from the issue date.
                    Termin = dta.AddDays(double.Parse(rdr["PlTrm"].ToString())).ToString("dd-MM-yyyy");
                    // PlTrm is printed as read next to the due date; for example, 14 prints "(14
                    // dni)" after a date 14 days past the issue date.
                    PlTrm = rdr["PlTrm"].ToString();
                    // A PlTyp outside 0..3 leaves Platnosc empty.
                    switch (int.Parse(rdr["PlTyp"].ToString()))
                        {
                        case 0: Platnosc = "Gotówka"; break;
                        case 1: Platnosc = "Przelew"; break;
                        case 2: Platnosc = "Kredyt"; break;
                        case 3: Platnosc = "Odroczony"; break;
                        }
                    // Only the types the graphic printout names get a title; PW and WW print
                    // just the number.
                    switch (int.Parse(rdr["DocTyp"].ToString()))
                        {
                        case (int)DocType.dtGFVA: Tytul = "FAKTURA VAT"; break;
                        // PrintWZ chooses between two titles for this one document type.
                        case (int)DocType.dtWZ: Tytul = (COptions.PrintWZ == 0 ? "WYDANIE ZEWNĘTRZNE" : "DOWÓD DOSTAWY"); break;
                        case (int)DocType.dtZS: Tytul = "ZAMÓWIENIE KLIENTA"; break;
                        case (int)DocType.dtGFVS: Tytul = "SPRZEDAŻ PARAGONOWA"; break;
                        case (int)DocType.dtPZ: Tytul = "FAKTURA ZAKUPU"; break;
                        }
                    CstKod = rdr["Cst"].ToString();
                    }
                rdr.Close();
                cmd.Dispose();
                //odbiorca
                string Nazwa1 = "";
                string Nazwa2 = "";
                string Adres1 = "";
                string KodPocz = "";
                string Miasto = "";
                string Nip2 = "";
                cmd = CBase.GetCommand("SELECT * FROM Cst WHERE Kod=@Kod");
                // An empty CstKod from a missing document still runs the query. With no match
                // every buyer field stays empty, and the NIP line prints just its label.
                cmd.Parameters.AddWithValue("@Kod", CstKod);
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    {
                    Nazwa1 = rdr["Nazwa"].ToString();
                    Nazwa2 = rdr["Nazwa2"].ToString();
                    Adres1 = rdr["Adres"].ToString();
                    KodPocz = rdr["PKod"].ToString();
                    Miasto = rdr["Miasto"].ToString();
                    Nip2 = rdr["Nip"].ToString();
                    }
                rdr.Close();
                cmd.Dispose();
                //inicjalizacja drukarki
                PrintInit(COptions.PrintChar);
                //wydruk
                int copies = COptions.PrintCopy + 1;
                // As in PrintKpw, export forces a single copy so the RTF holds one document.
                if (flgExport) copies = 1;
                for (int i = 0; i < copies; i++)
                    {
                    //data
                    FontCondensed(true);
                    WriteLine(("Data wystawienia: " + Data).PadLeft(120));
                    LineFeed();
                    //sprzedawca
                    FontCondensed(false);
                    WriteLine("SPRZEDAWCA:");
                    WriteFrm();
                    LineFeed();
                    //tytul
                    // The title and the number take a big-font line each, 40 characters wide, so
                    // a long number still fits.
                    FontBig(true);
                    WriteLineCenter(Tytul, 40);
                    WriteLineCenter("nr " + nrDoc, 40);
                    FontBig(false);
                    // Without a valid license every copy says DEMO; with one, PrtOrgNo and
                    // PrtOrgKop choose the ORYGINAŁ/KOPIA label as on the graphic printout.
                    if (CLicense.Success(COptions.Lic))
                        {
                        if (COptions.PrtOrgNo == 0)
                            {
                            if (COptions.PrtOrgKop == 0)
                                {
                                // For example, with PrintCopy 2 the three copies read ORYGINAŁ,
                                // KOPIA, KOPIA. The label is centred in 80 columns because the
                                // normal font is back on.
                                WriteLineCenter((i == 0 ? "ORYGINAŁ" : "KOPIA"), 80);
                                }
                            else
                                {
                                WriteLineCenter("ORYGINAŁ / KOPIA", 80);
                                }
                            }
                        }
                    else
                        {
                        // jesli nie mamy pelnej licencji do pelnego wydruku to wyswietlanie slowa DEMO
                        WriteLineCenter("DEMO", 80);
                        }
                    LineFeed();
                    //odbiorca
                    WriteLine("NABYWCA:");
                    FontCondensed(true);
                    WriteLine("------------------------------------------------------------------------------------------------------------------------");
                    FontCondensed(false);
                    if (Nazwa1.Length > 0)
                        {
                        WriteLine(" " + Nazwa1);
                        }
                    if (Nazwa2.Length > 0)
                        {
                        WriteLine(" " + Nazwa2);
                        }
                    // The address is always printed in this one shape, so an empty customer gives
                    // two spaces and a comma.
                    WriteLine(" " + KodPocz + " " + Miasto + ", " + Adres1);
                    WriteLine(" NIP: " + Nip2);
                    FontCondensed(true);
                    WriteLine("------------------------------------------------------------------------------------------------------------------------");
                    FontCondensed(false);
                    //sprzedaz
                    WriteLine("SPRZEDAŻ:");
                    WriteLine(" Data sprzedaży: " + Data);
                    WriteLine(" Płatność: " + Platnosc);
                    WriteLine(" Termin płatności: " + Termin + " (" + PlTrm + " dni)");
                    LineFeed();
                    //pozycje
                    // The line values are computed as on the graphic printout: the discounted
                    // net price is rounded before it is multiplied by the quantity.
                    FontCondensed(true);
                    WriteLine("+---+----------------------------------------+---------+-----+-------+----------+-----------+----+------------+");
                    WriteLine("|Lp.|              Nazwa towaru              |  Ilość  | J.m.|Rabat %|Cena netto|Wart. netto|Vat |Wart. brutto|");
                    WriteLine("+---+----------------------------------------+---------+-----+-------+----------+-----------+----+------------+");
                    // The result of CTools.GetVat() is pasted into the SQL text as the rate; only
                    // DocNr is a parameter. For example, with that rate equal to 23: Netto 10.00,
                    // Rabat 15 and Ilosc 2 give CNetto 8.50, WNetto 17.00 and WBrutto 17.00 + 3.91
                    // = 20.91.
                    cmd = CBase.GetCommand("SELECT Nazwa,Jm,Rabat AS CRabat,Ilosc,ROUND(Netto*(1-Pos.Rabat/100),2) AS CNetto,ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2) AS WNetto,Vat,(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2)+ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc*" + CTools.GetVat() + "/100),2)) AS WBrutto FROM Pos WHERE DocNr=@DocNr ORDER BY Nazwa ASC");
                    cmd.Parameters.AddWithValue("@DocNr", nrDoc);
                    rdr = cmd.ExecuteReader();
                    int lp = 0;
                    StringBuilder sbBody;
                    string Text;
                    while (rdr.Read())
                        {
                        lp++;
                        sbBody = new StringBuilder();
                        // Each cell is padded to its column width so rows line up with the header.
                        // Only the name and the unit go through CTools.GetSubstring; a number
                        // wider than its column pushes the following bars to the right.
                        sbBody.Append("|" + lp.ToString().PadLeft(3));
                        sbBody.Append("|" + CTools.GetSubstring(rdr["Nazwa"].ToString(), 40).PadRight(40));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["Ilosc"].ToString()).PadLeft(9));
                        sbBody.Append("|" + CTools.GetSubstring(rdr["Jm"].ToString(), 5).PadRight(5));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["CRabat"].ToString()).PadLeft(7));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["CNetto"].ToString()).PadLeft(10));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["WNetto"].ToString()).PadLeft(11));
                        // A Vat of -1 prints "zw." instead of a percentage. Other rates get a
                        // percent sign; for example, 8 prints as "  8%".
                        int Vat = Convert.ToInt32(CTools.GetDecimal(rdr["Vat"].ToString()));
                        Text = (Vat == -1 ? "zw." : Vat.ToString() + "%");
                        sbBody.Append("|" + Text.PadLeft(4));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["WBrutto"].ToString()).PadLeft(12) + "|");
                        WriteLine(sbBody.ToString());
                        }
                    rdr.Close();
                    cmd.Dispose();
                    WriteLine("+---+----------------------------------------+---------+-----+-------+----------+-----------+----+------------+");
                    // lp counts the rows actually read, so the count matches the numbered lines.
                    WriteLine("Pozycji towarowych: " + lp.ToString());
                    //podsumowanie wg stawek VAT
                    // One row per rate, highest first; VAT and gross are rounded once per rate
                    // group and the totals add up the printed rows.
                    WriteLine("".PadLeft(75) + "|  NETTO   | % |   VAT   |  BRUTTO  |");
                    WriteLine("".PadLeft(75) + "+----------+---+---------+----------+");
                    string expr = "SUM(ROUND((ROUND(Netto*(1-Pos.Rabat/100),2)*Ilosc),2))";
                    // For example, with the rate at 23: two lines of 0.10 net each show 0.02 VAT
                    // apiece in the item table, but the group row computes ROUND(0.20*0.23,2) =
                    // 0.05. The summary can therefore differ from the item brutto column.
                    // Descending order puts the -1 rate last.
                    cmd = CBase.GetCommand("SELECT " + expr + " AS WNetto,Vat,ROUND(" + expr + "*(" + CTools.GetVat() + "/100),2) AS WVat,ROUND(" + expr + "*((" + CTools.GetVat() + "+100)/100),2) AS WBrutto FROM Pos WHERE DocNr=@DocNr GROUP BY Vat ORDER BY Vat DESC");
                    cmd.Parameters.AddWithValue("@DocNr", nrDoc);
                    rdr = cmd.ExecuteReader();
                    decimal SumaNetto = 0.0m;
                    decimal SumaVat = 0.0m;
                    decimal SumaBrutto = 0.0m;
                    while (rdr.Read())
                        {
                        SumaNetto = SumaNetto + CTools.GetDecimal(rdr["WNetto"].ToString());
                        SumaVat = SumaVat + CTools.GetDecimal(rdr["WVat"].ToString());
                        SumaBrutto = SumaBrutto + CTools.GetDecimal(rdr["WBrutto"].ToString());
                        sbBody = new StringBuilder("".PadLeft(75));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["WNetto"].ToString()).PadLeft(10));
                        int Vat = Convert.ToInt32(CTools.GetDecimal(rdr["Vat"].ToString()));
                        Text = (Vat == -1 ? "zw." : Vat.ToString() + "%");
                        // The rate cell is only 3 characters wide: "zw." and "23%" fill it
                        // exactly, and wider text shifts the rest of the row.
                        sbBody.Append("|" + Text.PadLeft(3));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["WVat"].ToString()).PadLeft(9));
                        sbBody.Append("|" + CTools.GetDecimalFormatted(rdr["WBrutto"].ToString()).PadLeft(10) + "|");
                        WriteLine(sbBody.ToString());
                        }
                    rdr.Close();
                    cmd.Dispose();
                    WriteLine("".PadLeft(75) + "+----------+---+---------+----------+");
                    // "Razem:" is right-aligned to column 75 so it ends where the summary table's
                    // first bar begins.
                    sbBody = new StringBuilder("Razem:".PadLeft(75));
                    sbBody.Append("|" + CTools.GetDecimalFormatted(SumaNetto.ToString()).PadLeft(10));
                    sbBody.Append("|" + " * ");
                    sbBody.Append("|" + CTools.GetDecimalFormatted(SumaVat.ToString()).PadLeft(9));
                    sbBody.Append("|" + CTools.GetDecimalFormatted(SumaBrutto.ToString()).PadLeft(10) + "|");
                    WriteLine(sbBody.ToString());
                    WriteLine("".PadLeft(75) + "+----------+---+---------+----------+");
                    LineFeed();
                    //kwota
                    FontCondensed(false);
                    FontBold(true);
                    // The amount due is SumaBrutto from the VAT summary, not a total of the item
                    // table's brutto column. The bold reaches only the printer, because FontBold
                    // writes nothing to the RTF.
                    WriteLine("Do zapłaty: " + CTools.GetDecimalFormatted(SumaBrutto.ToString()) + " zł");
                    FontBold(false);
                    FontCondensed(true);
                    WriteLine("Słownie:" + CTools.CenaSlownie(SumaBrutto));
                    LineFeed();
                    //stopka
                    LineFeed();
                    LineFeed();
                    // This printout signs with COptions.UsrName, while PrintKpw uses
                    // COptions.PrintUser.
                    WriteLine(" " + COptions.UsrName);
                    WriteLine(" --------------------------------------------                                -------------------------------------------");
                    WriteLine("           Podpis osoby uprawnionej                                                   Podpis osoby uprawnionej");
                    WriteLine("           do wystawienia dokumentu                                                   do otrzymania dokumentu");
                    FontCondensed(false);
                    // Each copy ends its page, so the next copy starts on a fresh sheet.
                    FormFeed();
                    }
                //reset drukarki
                Reset();
                }
            catch (PrinterCEException)
                {
                // Errors of other types, such as a failed parse of PlTrm, propagate after the
                // finally block has closed the port.
                CMessages.MessageError("Błąd podczas wydruku!");
                }
            finally
                {
                //zamkniecie portu szeregowego i drukarki
                prt.ClosePort();
                }
        }
        #endregion
        #region PrintKpwGfx
        public void PrintKpwGfx(string nrDoc)
        {
            //naglowek
            string Data = "";
            string Tytul = "";
            string Uwagi = "";
            string CstKod = "";
            string Kwota = "";
            // This printout never checks prt and never touches sbExport. The database is read
            // before the PrinterCE object exists, so a database error leaves no printer open.
            CBase.rdr = CBase.ExecuteReader("SELECT * FROM Doc WHERE DocNr='" + SqlText(nrDoc) + "'");
            if (CBase.rdr.Read())
            {
                DateTime dta = (DateTime)CBase.rdr["DocDta"];
                Data = dta.ToString("dd-MM-yyyy");
                switch (int.Parse(CBase.rdr["DocTyp"].ToString()))
                {
                    case (int)CBase.DOCUMENT_TYPE.DT_WKP: Tytul = "DOWÓD WPŁATY"; break;
                    case (int)CBase.DOCUMENT_TYPE.DT_RKP: Tytul = "DOWÓD WYPŁATY"; break;
                }
                Uwagi = CBase.rdr["Uwagi"].ToString();
                CstKod = CBase.rdr["Cst"].ToString();
                Kwota = CBase.rdr["Zaplata"].ToString();
            }
            CBase.rdr.Close();
            //odbiorca
            string CstKod2 = "";
            string Nazwa1 = "";
            string Nazwa2 = "";
            string Adres1 = "";
            string KodPocz = "";
            string Miasto = "";
            string Nip2 = "";
            // As in PrintKpw, the customer code goes through CTools.GetProperString. With no
            // customer row the recipient lines are drawn from empty strings.
            CBase.rdr = CBase.ExecuteReader("SELECT * FROM Cst WHERE Kod='" + CTools.GetProperString(CstKod) + "'");
            if (CBase.rdr.Read())
            {
                CstKod2 = CBase.rdr["Kod"].ToString();
                Nazwa1 = CBase.rdr["Nazwa"].ToString();
                Nazwa2 = CBase.rdr["Nazwa2"].ToString();
                Adres1 = CBase.rdr["Adres"].ToString();
                KodPocz = CBase.rdr["PKod"].ToString();
                Miasto = CBase.rdr["Miasto"].ToString();
                Nip2 = CBase.rdr["Nip"].ToString();
            }
            CBase.rdr.Close();

            PrinterCE prtCE = null;
            try
            {
                // A separate PrinterCE object is created with the same license string as AsciiCE,
                // and it is shut down in either the catch or the finally block.
                prtCE = new PrinterCE(License);
                prtCE.PrDialogBoxText("Trwa drukowanie", "Drukowanie...", "Anuluj");
                prtCE.SelectPrinter(true);
                prtCE.PrOrientation = PrinterCE.ORIENTATION.PORTRAIT;
                // All coordinates below and the 1.27 margins are in centimetres. DrawWidth sets
                // the thickness of the rules drawn with DrawLine.
                prtCE.ScaleMode = PrinterCE.MEASUREMENT_UNITS.CM;
                prtCE.PrLeftMargin = 1.27;
                prtCE.PrTopMargin = 1.27;
                prtCE.PrRightMargin = 1.27;
                prtCE.PrBottomMargin = 1.27;
                prtCE.DrawWidth = 0.02032;

                double ypos = 0;
                prtCE.FontSize = 8;
                // The date is the only right-justified text; justification goes back to left
                // before the seller lines.
                prtCE.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.RIGHT;
                // With right justification, the x value 19.4 is the right edge of the text.
                prtCE.DrawText("Data wystawienia: " + Data, 19.4, 0);
                prtCE.FontSize = 10;
                // The 10-point height is measured once and used as the step for every later line,
                // including the 13-point number line, so larger text gets no extra room.
                double stringheight = prtCE.GetStringHeight;
                prtCE.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                ypos = ypos + stringheight;
                // Only four firm fields are drawn, and an empty field still takes up a line,
                // unlike WriteFrm, which skips empty ones.
                prtCE.DrawText(COptions.FrmNazwa, 0, ypos);
                ypos = ypos + stringheight;
                prtCE.DrawText(COptions.FrmAdres1, 0, ypos);
                ypos = ypos + stringheight;
                prtCE.DrawText(COptions.FrmAdres2, 0, ypos);
                ypos = ypos + stringheight;
                prtCE.DrawText(COptions.FrmNip, 0, ypos);
                prtCE.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.CENTER;

                ypos = ypos + stringheight;
                prtCE.FontSize = 13;
                prtCE.FontBold = true;
                // With centred justification the number is centred on x 8.9.
                prtCE.DrawText(nrDoc, 8.9, ypos);
                prtCE.FontBold = false;
                prtCE.FontSize = 10;

                prtCE.JustifyHoriz = PrinterCE.JUSTIFY_HORIZ.LEFT;
                ypos = ypos + stringheight;
                prtCE.DrawText("DLA:", 0, ypos);
                
                ypos = ypos + stringheight;
                // The top rule shares its y position with the name line, and the second rule
                // follows the address line, framing the recipient block.
                prtCE.DrawLine(0, ypos, 19.41, ypos);
                // Both name fields go on one line, joined by a space.
                prtCE.DrawText(Nazwa1 + " " + Nazwa2, 0, ypos);
                ypos = ypos + stringheight;
                prtCE.DrawText(KodPocz + " " + Miasto + ", " + Adres1, 0, ypos);

                ypos = ypos + stringheight;
                prtCE.DrawLine(0, ypos, 19.41, ypos);

                // Each double step leaves a blank line, first before the payment title and then
                // before the amount.
                ypos = ypos + (2 * stringheight);
                prtCE.DrawText("Tytułem: " + Uwagi, 0, ypos);
                ypos = ypos + (2 * stringheight);
                decimal kwota = CTools.GetDecimal(Kwota);
                prtCE.DrawText("  Kwota: " + CTools.GetDecimalFormatted(kwota.ToString()) + " zł", 0, ypos);
                ypos = ypos + stringheight;
                prtCE.DrawText("Słownie:" + CTools.CenaSlownie(kwota), 0, ypos);
                ypos = ypos + stringheight;

                ypos = ypos + stringheight;
                // The first two characters of the number decide the footer: KW draws the user name
                // on the left, KP draws it on the right above "kwotę przyjął", and any other
                // prefix draws no footer. A number shorter than two characters makes Substring
                // throw an exception the catch does not handle, though the finally block still
                // shuts the printer down.
                if (nrDoc.Substring(0,2)=="KW")
                    {
                    prtCE.DrawText(COptions.PrintUser, 0, ypos);
                    ypos = ypos + stringheight;
                    // Two 6 cm signature rules run from 0 to 6 cm and from 12 to 18 cm, with their
                    // labels drawn at the same y.
                    prtCE.DrawLine(0, ypos, 6.0, ypos);
                    prtCE.DrawLine(12.0, ypos, 18.0, ypos);
                    prtCE.DrawText("wystawił", 2.0, ypos);
                    prtCE.DrawText("kwotę przyjął", 14.0, ypos);
                    }
                else if (nrDoc.Substring(0, 2) == "KP")
                    {
                    prtCE.DrawText(COptions.PrintUser, 12.0, ypos);
                    ypos = ypos + stringheight;
                    prtCE.DrawLine(0, ypos, 6.0, ypos);
                    prtCE.DrawLine(12.0, ypos, 18.0, ypos);
                    prtCE.DrawText("wystawił", 2.0, ypos);
                    prtCE.DrawText("kwotę przyjął", 14.0, ypos);
                    }
                }
            catch (PrinterCEException)
                {
                // On error the printer is shut down and prtCE is set to null, so the finally
                // block does not call ShutDown a second time; the user is told, as PrintKpw does.
                if (prtCE != null) prtCE.ShutDown();
                prtCE = null;
                CMessages.MessageError("Błąd podczas wydruku!");
                }
            finally
                {
                // Shuts the graphic printer down after a normal run. After an error prtCE is
                // already null, so this call is skipped.
                if (prtCE != null) prtCE.ShutDown();
                prtCE = null;
                }
        }
        #endregion
    }
}
