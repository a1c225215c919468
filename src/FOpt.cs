using System;
using System.Windows.Forms;

namespace Pocket_Seller
{
	public class FOpt : System.Windows.Forms.Form
	{
		public FOpt()
		{
		}

		public void LoadDoc()
		{
		}
	}
}
