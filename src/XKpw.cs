/*
 * Holds one shared FKpw form, created when XKpw is first used.
 */
namespace Pocket_Seller
{
    public class XKpw
    {
        public XKpw()
        {
        }
        public static FKpw frm = new FKpw();
    }
}
