using System;
using System.Windows.Forms;

namespace Pocket_Seller
{
	public class FEml : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox txtTo = new System.Windows.Forms.TextBox();

		public FEml()
		{
		}

		public void LoadDoc(string subject, string file, string email)
		{
		}
	}
}
