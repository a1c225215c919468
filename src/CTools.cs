/*
 * Holds static helpers for the rest of the program. They load scaled icons and bitmaps from
 * embedded resources, read or clear the selected row of a Resco AdvancedList, and normalize
 * decimal strings. They also build SQL text fragments, spell an amount in Polish words, list
 * storage cards and export documents. SaveFile and MailFile both render a document with CPrt, shut
 * it down, then write its sbExport buffer as code-page-1250 text to an .rtf file named after the
 * document number under COptions.PathExport. CenaSlownie splits an amount into złote and grosze
 * and joins GetSlownie's words with unit names inflected by GetZlotych and GetGroszy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using Resco.Controls.AdvancedList;
using Resco.IO.Zip;


namespace Pocket_Seller
{
	/// <summary>
	/// Klasa ogólnych narzędzi.
	/// </summary>
	public class CTools
	{
		/// <summary>
		/// Prefix of manifest resource names, which are looked up as
		/// "Pocket_Seller.&lt;name&gt;[32].&lt;ext&gt;".
		/// </summary>
		private const string assName = "Pocket_Seller";

		/// <summary>
		/// Metoda wyświetlająca klawiaturę programową.
		/// </summary>
		/// <param name="dwFlag">1 - wyświetl</param>
		[DllImport("coredll.dll")]
		public static extern void SipShowIM(uint dwFlag);

		/// <summary>
		/// Metoda zwracająca ikonę z zasobu.
		/// </summary>
		/// <param name="str">Nazwa ikony w zasobach.</param>
		/// <returns>Obrazek.</returns>
		public static System.Drawing.Icon GetIcon(string str)
		{
            // Any AppScale other than 1 selects the "32" variant, e.g. GetIcon("Ok") with AppScale
            // 2 loads "Pocket_Seller.Ok32.ico".
            string strScale = (COptions.AppScale == 1) ? "" : "32";
			System.Reflection.Assembly assembly = Assembly.GetExecutingAssembly();
			return new System.Drawing.Icon(assembly.GetManifestResourceStream(assName + "." + str + strScale + ".ico"));
		}

		/// <summary>
		/// Metoda zwracająca obrazek z zasobu.
		/// </summary>
		/// <param name="str">Nazwa obrazka w zasobach.</param>
		/// <returns>Obrazek.</returns>
		public static System.Drawing.Bitmap GetBitmap(string str)
		{
            string strScale = (COptions.AppScale == 1) ? "" : "32";
			System.Reflection.Assembly assembly = Assembly.GetExecutingAssembly();
			return new System.Drawing.Bitmap(assembly.GetManifestResourceStream(assName + "." + str + strScale + ".png"));
		}
		/// <summary>
		/// Metoda zwracająca wybrany element z listy.
		/// </summary>
		/// <param name="adv">Lista.</param>
		/// <returns>Wartość wybranego elementu.</returns>
		public static string GetKod(AdvancedList adv)
		{
			string temp = "";
			Resco.Controls.AdvancedList.Row row = adv.SelectedRow;
			if (row != null)
			{
                // The cell at index 1 of the selected row is returned with apostrophes doubled for
                // use in SQL literals; with no selection the result is an empty string.
                temp = GetProperString(row[ 1 ].ToString());
			}

			return temp;
		}
		/// <summary>
		/// Procedura odznaczająca element na podanej liście.
		/// </summary>
		/// <param name="adv">Lista.</param>
		public static void UnselectRow(AdvancedList adv)
		{
			Resco.Controls.AdvancedList.Row row = adv.SelectedRow;
			if (row != null)
			{
				row.Selected = false;
			}
		}

		public static string GetDecimalSeparator(string s)
		{
			string chDec = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
			// Both ',' and '.' become the current culture's currency decimal separator, so "1.5"
			// and "1,5" both convert under the current culture.
			return s.Replace(",", chDec).Replace(".", chDec);

		}

		public static string GetDecimalSql( string s)
		{
			// SQL literals need '.' as the separator, e.g. "12,50" becomes "12.50".
			return s.Replace(',', '.');
		}
		
		/// <summary>
		///  Zwraca wartość z przecinkiem zaokrągloną do dwóch miejsc po przecinku
		/// </summary>
		/// <param name="d"></param>
		/// <returns>wartość z przecinkiem zaokrągloną do dwóch miejsc po przecinku</returns>
		public static string GetDecimal(decimal d)
		{
            // "0.00" rounds to two places in the current culture, and any comma then becomes a
            // dot, e.g. 3.456 gives "3.46".
            return d.ToString("0.00").Replace(",",".");
		}

		public static decimal GetDecimal(string s)
		{
			decimal val = 0;
			// Any conversion failure, including empty or non-numeric text, leaves the result at 0.
			// A null argument also ends up as 0, because the Replace calls throw inside this try.
			try
			{
				val = Convert.ToDecimal( GetDecimalSeparator(s ));
			}
			catch
			{}
			return val;
		}

		public static string GetDecimalFormatted( string s)
		{
			return String.Format("{0:0.00}", GetDecimal(s));
		}

		public static string GetProperString( string s)
		{
			// Doubling apostrophes lets the value sit inside a single-quoted SQL string, e.g.
			// O'Neil becomes O''Neil.
			return s.Replace("'","''");
		}

		public static string GetSubstring( string s, int l)
		{
			if( s.Length > l)
			{
				s=s.Substring(0,l);
			}
			return s;
		}

		public static string GetBetweenDate( DateTime d1, DateTime d2)
		{
			// Covers whole days, from midnight of d1 to 23:59:59 of d2; style 120 tells SQL Server
			// to parse yyyy-mm-dd hh:mi:ss.
			return "BETWEEN CONVERT(DATETIME, '" + String.Format("{0:yyyy-MM-dd} 00:00:00",d1)  + "',120) AND CONVERT(DATETIME,'" + String.Format("{0:yyyy-MM-dd} 23:59:59",d2) + "',120)";
		}

		public static string GetDate( DateTime d1)
		{
			return "CONVERT(DATETIME, '" + String.Format("{0:yyyy-MM-dd} 00:00:00",d1)  + "',120)";
		}

		public static string GetVat()
		{
			// A stored Vat of -1 is counted as 0 in the expression.
			return "(CASE Pos.Vat WHEN -1 THEN 0 ELSE Pos.Vat END)";
		}
		public static string GetVatArt()
		{
			return "(CASE Art.Vat WHEN -1 THEN 0 ELSE Art.Vat END)";
        }
        
		/// <summary>
		/// Metoda zwracająca tekst wg zadanej kwoty (po polsku).
		/// </summary>
		/// <param name="cena">Kwota</param>
		/// <returns>Cena słownie</returns>
		public static string CenaSlownie(decimal cena)
		{
			// The sign is dropped and both parts are truncated, not rounded, e.g. -12.345 gives 12
			// złote and 34 grosze.
			cena = Math.Abs(cena);
			int zlote = (int)cena;
			int grosz = (int)((cena - zlote) * 100);

			return GetSlownie(zlote) + GetZlotych(zlote) + GetSlownie(grosz) + GetGroszy(grosz);
		}

		private static string GetZlotych(int cena)
		{
			char[] arr = cena.ToString().ToCharArray();
			Array.Reverse(arr, 0, arr.Length);

			// Exactly 1 gives "złoty". A last digit of 2 to 4 gives "złote" unless the tens digit
			// is 1, so 22 gives "złote" but 12 gives "złotych". Every other amount, including 0,
			// gives "złotych".
			if(cena == 1) return " złoty";
			if(int.Parse(arr[0].ToString()) > 1 && int.Parse(arr[0].ToString()) < 5)
			{
				int i = 0;
				if(arr.Length > 1)
				{
					i = int.Parse(arr[1].ToString());
				}
				if(i != 1) return " złote";
			}
			return " złotych";
		}

		private static string GetGroszy(int cena)
		{
			char[] arr = cena.ToString().ToCharArray();
			Array.Reverse(arr, 0, arr.Length);

			// Uses the same inflection rule as GetZlotych: 1 gives "grosz", 2 to 4 outside the
			// teens gives "grosze", and everything else gives "groszy".
			if(cena == 1) return " grosz";
			if(int.Parse(arr[0].ToString()) > 1 && int.Parse(arr[0].ToString()) < 5)
			{
				int i = 0;
				if(arr.Length > 1)
				{
					i = int.Parse(arr[1].ToString());
				}
				if(i != 1) return " grosze";
			}
			return " groszy";
		}

		/// <summary>
		/// Metoda konwertująca kwotę na tekst.
		/// </summary>
		/// <param name="cena">Kwota</param>
		/// <returns>Cena zapisana słownie</returns>
		private static string GetSlownie(int cena)
		{
			// Row 0 holds units, row 1 the teens, row 2 tens and row 3 hundreds. Entries left
			// unset are null and add nothing when concatenated.
			string[,] arr = new string[4,10];

			//* jednostki:
			arr[0,0] = " zero";
			arr[0,1] = " jeden";
			arr[0,2] = " dwa";
			arr[0,3] = " trzy";
			arr[0,4] = " cztery";
			arr[0,5] = " pięć";
			arr[0,6] = " sześć";
			arr[0,7] = " siedem";
			arr[0,8] = " osiem";
			arr[0,9] = " dziewięć";

			//* nastki:
			arr[1,0] = " dziesięć";
			arr[1,1] = " jedenaście";
			arr[1,2] = " dwanaście";
			arr[1,3] = " trzynaście";
			arr[1,4] = " czternaście";
			arr[1,5] = " piętnaście";
			arr[1,6] = " szesnaście";
			arr[1,7] = " siedemnaście";
			arr[1,8] = " osiemnaście";
			arr[1,9] = " dziewiętnaście";

			//* dziesiątki:
			//0,1 powyżej
			arr[2,2] = " dwadzieścia";
			arr[2,3] = " trzydzieści";
			arr[2,4] = " czterdzieści";
			arr[2,5] = " pięćdziesiąt";
			arr[2,6] = " sześćdziesiąt";
			arr[2,7] = " siedemdziesiąt";
			arr[2,8] = " osiemdziesiąt";
			arr[2,9] = " dziewięćdziesiąt";

			//* setki:
			//0 nic
			arr[3,1] = " sto";
			arr[3,2] = " dwieście";
			arr[3,3] = " trzysta";
			arr[3,4] = " czterysta";
			arr[3,5] = " pięćset";
			arr[3,6] = " sześćset";
			arr[3,7] = " siedemset";
			arr[3,8] = " osiemset";
			arr[3,9] = " dziewięćset";

			string kwota = "";
			char[] znaki = cena.ToString().ToCharArray();
			// Reversing the digits puts the 10^i place at index i; only six places have a case, so
			// digits from millions up are not spelled.
			Array.Reverse(znaki, 0, znaki.Length);

			if(cena > 0)
			{
				for(int i=0; i<znaki.Length; i++)
				{
					switch (i)
					{
							// Jednostki
						case 0:
							// The unit word is written only when the digit is nonzero and the tens
							// digit is not 1; teens come from case 1 instead.
							if(int.Parse(znaki[0].ToString()) > 0)
							{
								int nastki = 0;
								if(znaki.Length > 1)
								{
									nastki = int.Parse(znaki[1].ToString());
								}
								if(nastki != 1)
								{
									kwota = arr[0, int.Parse(znaki[i].ToString())];
								}
							}
							break;
							// Dziesiątki
						case 1:
							// A tens digit of 1 selects the teen word by the unit digit, e.g. 15
							// gives " piętnaście". Case 0 left kwota empty, so assigning loses
							// nothing.
							if(int.Parse(znaki[1].ToString()) == 1)
							{
								kwota = arr[1, int.Parse(znaki[0].ToString())];
							}
							else
							{
								kwota = arr[i+1,int.Parse(znaki[i].ToString())] + kwota;
							}
							break;
							// Setki
						case 2:
							kwota = arr[i+1, int.Parse(znaki[i].ToString())] + kwota;
							break;
							// Tysiące
						case 3:
							int j =0;
							int k =0;
							if(znaki.Length > 4)
							{
								j = int.Parse(znaki[4].ToString());
							}
							if(znaki.Length > 5)
							{
								k = int.Parse(znaki[5].ToString());
							}
							// A thousands digit of 2 to 4 without a ten-thousands 1 gives
							// "tysiące". Exactly one thousand (j and k both 0) gives "tysiąc", and
							// any other case gives "tysięcy". For 2500 the digits reversed are
							// 0,0,5,2, so case 2 gives " pięćset", then " tysiące", then " dwa".
							if(j != 1
								&& int.Parse(znaki[3].ToString()) > 1
								&& int.Parse(znaki[3].ToString()) < 5)
							{
								kwota = " tysiące" + kwota;
							}
							else
								if(j == 0 && k == 0 && int.Parse(znaki[3].ToString()) == 1)
							{
								kwota = " tysiąc" + kwota;
							}
							else
							{
								kwota = " tysięcy" + kwota;
							}
							if(int.Parse(znaki[3].ToString()) > 0)	// Jednostki
							{
								// With a ten-thousands digit of 1, case 4 spells the teen from the
								// thousands digit, so the unit word is skipped here.
								if(j != 1)
								{
									kwota = arr[0, int.Parse(znaki[3].ToString())] + kwota;
								}
							}
							break;
							// Dziesiątki tysięcy
						case 4:
							if(int.Parse(znaki[4].ToString()) == 1)
							{
								kwota = arr[1,int.Parse(znaki[3].ToString())] + kwota;
							}
							else
							{
								kwota = arr[2,int.Parse(znaki[4].ToString())] + kwota;
							}
							break;
							// Setki tysięcy
						case 5:
							kwota = arr[3, int.Parse(znaki[5].ToString())] + kwota;
							break;
					}
				}
			}
			else
			{
				// Reached only for 0, since CenaSlownie passes non-negative parts.
				kwota = arr[0,0];
			}
			return kwota;
		}

		/// <summary>
		/// Metoda tworząca tablicę dostępnych kart SD.
		/// </summary>
		/// <returns>Tablica karty SD</returns>
		public static string[] GetSDCards()
		{
			ArrayList arr = new ArrayList();

			DirectoryInfo di = new DirectoryInfo(@"\");
			FileSystemInfo[] fi = di.GetFileSystemInfos();
			for(int i=0; i<fi.Length; i++)
			{
				// Root entries carrying the Temporary attribute are collected, then trimmed of
				// backslashes, e.g. "\Storage Card" becomes "Storage Card".
				if((fi[i].Attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
				{
					arr.Add(fi[i].FullName);
				}
			}

			char[] charArray = new char[]{'\\'};
			string[] stringArray = new string[arr.Count];
			for(int i=0; i<(arr.Count); i++)
			{
				stringArray[i] = arr[i].ToString().Trim(charArray);
			}

			return stringArray;
		}

		public static string SaveFile( string nrDok,SaveFileDialog saveFileDialog)
		{
			CPrt prt = new CPrt( false,1);
			// A KP/KW is exported on this object, as MailFile does; PrintDoc would print it elsewhere.
			if ((nrDok.Substring(0, 2) == "KP") || (nrDok.Substring(0, 2) == "KW")) prt.PrintKpw(nrDok);
			else prt.PrintDoc(nrDok, 0);
			// sbExport is read after ShutDown, which fixes the order of calls here.
			prt.ShutDown();

            string sFile = COptions.PathExport + @"\" + nrDok.Replace('/', '_') + ".rtf";
            // Collapses the doubled backslash left when PathExport already ends with one; '/' in
            // the number becomes '_', e.g. FV/12/5 becomes FV_12_5.rtf.
            sFile = sFile.Replace(@"\\",@"\");
            saveFileDialog.FileName = sFile;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				sFile = saveFileDialog.FileName;
				if(File.Exists(sFile)) File.Delete(sFile);

                StreamWriter sw = new StreamWriter(sFile, false, System.Text.Encoding.GetEncoding(1250));
                sw.Write(prt.sbExport.ToString());
				sw.Close();
			}
			// When the dialog is cancelled, the suggested path is still returned but no file is
			// written.
			return sFile;
		}

		/// <summary>
		/// Metoda drukująca/eksportująca dokument.
		/// </summary>
		/// <param name="nrDok">Numer dokumentu</param>
		public static void MailFile(string nrDok, int typDok, string cstKod, ProgressDelegate ZipProgressDelegate)
		{
			CPrt prt = new CPrt( false,0);
			switch( typDok)
			{
				// Both cash document types go through PrintKpw; any other type uses PrintDocTxt.
				case (int)CBase.DOCUMENT_TYPE.DT_WKP:
				case (int)CBase.DOCUMENT_TYPE.DT_RKP: prt.PrintKpw(nrDok);break;
				default: prt.PrintDocTxt(nrDok);break;
			}
			prt.ShutDown();

            string sPath = COptions.PathExport + @"\";
			sPath = sPath.Replace(@"\\",@"\");
			if(!Directory.Exists(sPath)) Directory.CreateDirectory(sPath);
			
            string sFile = sPath + nrDok.Replace('/','_') ;
            string sFileRtf = sFile + ".rtf";
            string sFileZip = sFile + ".zip";

			// File.Move throws if the target exists, so any old file is removed first. The moved
			// file is then overwritten from sbExport, because the writer does not append.
			if(File.Exists(sFileRtf)) File.Delete(sFileRtf);
			File.Move( "\\output.prn",sFileRtf);

			StreamWriter sw = new StreamWriter(sFileRtf,false,System.Text.Encoding.GetEncoding(1250));
            sw.Write(prt.sbExport.ToString());
			sw.Close();

			string fileToSend="";

			// With Zip set to 1 the .rtf is packed into a .zip and deleted, and the .zip is sent;
			// otherwise the .rtf is sent.
			if( COptions.Zip == 1)
			{
				CZip.QuickZip( sFileZip, sFileRtf, ZipProgressDelegate);
				
				if( File.Exists( sFileRtf)) 
				{
					File.Delete(sFileRtf);
				}
				fileToSend=sFileZip;
			}
			else 
			{
				fileToSend=sFileRtf;
			}

			string email="";
			// If the lookup fails, email stays empty and the mail form still opens.
			try
			{
				email = CBase.GetRecordStr("SELECT Email FROM Cst WHERE Kod='"  + GetProperString(cstKod) + "'");
			}
			catch{}
			XEml.frm.LoadDoc( "Dokument nr: " + nrDok, fileToSend, email);
			XEml.frm.Show();
		}

		public static string GetExePath()
		{
			// The CodeBase URI is turned into a local path, and only its directory is returned.
			return Path.GetDirectoryName ( new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath );
		}
	}
}
