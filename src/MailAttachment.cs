/*
 * Holds an attachment's file name and its text encoding, which is the system default unless one is
 * given. Each constructor tries to open the file for reading and shows an error if that fails, but
 * it still keeps the name.
 */
using System.IO;
using System.Text;

namespace Pocket_Seller
{
	public class MailAttachment
	{
		private Encoding encoding;
		private string filename;
		
		public MailAttachment(string filename)
		{
			this.filename=filename;
			this.encoding=Encoding.Default;

			CheckFile(filename);
		}
		
		public MailAttachment(string filename, Encoding encoding)
		{
			this.filename=filename;
			this.encoding=encoding;

			CheckFile(filename);
		}

		public string Filename
		{
			get {return filename;}
		}

		public Encoding Encoding
		{
			get {return encoding;}
		}

		private void CheckFile(string filename)
		{
			try
			{
				File.Open(filename,FileMode.Open,FileAccess.Read,FileShare.Read).Close();
			}
			catch
			{
				CMessages.MessageError("Niepoprawny załącznik");
			}
		}
	}
}
