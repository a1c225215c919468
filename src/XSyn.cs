namespace Pocket_Seller
{
	/// <summary>
	/// Klasa singleton formularza synchronizacji.
	/// </summary>
	/// <remarks>
	/// Klasa singleton formularza synchronizacji.
	/// </remarks>
	public class XSyn
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public XSyn()
		{}

		/// <summary>
		/// Odniesienie do obiektu formularza synchronizacji.
		/// </summary>
		public static FSyn frm = new FSyn();
	}
}
