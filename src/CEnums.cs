namespace Pocket_Seller
{
	/// <summary>
	/// Summary description for CEnums.
	/// </summary>
	public class CEnums
	{

		/// <summary>
		/// Window message numbers just above WM_USER (0x0400), one for each scanner event.
		/// </summary>
		public enum EnumScanner:uint
		{
			WM_INSERTED=0x0401,
			WM_REMOVED=0x0402,
			WM_SCANDATA=0x0403
		}

		public enum EnumProStatus
		{
			LIST=0,
			CHOOSE=1,
			NEW=2
		}

		public enum EnumOpStatus
		{
			ADD=0,
			EDIT=1,
			PREVIEW=2,
			DELETE=3
		}

		public enum EnumCena
		{
			NETTO=0,
			BRUTTO=1
		}
	}
	/// <summary>
	/// Typy dokumentów sprzedaży i zakupu (wartości kolumny Doc.DocTyp).
	/// </summary>
	public enum DocType
	{
		/// <summary>
		/// These numbers are stored in Doc.DocTyp, so renumbering changes saved documents.
		/// </summary>
		dtGFVA = 0,
		dtWZ = 1,
		dtZS = 2,
		dtGFVS = 3,
		dtPZ = 4
	}
}
