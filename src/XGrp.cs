namespace Pocket_Seller
{
    public class XGrp
    {
        /// <summary>
        /// Shared FGrp instance, created on first access to XGrp.
        /// </summary>
        public static Pocket_Seller.FGrp frm = new Pocket_Seller.FGrp();
    }
}
