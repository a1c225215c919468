// Stands in for the text printer of the printing library: every byte sent (Text, Char, CrLf)
// goes to the file "\output.prn", the name the program moves the printout from afterwards.
// SelectPort starts the file anew; ClosePort ends the writing.
using System.IO;
using System.Text;

namespace FieldSoftware.PrinterCE_NetCF
{
	public class AsciiCE
	{
		public enum ASCIIPORT { COM1, COM2, COM3, COM6, COM9, IRDA, Dial, GPRS, GPRS2, File, USB }

		// The same string the program uses, so it resolves to the same file (MONO_IOMAP).
		private const string PortFile = "\\output.prn";
		private bool open;
		private ASCIIPORT port;
		private string[] dialogTexts;

		public AsciiCE(string license)
		{
		}

		public void PrDialogBoxText(string title, string text, string cancel)
		{
			dialogTexts = new string[] { title, text, cancel };
		}

		public void SelectPort(ASCIIPORT port)
		{
			this.port = port;
			System.IO.File.WriteAllBytes(PortFile, new byte[0]);
			open = true;
		}

		// The program hands over its printer bytes decoded with the device's ANSI code page
		// (Windows-1250, which gives back every byte value), so encoding with it restores them.
		public void Text(string s)
		{
			Write(Encoding.GetEncoding(1250).GetBytes(s));
		}

		public void Char(char c)
		{
			Write(new byte[] { (byte)c });
		}

		public void CrLf()
		{
			Write(new byte[] { 13, 10 });
		}

		public void ClosePort()
		{
			open = false;
		}

		private void Write(byte[] b)
		{
			if (open)
			{
				using (FileStream fs = new FileStream(PortFile, FileMode.Append))
				{
					fs.Write(b, 0, b.Length);
				}
			}
		}
	}
}
