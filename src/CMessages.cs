using System.Windows.Forms;

namespace Pocket_Seller
{
	/// <summary>
	/// Komunikaty programu wyświetlane w oknach modalnych.
	/// </summary>
	public class CMessages
	{
		/// <summary>
		/// Every message first resets the wait cursor, so no box is shown under an hourglass.
		/// </summary>
		private static DialogResult Show(string str, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			Cursor.Current = Cursors.Default;
			return MessageBox.Show(str, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static void MessageOk(string str)
		{ Show(str, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); }

		public static void MessageError(string str)
		{ Show(str, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Hand); }

		public static DialogResult MessageYesNo(string str)
		{ return Show(str, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question); }

		public static DialogResult MessageDel()
		{ return MessageYesNo("Usunąć wybraną pozycję?"); }

		public static void MessageSelect()
		{ MessageOk("Wybierz pozycję!"); }

		public static void MessageSaved()
		{ MessageOk("Dokument został zapisany."); }

		public static DialogResult MessageWrongDelDoc()
		{ return MessageYesNo("Do dokumentu wystawiono dokumenty kasowe KP/KW, które również zostaną usunięte. Kontynuować?"); }
	}
}
