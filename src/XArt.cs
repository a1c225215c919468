namespace Pocket_Seller
{
	/// <summary>
	/// Summary description for XArt.
	/// </summary>
	public class XArt
	{
		/// <summary>
		/// One FArt form, created once and shared by the whole program.
		/// </summary>
		public static FArt frm=new FArt();

		public XArt()
		{
		}
	}
}
