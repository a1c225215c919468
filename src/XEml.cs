/*
 * Holds single shared FEml and FCst instances in static fields for reuse.
 */
using System.Windows.Forms;
namespace Pocket_Seller
{
    public class XEml
    {
       public XEml() { }
       public static FEml frm = new FEml();       
    }

    public class XCst
    {
        public XCst() { }
        public static FCst frm = new FCst();
    }
}
