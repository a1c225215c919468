namespace Pocket_Seller
{
	/// <summary>
	/// Klasa singleton obiektu formularza zbierającego informacje.
	/// </summary>
	public class XZbr
	{
		/// <summary>
		/// Metoda inicjalizująca instancję obiektu.
		/// </summary>
		public XZbr()
		{}

		/// <summary>
		/// Referencja do obiektu formularza.
		/// </summary>
		public static FZbr frm = new FZbr();
	}
}
