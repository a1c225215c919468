/*
 * Shares one FDoc form instance through the static field frm.
 */
namespace Pocket_Seller
{
    public class XDoc
    {
        public static Pocket_Seller.FDoc frm = new Pocket_Seller.FDoc();
    }
}
