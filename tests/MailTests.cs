/*
 * Tests the program's mail path against SmtpSink, a local SMTP server on a background thread that
 * records every command line and every message body it receives. MailTests keeps one SmtpSink for
 * the whole class. Its constructor clears the recorded state and resets the sink's switches,
 * points the mail options at the loopback server and adds four customers, two of them without an
 * address. Tests either press the forms' toolbar handlers through reflection, or call
 * MailSmtp.Send directly with a built MailMessage. They then check the sink's RCPT commands,
 * whether AUTH LOGIN was sent, and the message text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Pocket_Seller;
using Resco.Controls.AdvancedList;
using Xunit;

namespace Pocket_Seller.Tests
{
	/// <summary>
	/// A small SMTP server on 127.0.0.1:25 (the port MailSmtp.Send uses) that accepts every
	/// command, AUTH LOGIN included, but a RCPT TO without an address, and keeps what it received
	/// (the message text read as UTF-8, its lines' added leading dots taken off). NoAuth makes it
	/// refuse AUTH LOGIN, as a server that offers no login; Silent makes it close each connection
	/// without a word.
	/// </summary>
	public class SmtpSink
	{
		/// <summary>
		/// Each received line is added here under lock(this), the same object the test constructor
		/// locks when it clears the lists.
		/// </summary>
		public readonly List<string> Commands = new List<string>();
		/// <summary>
		/// One entry per DATA section, with lines joined by "\n".
		/// </summary>
		public readonly List<string> Messages = new List<string>();
		public bool NoAuth, Silent;
		/// <summary>
		/// Port 25 on loopback only; the listener starts in the constructor, so a second SmtpSink
		/// in the same process could not bind.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 25);

		public SmtpSink()
		{
			listener.Start();
			Thread t = new Thread(Run);
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>
		/// Clients are accepted and served one at a time. An IOException from a dropped connection
		/// ends only that client, and the loop goes on to the next.
		/// </summary>
		void Run()
		{
			while (true)
				using (TcpClient client = listener.AcceptTcpClient())
					try { Serve(client.GetStream()); } catch (IOException) { }
		}

		static void Reply(Stream s, string text)
		{
			byte[] b = Encoding.ASCII.GetBytes(text + "\r\n");
			s.Write(b, 0, b.Length);
		}

		void Serve(NetworkStream s)
		{
			// Returning at once lets the using block in Run dispose the client, so the connection
			// closes before the greeting.
			if (Silent) return;
			StreamReader r = new StreamReader(s, Encoding.UTF8);
			Reply(s, "220 sink");
			int auth = 0;
			string line;
			while ((line = r.ReadLine()) != null)
			{
				lock (this) Commands.Add(line);
				// The auth countdown answers the two lines that follow AUTH LOGIN without looking
				// at them: 2 becomes 1 and asks for the next line, then 1 becomes 0 and accepts.
				if (auth > 0) Reply(s, --auth > 0 ? "334 UGFzc3dvcmQ6" : "235 ok");
				else if (line.Length == 0) continue;
				else if (line == "AUTH LOGIN" && NoAuth) Reply(s, "503 5.5.1 Error: authentication not enabled");
				else if (line == "AUTH LOGIN") { auth = 2; Reply(s, "334 VXNlcm5hbWU6"); }
				else if (line.StartsWith("RCPT TO:") && line.Substring(8).Trim().Length == 0) Reply(s, "501 5.1.3 Bad recipient address syntax");
				else if (line == "DATA")
				{
					Reply(s, "354 go");
					StringBuilder data = new StringBuilder();
					// Collects lines up to the lone "." and drops one leading dot, so a client's
					// doubled "..x" is stored as ".x".
					while ((line = r.ReadLine()) != ".")
						data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\n");
					lock (this) Messages.Add(data.ToString());
					Reply(s, "250 queued");
				}
				else if (line == "QUIT") { Reply(s, "221 bye"); return; }
				else Reply(s, "250 ok");
			}
		}
	}

	public class MailTests : ProgramTest
	{
		/// <summary>
		/// Static, so every test shares one listener and thread; the constructor's reset is what
		/// keeps the tests apart.
		/// </summary>
		static readonly SmtpSink Sink = new SmtpSink();
		static readonly string Export = Path.Combine(Path.GetTempPath(), "mail-tests");

		public MailTests()
		{
			// xUnit builds a new MailTests for each test, so this reset runs before every test.
			lock (Sink) { Sink.Commands.Clear(); Sink.Messages.Clear(); Sink.NoAuth = false; Sink.Silent = false; }
			COptions.MailSmtp = "127.0.0.1";
			COptions.MailFrom = "handlowiec@example.com";
			COptions.MailSign = "Pozdrawiam";
			COptions.PathExport = Export;
			// Four customers: two with an address, K3 with an empty one and K4 with NULL. The
			// contacts test expects only the first two.
			Cst("K1", "Zeta", "zeta@example.com");
			Cst("K2", "Alfa", "alfa@example.com");
			Cst("K3", "Beta", "");
			Cst("K4", "Gamma", null);
		}

		static void Cst(string kod, string nazwa, string email)
		{
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Cst (Kod, Nazwa, Email) VALUES (@k, @n, @e)");
			cmd.Parameters.AddWithValue("@k", kod);
			cmd.Parameters.AddWithValue("@n", nazwa);
			cmd.Parameters.AddWithValue("@e", (object)email ?? DBNull.Value);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Invokes the form's private click handler with button number index of the named toolbar,
		/// as a tap would.
		/// </summary>
		static void Press(Form form, string toolbar, string handler, int index)
		{
			ToolBar tbr = (ToolBar)Field(form, toolbar);
			form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(form, new object[] { tbr, new ToolBarButtonClickEventArgs(tbr.Buttons[index]) });
		}

		// The user's path: Mail on the document list, FEml opens with the customer's address and
		// the exported file, Send delivers it.
		[Theory]
		[InlineData(0, ".rtf", "{\\rtf1", "handlowiec", "haslo")]
		[InlineData(1, ".zip", "PK", "", "")]
		public void MailFromListDeliversTheDocumentToTheServer(int zip, string ext, string head, string user, string pass)
		{
			// Zip 0 is expected to give an .rtf attachment starting "{\rtf1", and 1 a .zip
			// starting "PK". An empty user must lead to no AUTH LOGIN.
			COptions.Zip = zip;
			COptions.MailUser = user;
			COptions.MailPass = pass;
			System.Data.SqlServerCe.SqlCeCommand cmd = CBase.GetSqlCmd("INSERT INTO Doc (DocTyp, DocNr, RokId, DocId, Usr, DocDta, Pos, DocReal, DocNa, PlTyp, PlTrm, Rabat, Cst, CstName, Uwagi, Brutto, Zaplata, Status) VALUES (1, @nr, 1, 1, 'U', @d, 0, 0, 0, 0, 0, 0, 'K1', 'Zeta', '', 0, 0, 0)");
			cmd.Parameters.AddWithValue("@nr", "FV/1/2024");
			cmd.Parameters.AddWithValue("@d", DateTime.Today);
			cmd.ExecuteNonQuery();

			FLst lst = XLst.frm;
			lst.PopulateList();
			AdvancedList adv = (AdvancedList)Field(lst, "advMain");
			adv.DataRows[0].Selected = true;
			Dialogs.Expect(DialogResult.Yes);
			Press(lst, "tbrMain", "tbarMain_ButtonClick", 4);

			FEml eml = XEml.frm;
			Assert.True(eml.Visible);
			Assert.Equal("zeta@example.com", eml.txtTo.Text);
			// The document number FV/1/2024 is expected to become the file name with each '/'
			// changed to '_'.
			Assert.Equal("FV_1_2024" + ext, ((Label)Field(eml, "lblFile")).Text);
			Dialogs.Expect(DialogResult.OK);
			Press(eml, "tbrMain", "tbrMain_ButtonClick", 0);

			Assert.Contains("Wiadomość została wysłana.", Dialogs.Seen);
			Assert.False(eml.Visible);
			Assert.Single(Sink.Messages);
			string mail = Sink.Messages[0];
			Assert.Contains("Subject: Dokument nr: FV/1/2024\n", mail);
			Assert.Contains("To: zeta@example.com\n", mail);
			Assert.Contains("Pozdrawiam", mail);
			Assert.Contains("RCPT TO: zeta@example.com", Sink.Commands);
			Assert.Equal(user.Length > 0, Sink.Commands.Contains("AUTH LOGIN"));
			// The attachment's base64 follows its headers after the blank line that comes after
			// the filename line.
			int at = mail.IndexOf("filename=FV_1_2024" + ext + "\n\n");
			Assert.True(at > 0, mail);
			// Splitting at blank lines takes the base64 block as element 1; its line breaks are
			// removed before decoding.
			string b64 = mail.Substring(at).Split(new string[] { "\n\n" }, StringSplitOptions.None)[1].Replace("\n", "");
			Assert.StartsWith(head, Encoding.GetEncoding(1250).GetString(Convert.FromBase64String(b64)));
		}

		// What the user writes arrives whole: Polish letters in the subject and the text, lines
		// that start with a dot, and a recipient list that ends with ';'.
		[Fact]
		public void PolishTextDotLinesAndTrailingSemicolonArriveWhole()
		{
			string file = Path.Combine(Path.GetTempPath(), "mail-tests.rtf");
			File.WriteAllText(file, "{\\rtf1}");
			FEml eml = XEml.frm;
			eml.LoadDoc("Zamówienie – część 1", file, "zeta@example.com;");
			((TextBox)Field(eml, "txtBody")).Text = "Proszę o zapłatę.\r\n.\r\n..kropki";
			eml.Show();
			Dialogs.Expect(DialogResult.OK);
			Press(eml, "tbrMain", "tbrMain_ButtonClick", 0);

			Assert.Contains("Wiadomość została wysłana.", Dialogs.Seen);
			// The trailing ';' must not produce a second, empty RCPT, which the sink would reject
			// with 501.
			Assert.Equal(new string[] { "RCPT TO: zeta@example.com" }, Sink.Commands.FindAll(c => c.StartsWith("RCPT")));
			string mail = Sink.Messages[0];
			// A non-ASCII subject is expected in the encoded-word form with base64 of its UTF-8
			// bytes.
			Assert.Contains("Subject: =?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("Zamówienie – część 1")) + "?=\n", mail);
			Assert.Contains("Content-Type: text/plain; charset=utf-8\n", mail);
			Assert.Contains("\nProszę o zapłatę.\n.\n..kropki\nPozdrawiam\n", mail);
		}

		static MailMessage Message()
		{
			MailMessage m = new MailMessage();
			m.From = "handlowiec@example.com";
			m.To = "zeta@example.com";
			m.Subject = "Raport";
			m.Body = "Treść";
			// Points Send at the sink for the tests that bypass FEml.
			MailSmtp.SmtpServer = "127.0.0.1";
			return m;
		}

		// Each Cc and Bcc address gets the mail, empty segments are skipped, no header names Bcc.
		[Fact]
		public void CcAndBccRecipientsGetTheMail()
		{
			MailMessage m = Message();
			m.Cc = "alfa@example.com;";
			m.Bcc = "szef@example.com;;biuro@example.com";
			Assert.True(MailSmtp.Send(m, "", ""));
			// Order checked: To, then Cc, then Bcc. The empty segment between ";;" is skipped.
			Assert.Equal(new string[] { "RCPT TO: zeta@example.com", "RCPT TO: alfa@example.com", "RCPT TO: szef@example.com", "RCPT TO: biuro@example.com" },
				Sink.Commands.FindAll(c => c.StartsWith("RCPT")));
			Assert.DoesNotContain("szef@", Sink.Messages[0]);
		}

		// A server that offers no login refuses AUTH LOGIN; the mail goes without one.
		[Fact]
		public void ServerWithoutLoginGetsTheMailWithoutOne()
		{
			// The sink answers AUTH LOGIN with 503. Send must still return true and deliver.
			Sink.NoAuth = true;
			Assert.True(MailSmtp.Send(Message(), "handlowiec", "haslo"));
			Assert.Contains("AUTH LOGIN", Sink.Commands);
			Assert.Single(Sink.Messages);
		}

		[Fact]
		public void ServerThatClosesWithoutAnsweringFailsTheSend()
		{
			Sink.Silent = true;
			bool sent = true;
			// Send runs on its own thread so that a wait on the silent server fails the Join after
			// 10 seconds instead of hanging the test run. sent starts as true, so only Send can
			// make it false.
			Thread t = new Thread(delegate () { sent = MailSmtp.Send(Message(), "", ""); });
			t.IsBackground = true;
			t.Start();
			Assert.True(t.Join(10000), "Send czeka bez końca");
			Assert.False(sent);
		}

		[Fact]
		public void ContactsListCustomersWithAddressAndOkFillsRecipient()
		{
			XEml.frm.LoadDoc("Dokument nr: X", "x.rtf", "");
			// Button 1 of FEml opens FAdr. Its list is expected to hold only customers with an
			// address, sorted by name.
			Press(XEml.frm, "tbrMain", "tbrMain_ButtonClick", 1);
			FAdr adr = XAdr.frm;
			Assert.True(adr.Visible);
			AdvancedList adv = (AdvancedList)Field(adr, "advMain");
			Assert.Equal(2, adv.DataRows.Count);
			Assert.Equal("Alfa", adv.DataRows[0]["FileAs"]);
			Assert.Equal("Zeta", adv.DataRows[1]["FileAs"]);

			adv.DataRows[1].Selected = true;
			Press(adr, "tbrMain", "tbrMain_ButtonClick", 0);
			Assert.Equal("zeta@example.com", XEml.frm.txtTo.Text);
			Assert.False(adr.Visible);
		}

		[Fact]
		public void SendWithoutRecipientSendsNothing()
		{
			string file = Path.Combine(Path.GetTempPath(), "mail-tests.rtf");
			File.WriteAllText(file, "{\\rtf1}");
			XEml.frm.LoadDoc("Dokument nr: X", file, "");
			XEml.frm.Show();
			Dialogs.Expect(DialogResult.OK);
			Press(XEml.frm, "tbrMain", "tbrMain_ButtonClick", 0);
			Assert.Contains("Podaj adres odbiorcy!", Dialogs.Seen);
			Assert.True(XEml.frm.Visible);
			// No command line reached the sink, so no SMTP exchange with a command took place.
			Assert.Empty(Sink.Commands);
			// Hides the shared form so it does not stay shown for later tests.
			XEml.frm.Hide();
		}
	}
}
