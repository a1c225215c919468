/*
 * Receives window messages for an FArt form and relays three scanner messages to it: device
 * inserted, device removed and scan data. Each one's parameters are passed on as unsigned values.
 * Every message, handled or not, then continues to the base WndProc.
 */
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Xml.Serialization;

namespace Pocket_Seller
{
    public class CMsgArt : MessageWindow
    {
        private FArt frm;

        public CMsgArt(FArt frm)
        {
            this.frm = frm;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
        {
            switch (msg.Msg)
            {
                case (int)CEnums.EnumScanner.WM_INSERTED:  // Device Inserted
                    // Casting through int before uint reinterprets the pointer-sized parameter as
                    // an unsigned number.
                    frm.Inserted((uint)(int)msg.LParam);
                    break;

                case (int)CEnums.EnumScanner.WM_REMOVED:  // Device Removed
                    frm.Removed((uint)(int)msg.LParam);
                    break;

                case (int)CEnums.EnumScanner.WM_SCANDATA:  // Device Change- Scanner
                    frm.ScanData((uint)(int)msg.LParam, (uint)(int)msg.WParam);
                    break;
            }
            base.WndProc(ref msg);
        }
    }
}
