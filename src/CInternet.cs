/*
 * Returns true only when an HTTP request to a fixed web address gets a response with status 200
 * (OK). Any exception, such as no network or an error status, gives false.
 */
using System.Net;
using System.IO;

namespace Pocket_Seller
{
	/// <summary>
	/// Summary description for CInternet.
	/// </summary>
	internal class CInternet
	{
		public static bool CheckConnection()
		{
			bool bRet=false;
			
			System.Net.HttpWebRequest req =null;
			System.Net.HttpWebResponse resp = null;

			try 
				{

					req = (System.Net.HttpWebRequest) WebRequest.Create("http://www.vendor.example");
					resp =  (System.Net.HttpWebResponse) req.GetResponse();
					req.Abort();
					if (resp.StatusCode == HttpStatusCode.OK)
						bRet=true;
					resp.Close();

				}
			catch
			{
				bRet=false;
			}

			return(bRet);
			

		}
	}
}
