/*
 * Holds one shared FHis form, created when XHis is first used.
 */
namespace Pocket_Seller
{
    public class XHis
    {
        public XHis()
        {
        }
        public static FHis frm = new FHis();
    }
}
