/*
 * Sends a document file as an e-mail attachment through the SMTP settings kept in COptions.
 * LoadDoc stores the file path and fills the fields, and Send later reads that path together with
 * the recipient, subject and body. The toolbar sends the message, opens the contacts form or hides
 * this form. The form is hidden rather than closed, so LoadDoc must run before each reuse to
 * replace what the previous document left behind.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Pocket_Seller
{
	/// <summary>
	/// Sends a document by e-mail: the recipient, the subject, a message and the attached file.
	/// The instance is hidden, never closed, so the same form is loaded again with LoadDoc.
	/// </summary>
	public class FEml : System.Windows.Forms.Form
	{
		/// <summary>
		/// Full path of the attachment, set by LoadDoc and read by Send. The label shows only the
		/// name part.
		/// </summary>
		private string fileName = "";

		private System.Windows.Forms.ToolBar tbrMain;
		private System.Windows.Forms.ToolBarButton tbrSend;
		private System.Windows.Forms.ToolBarButton tbrAdr;
		private System.Windows.Forms.ToolBarButton tbrClose;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Public, so code outside this form can read or set the recipient.
		/// </summary>
		public System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtBody;

		private void InitializeComponent()
		{
			this.tbrMain = new System.Windows.Forms.ToolBar();
			this.tbrSend = new System.Windows.Forms.ToolBarButton();
			this.tbrAdr = new System.Windows.Forms.ToolBarButton();
			this.tbrClose = new System.Windows.Forms.ToolBarButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtSubject = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lblFile = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtBody = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbrMain
			// 
			this.tbrMain.Buttons.Add(this.tbrSend);
			this.tbrMain.Buttons.Add(this.tbrAdr);
			this.tbrMain.Buttons.Add(this.tbrClose);
			this.tbrMain.Name = "tbrMain";
			this.tbrMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.txtTo);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.txtSubject);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.lblFile);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 88);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.Text = "Do:";
			// 
			// txtTo
			// 
			this.txtTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtTo.Location = new System.Drawing.Point(63, 3);
			this.txtTo.Name = "txtTo";
			this.txtTo.Size = new System.Drawing.Size(174, 19);
			this.txtTo.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(3, 27);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 16);
			this.label2.Text = "Temat:";
			// 
			// txtSubject
			// 
			this.txtSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtSubject.Location = new System.Drawing.Point(63, 25);
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.Size = new System.Drawing.Size(174, 19);
			this.txtSubject.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(3, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 16);
			this.label3.Text = "Załącznik:";
			// 
			// lblFile
			// 
			this.lblFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
			this.lblFile.Location = new System.Drawing.Point(63, 49);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(174, 16);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(3, 70);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 16);
			this.label4.Text = "Treść:";
			// 
			// txtBody
			// 
			this.txtBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular);
			this.txtBody.Location = new System.Drawing.Point(0, 88);
			this.txtBody.Multiline = true;
			this.txtBody.Name = "txtBody";
			this.txtBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtBody.Size = new System.Drawing.Size(240, 180);
			this.txtBody.TabIndex = 2;
			// 
			// FEml
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtBody);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbrMain);
			this.Name = "FEml";
			this.Text = "Ładowanie...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FEml_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public FEml()
		{
			InitializeComponent();

			// A 240-pixel-wide client means scale 1; any other width means scale 2 and 32x32 icons.
			int scale = (ClientSize.Width == 240) ? 1 : 2;
			// The scale is stored in COptions.AppScale, where other code can read it.
			COptions.AppScale = scale;
			ImageList imageList = new ImageList();
			if (scale == 2)
			{
				imageList.ImageSize = new System.Drawing.Size(32, 32);
			}
			// Icons are added in toolbar button order, so image indexes 0 to 2 match the buttons.
			imageList.Images.Add(CTools.GetIcon("BMail"));
			imageList.Images.Add(CTools.GetIcon("BKnt"));
			imageList.Images.Add(CTools.GetIcon("BCancel"));
			tbrMain.ImageList = imageList;
			tbrSend.ImageIndex = 0;
			tbrAdr.ImageIndex = 1;
			tbrClose.ImageIndex = 2;
		}

		/// <summary>
		/// Fills the message for a document: the subject, the recipient (may be empty) and the file
		/// to attach, shown by its name.
		/// </summary>
		public void LoadDoc(string subject, string file, string email)
		{
			this.Text = "E-mail";
			fileName = file;
			txtTo.Text = email;
			txtSubject.Text = subject;
			// The body is cleared because the reused instance would otherwise keep the previous
			// message.
			txtBody.Text = "";
			lblFile.Text = Path.GetFileName(file);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Sends the message with the attachment through the server set in the options and closes
		/// the form when the server accepted it.
		/// </summary>
		private void Send()
		{
			// A recipient made only of spaces counts as empty.
			if (txtTo.Text.Trim().Length == 0)
			{
				CMessages.MessageOk("Podaj adres odbiorcy!");
				return;
			}

			// Whichever message follows, CMessages.Show resets this cursor before the box appears.
			Cursor.Current = Cursors.WaitCursor;
			bool sent = false;
			try
			{
				MailMessage message = new MailMessage();
				message.From = COptions.MailFrom;
				message.To = txtTo.Text.Trim();
				message.Subject = txtSubject.Text;
				// The signature goes on its own line. For example, a body of "Dzień dobry" and a
				// signature of "Pozdrawiam" give "Dzień dobry\r\nPozdrawiam".
				message.Body = txtBody.Text + "\r\n" + COptions.MailSign;
				message.Attachments.Add(new MailAttachment(fileName));

				MailSmtp.SmtpServer = COptions.MailSmtp;
				sent = MailSmtp.Send(message, COptions.MailUser, COptions.MailPass);
			}
			catch
			{
				// An exception is treated like a refused send. The form then stays open with the
				// entries kept, so the user can try again.
				sent = false;
			}

			if (sent)
			{
				CMessages.MessageOk("Wiadomość została wysłana.");
				Hide();
			}
			else
			{
				CMessages.MessageError("Błąd podczas wysyłania!");
			}
		}

		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The index follows the order the buttons were added: 0 send, 1 contacts, 2 close.
			switch (tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0:
					Send();
					break;
				case 1:
					// The contacts form is shown without blocking, above this one.
					XAdr.frm.LoadDoc(0);
					XAdr.frm.Show();
					break;
				case 2:
					Hide();
					break;
			}
		}

		private void FEml_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close keeps the instance alive for the next document.
			e.Cancel = true;
			Hide();
		}
	}
}
