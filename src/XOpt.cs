/*
 * Holds one shared FOpt form, created when XOpt is first used.
 */
namespace Pocket_Seller
{
    public class XOpt
    {
        public XOpt()
        {
        }
        public static FOpt frm = new FOpt();
    }
}
