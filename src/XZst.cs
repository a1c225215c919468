/*
 * Shares one FZst form instance through the static field frm.
 */
namespace Pocket_Seller
{
    public class XZst
    {
        public static Pocket_Seller.FZst frm = new Pocket_Seller.FZst();
    }
}
