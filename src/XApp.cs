/*
 * Each holder class keeps one form in a static field, created on first use, so all callers share
 * that instance.
 */
namespace Pocket_Seller
{
    public class XRoz
    {
        public XRoz()
        { }

        public static FRoz frm = new FRoz();
    }

    public class XLst
    {
        public XLst()
        { }

        public static FLst frm = new FLst();
    }

    public class XCstMore
    {
        public XCstMore()
        { }

        public static FCstMore frm = new FCstMore();
    }
}
