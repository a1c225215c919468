/*
 * Shares one FCstAdd form instance through the static field frm.
 */
namespace Pocket_Seller
{
    public class XCstAdd
    {
        public static Pocket_Seller.FCstAdd frm = new Pocket_Seller.FCstAdd();
    }
}
