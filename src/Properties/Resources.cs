using System.Drawing;
using System.Reflection;

namespace Pocket_Seller.Properties
{
	/// <summary>
	/// Obrazki okna głównego (pusty obrazek zastępczy w miejscu brakującej grafiki).
	/// </summary>
	internal class Resources
	{
		private static Bitmap Get(string name)
		{
			return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Pocket_Seller.Properties." + name + ".png"));
		}

		internal static Bitmap Main_PPC { get { return Get("Main_PPC"); } }
		internal static Bitmap BMWizyty { get { return Get("BMWizyty"); } }
		internal static Bitmap BMTowary { get { return Get("BMTowary"); } }
		internal static Bitmap BMKlienci { get { return Get("BMKlienci"); } }
		internal static Bitmap BMZestawienia { get { return Get("BMZestawienia"); } }
		internal static Bitmap BMSynchronizacja { get { return Get("BMSynchronizacja"); } }
		internal static Bitmap BMUstawienia { get { return Get("BMUstawienia"); } }
		internal static Bitmap BMKalkulator { get { return Get("BMKalkulator"); } }
		internal static Bitmap BMMinimalizuj { get { return Get("BMMinimalizuj"); } }
		internal static Bitmap BMKoniec { get { return Get("BMKoniec"); } }
	}
}
