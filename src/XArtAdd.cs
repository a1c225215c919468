/*
 * Shares one FArtAdd form instance through the static field frm.
 */
namespace Pocket_Seller
{
    public class XArtAdd
    {
        public static Pocket_Seller.FArtAdd frm = new Pocket_Seller.FArtAdd();
    }
}
