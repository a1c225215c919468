namespace Pocket_Seller
{
    /// <summary>
    /// Holds one shared FAdr instance, created when the class is first used.
    /// </summary>
    public class XAdr
    {
        public XAdr() { }
        public static FAdr frm = new FAdr();
    }
}
