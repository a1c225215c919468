// Stand-in for the maker's update server (update.txt, the web service ServiceMain.asmx with
// GetUpdateInfoExt, and the update zips), as one small HTTP server. It is reached as the maker's
// host through an HTTP proxy setting pointing at it, e.g. http_proxy=http://127.0.0.1:8080.
//   mono UpdateServer.exe <folder with update-<version>.zip files> [port, default 8080]
// The newest update is the zip whose name carries the highest version, e.g. update-1.2.0.zip.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace UpdateServer
{
	public class Server
	{
		const string Tns = "http://tempuri.org/";
		const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
		readonly HttpListener listener = new HttpListener();
		readonly string folder;

		public static void Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: mono UpdateServer.exe <folder> [port]");
				Environment.Exit(2);
			}
			int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
			new Server(args[0], port);
			Console.WriteLine("Update server on port {0}, updates from {1}", port, Path.GetFullPath(args[0]));
			Thread.Sleep(Timeout.Infinite);
		}

		public Server(string folder, int port)
		{
			this.folder = folder;
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(ctx); }
				catch (Exception ex) { Console.Error.WriteLine(ex); }
				finally { ctx.Response.Close(); }
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			// Through a proxy the request carries the maker's host name; the addresses handed out
			// keep it, so they go the same way.
			string host = "http://" + ctx.Request.Headers["Host"];
			string path = ctx.Request.Url.AbsolutePath;
			Console.WriteLine("{0} {1}", ctx.Request.HttpMethod, ctx.Request.Url);
			if (ctx.Request.HttpMethod == "POST" && path.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase))
				Soap(ctx, host);
			else if (path.EndsWith("/update.txt", StringComparison.OrdinalIgnoreCase))
				Send(ctx, "text/plain", Encoding.ASCII.GetBytes(host + "/update/ServiceMain.asmx"));
			else if (path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) && File.Exists(Path.Combine(folder, Path.GetFileName(path))))
				Send(ctx, "application/zip", File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(path))));
			else if (path == "/")
				Send(ctx, "text/plain", Encoding.ASCII.GetBytes("OK"));
			else
				ctx.Response.StatusCode = 404;
		}

		static void Send(HttpListenerContext ctx, string type, byte[] body)
		{
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// GetUpdateInfoExt, SOAP 1.1 document/literal wrapped: the request's Ver is compared with the
		/// newest zip's version, the answer is an UpdateInfo (Url, IsAvaible, NewVersion).
		/// </summary>
		void Soap(HttpListenerContext ctx, string host)
		{
			XmlDocument req = new XmlDocument();
			req.Load(ctx.Request.InputStream);
			XmlNamespaceManager ns = new XmlNamespaceManager(req.NameTable);
			ns.AddNamespace("s", SoapNs);
			ns.AddNamespace("t", Tns);
			XmlNode call = req.SelectSingleNode("/s:Envelope/s:Body/t:GetUpdateInfoExt", ns);
			if (call == null)
			{
				Fault(ctx, "Nieznana metoda");
				return;
			}
			XmlNode verNode = call.SelectSingleNode("t:Ver", ns);
			Version ver = ParseVersion(verNode != null ? verNode.InnerText : "");
			if (ver == null)
			{
				Fault(ctx, "Nieprawidłowa wersja");
				return;
			}

			string newest = null;
			Version newestVer = null;
			foreach (string file in Directory.GetFiles(folder, "*.zip"))
			{
				Match m = Regex.Match(Path.GetFileName(file), @"(\d+(\.\d+){1,3})\.zip$", RegexOptions.IgnoreCase);
				Version v = m.Success ? ParseVersion(m.Groups[1].Value) : null;
				if (v != null && (newestVer == null || v > newestVer))
				{
					newestVer = v;
					newest = Path.GetFileName(file);
				}
			}
			bool available = newestVer != null && newestVer > ver;

			MemoryStream body = new MemoryStream();
			XmlWriter w = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) });
			w.WriteStartElement("soap", "Envelope", SoapNs);
			w.WriteStartElement("soap", "Body", SoapNs);
			w.WriteStartElement("GetUpdateInfoExtResponse", Tns);
			w.WriteStartElement("GetUpdateInfoExtResult", Tns);
			w.WriteElementString("Url", Tns, available ? host + "/update/" + Uri.EscapeDataString(newest) : "");
			w.WriteElementString("IsAvaible", Tns, available ? "true" : "false");
			w.WriteElementString("NewVersion", Tns, available ? newestVer.ToString() : "");
			w.WriteEndDocument();
			w.Close();
			Send(ctx, "text/xml; charset=utf-8", body.ToArray());
		}

		static void Fault(HttpListenerContext ctx, string text)
		{
			ctx.Response.StatusCode = 500;
			string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body><soap:Fault>"
				+ "<faultcode>soap:Client</faultcode><faultstring>" + SecurityElementEscape(text) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
			Send(ctx, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(xml));
		}

		static string SecurityElementEscape(string s)
		{
			return System.Security.SecurityElement.Escape(s);
		}

		static Version ParseVersion(string s)
		{
			try { return new Version(s.Trim()); }
			catch (Exception) { return null; }
		}
	}
}
