/*
 * Sends a document to one of several printing routines, chosen by the first two characters of its
 * id and by a numeric print type. Ids beginning "KP" or "KW" are printed through a separate CPrt
 * built for the requested type, which is shut down even if printing throws. Each of the two page
 * helpers starts a new PrinterCE page, labels it with the incremented counter, draws a footer rule
 * and text, and returns the counter for the caller to pass back at the next break.
 */
using System.Data.SqlServerCe;
using FieldSoftware.PrinterCE_NetCF;

namespace Pocket_Seller
{
    public partial class CPrt
    {
        public void PrintBaseKpw(string dokId)
        {
            // The routine is picked from COptions.PrintType rather than from an argument: the
            // bitmap type uses the graphics routine, type 3 the Sipix one, and any other value the
            // plain one.
            switch (COptions.PrintType)
            {
                case (int)CBase.PRINT_TYPE.PT_BITMAP:
                    this.PrintKpwGfx(dokId);
                    break;

                case 3:
                    this.PrintKpwSipix(dokId);
                    break;

                default:
                    this.PrintKpw(dokId);
                    break;
            }
        }

        public void PrintDoc(string dokId, int printType)
        {
            // dokId must hold at least two characters, otherwise Substring throws.
            if ((dokId.Substring(0, 2) == "KP") || (dokId.Substring(0, 2) == "KW"))
            {
                CPrt prt = new CPrt(true, printType);
                try
                {
                    prt.PrintBaseKpw(dokId);
                }
                finally
                {
                    prt.ShutDown();
                }
            }
            else
            {
                // Because both cases return, the text routine at the end runs for every type other
                // than bitmap and 3.
                switch (printType)
                {
                    case (int)CBase.PRINT_TYPE.PT_BITMAP:
                        this.PrintGfx(dokId);
                        return;

                    case 3:
                        this.PrintSipix(dokId);
                        return;
                }
                this.PrintDocTxt(dokId);
            }
        }

        /// <summary>
        /// Dodaje nową stronę do wydruku
        /// </summary>
        /// <param name="licznik">Zlicza wykonane strony</param>
        /// <returns>Zwraca zliczone strony</returns>
        private int NewPage(int licznik)
        {
            PrinterCE pr = new PrinterCE(License);
            pr.PrOrientation = PrinterCE_Base.ORIENTATION.PORTRAIT;
            pr.ScaleMode = PrinterCE_Base.MEASUREMENT_UNITS.CM;

            pr.NewPage();
            // The counter is incremented before drawing, so the new page gets the number after
            // the caller's: called with 1, it is labelled "Strona 2".
            licznik++;
            pr.FontSize = 9;
            pr.DrawText(" ", 3.81, 0.3175);
            pr.FontSize = 10;
            pr.DrawText("Strona " + licznik, 0, 0.3175);

            // Coordinates are in centimetres because ScaleMode is CM. The footer rule sits
            // at 25.908 cm.
            pr.DrawLine(0, 25.908, 19, 25.908);
            pr.FontSize = 6;
            pr.DrawText("BELLAZA Software (www.bellaza.example)", 0, 25.8);
            pr.FontSize = 9;
            return licznik;
        }

        private int NewPageSipix(int licznik)
        {
            PrinterCE pr = new PrinterCE(License);
            pr.PrOrientation = PrinterCE_Base.ORIENTATION.PORTRAIT;
            pr.ScaleMode = PrinterCE_Base.MEASUREMENT_UNITS.MILLIMETERS;

            pr.NewPage();
            // Numbering works as in NewPage, but units are millimetres: the footer rule is drawn
            // at 144 mm and runs 93 mm across.
            licznik++;
            pr.FontSize = 9;
            pr.DrawText("Strona " + licznik, 0, 1);

            pr.DrawLine(0, 144, 93, 144);
            pr.FontSize = 6;
            pr.DrawText("BELLAZA Software", 80, 144);
            // Restoring size 9 after the size-6 footer leaves later body text at the same size as
            // the page label.
            pr.FontSize = 9;
            return licznik;
        }
    }
}
