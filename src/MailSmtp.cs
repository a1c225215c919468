/*
 * Sends one mail over a raw TCP socket by speaking SMTP directly. Send resolves SmtpServer,
 * connects, and then goes through the greeting, HELO, optional AUTH LOGIN, MAIL From, one RCPT TO
 * per address, DATA and QUIT. Commands go out as ASCII through Senddata, and each reply goes to
 * Check_Response, which compares its three-digit code with the expected RESPONSE value. The first
 * mismatch closes the socket and Send returns false. Headers and body are built in a StringBuilder
 * and sent in one call in the body's encoding. SmtpServer must be set before Send.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace Pocket_Seller
{
    public class MailSmtp
    {
        /// <summary>
        /// Reply codes the server must send at each step of the exchange; any other code aborts the
        /// send, except in reply to AUTH LOGIN (a refusal sends the mail without a login) or QUIT.
        /// </summary>
        private enum RESPONSE
        {
            CONNECT_SUCCESS = 220,
            GENERIC_SUCCESS = 250,
            DATA_SUCCESS    = 354,
            QUIT_SUCCESS    = 221,
            AUTH_SUCCESS    = 334,
            USER_SUCCESS    = 235
        }

        /// <summary>
        /// The host name or address is shared by all callers and resolved again on every Send.
        /// </summary>
        public static string SmtpServer;

        /// <summary>
        /// Sends the three login lines without reading any reply. It returns false only when a send
        /// throws.
        /// </summary>
        private static bool AuthLogin(Socket socket, string usrName, string password)
        {
            try
            {
                Senddata(socket,"AUTH LOGIN");                
                Senddata(socket,ToBase64(usrName));
                Senddata(socket,ToBase64(password));                
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Encodes the ASCII bytes as base64, the form AUTH LOGIN uses for credentials. For
        /// example, "user" becomes "dXNlcg==".
        /// </summary>
        private static string ToBase64(string data)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return Convert.ToBase64String(enc.GetBytes(data));
        }

        public static bool Send(MailMessage message, string usrName, string password)
        {
            // Port 25 is the standard SMTP port.
            return Send(message, usrName, password, 25);
        }

        public static bool Send(MailMessage message, string usrName, string password, int port)
        {
            IPHostEntry host;
            IPEndPoint endPoint;
            Socket socket;

            // Only the first resolved address is tried. A name that does not resolve makes
            // GetHostEntry throw out of Send instead of returning false.
            host = Dns.GetHostEntry(SmtpServer);
            endPoint = new IPEndPoint(host.AddressList[0], port);            
            socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            if (usrName.Length > 0 && password.Length > 0)
                AuthLogin(socket,usrName,password);

            socket.Connect(endPoint);
            if (!Check_Response(socket, RESPONSE.CONNECT_SUCCESS))
            {
                socket.Close();
                return false;
            }

            // The greeting names this device by its own host name.
            Senddata(socket, string.Format("HELO {0}\r\n", Dns.GetHostName()));
            if (!Check_Response(socket, RESPONSE.GENERIC_SUCCESS))
            {
                socket.Close();
                return false;
            }

            // Authentication runs only with a user name and password, as for the call above; a
            // server that refuses AUTH LOGIN (it offers no login) gets the mail without one.
            if (usrName.Length > 0 && password.Length > 0)
            {
                Senddata(socket, "AUTH LOGIN\r\n");
                if (Check_Response(socket, RESPONSE.AUTH_SUCCESS))
                {
                    Senddata(socket, ToBase64(usrName) + "\r\n");
                    if (!Check_Response(socket, RESPONSE.AUTH_SUCCESS))
                    {
                        socket.Close();
                        return false;
                    }

                    Senddata(socket, ToBase64(password) + "\r\n");
                    if (!Check_Response(socket, RESPONSE.USER_SUCCESS))
                    {
                        socket.Close();
                        return false;
                    }
                }
            }

            // The sender address is inserted exactly as given, with no angle brackets added.
            Senddata(socket, string.Format("MAIL From: {0}\r\n", message.From));
            if (!Check_Response(socket, RESPONSE.GENERIC_SUCCESS))
            {
                socket.Close();
                return false;
            }

            // Recipients are separated by ';'. An empty or trailing segment is skipped, so
            // "a@x;b@y;" gives two RCPT TO commands.
            string[] arrTo = message.To.Split(';');

            foreach (string To in arrTo)
            {
                if (To.Trim().Length == 0)
                    continue;
                Senddata(socket, string.Format("RCPT TO: {0}\r\n", To));
                if (!Check_Response(socket, RESPONSE.GENERIC_SUCCESS))
                {
                    socket.Close();
                    return false;
                }
            }

            // Cc and Bcc recipients get the mail alike; no header names the Bcc ones. A null list
            // is skipped, and so are empty segments, as for To.
            if (message.Cc != null || message.Bcc != null)
            {
                // Joining the two lists with ';' lets one split handle both. A null side turns
                // into an empty segment, which the loop skips.
                string[] arrCc = (message.Cc + ";" + message.Bcc).Split(';');

                foreach (string Cc in arrCc)
                {
                    if (Cc.Trim().Length == 0)
                        continue;
                    Senddata(socket, string.Format("RCPT TO: {0}\r\n", Cc));
                    if (!Check_Response(socket, RESPONSE.GENERIC_SUCCESS))
                    {
                        socket.Close();
                        return false;
                    }
                }
            }

            StringBuilder str = new StringBuilder();
            str.Append("From: " + message.From + "\r\n");

            // The To header repeats every segment joined by commas, so "a@x;b@y" becomes "To:
            // a@x,b@y".
            string[] arrCopyTo = message.To.Split(';');

            str.Append("To: ");

            for (int f = 0; f < arrCopyTo.Length; f++)
            {
                str.Append((f > 0) ? "," : "");
                str.Append(arrCopyTo[f]);
            }

            str.Append("\r\n");

            if (message.Cc != null)
            {
                string[] arrCc = message.Cc.Split(';');

                str.Append("Cc: ");

                for (int f = 0; f < arrCc.Length; f++)
                {
                    str.Append((f > 0) ? "," : "");
                    str.Append(arrCc[f]);
                }

                str.Append("\r\n");
            }

            str.Append("Date: ");
            
            // The invariant culture, named by the empty string, gives English day and month names
            // whatever the device language.
            str.Append(String.Format(new System.Globalization.CultureInfo(""), "{0:ddd, d MMM yyyy HH:mm:ss zzz}", DateTime.Now));

            str.Append("\r\n");

            // The text goes in the body's encoding, UTF-8 when none is set. A subject with letters
            // beyond ASCII (more bytes than characters) goes as an encoded word (RFC 2047) in it.
            Encoding encoding = message.BodyEncoding != null ? message.BodyEncoding : Encoding.UTF8;
            string subject = message.Subject;
            // The test always counts UTF-8 bytes, whatever the body encoding. For example, "café"
            // has 4 characters but 5 bytes, so it gets encoded.
            if (Encoding.UTF8.GetByteCount(subject) != subject.Length)
                subject = "=?" + encoding.WebName + "?B?" + Convert.ToBase64String(encoding.GetBytes(subject)) + "?=";
            str.Append("Subject: " + subject + "\r\n");
            str.Append("X-Mailer: MailSmtp v1\r\n");

            string body = message.Body;
            // The body always ends in CRLF so that the terminating dot later starts a line of its
            // own.
            if (!body.EndsWith("\r\n"))
                body += "\r\n";

            // Without attachments the body is sent as plain text, with headers naming its charset.
            if (message.Attachments.Count > 0)
            {
                str.Append("MIME-Version: 1.0\r\n");
                str.Append("Content-Type: multipart/mixed; boundary=unique-boundary-1\r\n");
                str.Append("\r\n");
                str.Append("This is a multi-part message in MIME format.\r\n");

                StringBuilder tmp = new StringBuilder();
                tmp.Append("--unique-boundary-1\r\n");
                tmp.Append("Content-Type: text/plain; charset=" + encoding.WebName + "\r\n");
                tmp.Append("Content-Transfer-Encoding: 8bit\r\n");
                tmp.Append("\r\n");
                tmp.Append(body + "\r\n");
                tmp.Append("\r\n");

                foreach (object item in message.Attachments)
                {
                    MailAttachment attachment = item as MailAttachment;
                    if (attachment != null)
                    {
                        // Only the file's name, without its folder, goes into the attachment
                        // headers.
                        FileInfo fileInfo = new FileInfo(attachment.Filename);

                        tmp.Append("--unique-boundary-1\r\n");
                        tmp.Append("Content-Type: application/octet-stream; file=" + fileInfo.Name + "\r\n");
                        tmp.Append("Content-Transfer-Encoding: base64\r\n");
                        tmp.Append("Content-Disposition: attachment; filename=" + fileInfo.Name + "\r\n");
                        tmp.Append("\r\n");

                        // The whole file is read into memory in one Read call before being
                        // encoded.
                        FileStream fs = fileInfo.OpenRead();
                        byte[] data = new Byte[fs.Length];
                        fs.Read(data, 0, (int)fs.Length);
                        fs.Close();

                        string StrBase64 = Convert.ToBase64String(data, 0, data.Length);

                        // Each pass takes 100 characters, or whatever is left when fewer remain.
                        // For example, 250 characters give lines of 100, 100 and 50.
                        for (int pos = 0; pos < StrBase64.Length; )
                        {
                            int count = 100;

                            if ((StrBase64.Length - (pos + count)) < 0)
                                count = (StrBase64.Length - (pos));

                            tmp.Append(StrBase64.Substring(pos, count));
                            tmp.Append("\r\n");
                            pos = pos + count;
                        }
                        tmp.Append("\r\n");
                    }
                }

                // With attachments, the body sent becomes the complete multipart text built in
                // tmp.
                body = tmp.ToString();
            }
            else
                str.Append("MIME-Version: 1.0\r\nContent-Type: text/plain; charset=" + encoding.WebName + "\r\nContent-Transfer-Encoding: 8bit\r\n");
            
            // The DATA reply must be 354 before any headers or body are sent.
            Senddata(socket, "DATA\r\n");
            if (!Check_Response(socket, RESPONSE.DATA_SUCCESS))
            {
                socket.Close();
                return false;
            }

            str.Append("\r\n");
            // A line holding only "." ends the message data, so each body line that starts with
            // "." gets one more, which the server takes off again.
            if (body.StartsWith("."))
                body = "." + body;
            str.Append(body.Replace("\n.", "\n.."));
            // Because the body ends in CRLF, this dot forms the end-of-data line.
            str.Append(".\r\n");
            str.Append("\r\n");
            str.Append("\r\n");

            // Headers and body are encoded together in the body encoding, unlike the commands,
            // which Senddata sends as ASCII.
            byte[] msg_bytes = encoding.GetBytes(str.ToString());
            socket.Send(msg_bytes, 0, msg_bytes.Length, SocketFlags.None);
            if (!Check_Response(socket, RESPONSE.GENERIC_SUCCESS))
            {
                socket.Close();
                return false;
            }

            Senddata(socket, "QUIT\r\n");
            // The reply to QUIT is read but does not change the result, since the server has
            // already accepted the mail.
            Check_Response(socket, RESPONSE.QUIT_SUCCESS);
            socket.Close();
            return true;
        }

        /// <summary>
        /// Encodes as ASCII; each caller adds its own CRLF.
        /// </summary>
        private static void Senddata(Socket s, string msg)
        {
            byte[] msg_bytes = Encoding.ASCII.GetBytes(msg);
            s.Send(msg_bytes, 0, msg_bytes.Length, SocketFlags.None);            
        }

        /// <summary>
        /// Reads whatever has arrived, up to the 1024-byte buffer, and takes the first three
        /// characters as the reply code. For example, "250 OK" gives 250.
        /// </summary>
        private static bool Check_Response(Socket s, RESPONSE response_expected)
        {
            byte[] RecvBytes = new byte[1024];

            // Waits up to 100 seconds for the reply; a server that stays silent that long, or that
            // closed the connection (readable with nothing to read), fails the step.
            int waited = 0;
            while (s.Available == 0)
            {
                if (waited >= 100000 || (s.Poll(0, SelectMode.SelectRead) && s.Available == 0))
                    return false;
                Thread.Sleep(100);
                waited += 100;
            }
                        
            s.Receive(RecvBytes, 0, s.Available, SocketFlags.None);

            // The whole buffer is decoded, but only its first three characters are used.
            string sRecvBytes = Encoding.ASCII.GetString(RecvBytes, 0, RecvBytes.Length);

            // A reply that does not start with three digits makes Convert.ToInt32 throw, and the
            // exception propagates out of Send.
            int response = Convert.ToInt32(sRecvBytes.Substring(0, 3));

            if (response != (int)response_expected)
            {
                return false;
            }
            return true;
        }
    }
}
