/*
 * Multiline Tahoma 8 text box with a vertical scroll bar that consumes the Enter key, so pressing
 * Enter adds no line break and the key never reaches the base handler.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.Common;

// ++++++++++++ komponent tekstBoksa
namespace Pocket_Seller
{
public class CMulBox : TextBox
{   

    public CMulBox()
    {
        Font = new Font("Tahoma", 8, FontStyle.Regular);
        Multiline = true;
        ScrollBars = ScrollBars.Vertical;
	Text = "";
    } 

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        if (e.KeyChar == 0x0d) {
	    e.Handled = true;
	    return;
	}
	base.OnKeyPress(e);
    } 
}
}
