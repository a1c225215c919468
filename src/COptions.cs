/*
 * Keeps the application's settings as public static fields with built-in defaults and copies them
 * to and from one registry key under the current-user root. LoadOptions reads each stored value
 * over its field, so the defaults only survive where nothing is stored or until it runs.
 * SaveDataOptions writes the bulk of the settings back, while SaveSyncDate, SaveDataLic and
 * SaveValidEnd each write a single value on their own. Every load and save opens the key with
 * CreateSubKey and closes it before returning. AppScale, IsWorking, SqlDataFileName, the Refresh
 * flags and DefaultFont are not touched by any of these methods and live only for the running
 * process. GetProductName and GetProductVer build display strings from the executing assembly's
 * version.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.Common;
using Utilities;

namespace Pocket_Seller
{
public class COptions
{
    public static int AppScale  = 1;
    public static bool IsWorking = false;
    /// <summary>
    /// Computed once, when the class is first used, from whatever CTools.GetExePath returns.
    /// </summary>
    public static string ApplicationPath = CTools.GetExePath();
    /// <summary>
    /// Static initializers run in textual order, so this depends on ApplicationPath being declared
    /// above it; if it moved higher, ApplicationPath would still be null and the result would be
    /// only the backslash and file name.
    /// </summary>
    public static string SqlDataFileName = COptions.ApplicationPath + "\\db.sdf";
    /// <summary>
    /// Defaults only: LoadOptions replaces both paths with stored values and SaveDataOptions writes
    /// them back.
    /// </summary>
    public static string PathBackup = "\\Storage Card\\Kopia\\Baza.zip";
    public static string PathExport = "\\My Documents\\Pocket Seller";
    public static string LogoFile = "";
    public static string AppName = "Pocket Seller STD";
    /// <summary>
    /// Default user code; any value LoadOptions reads for it is stripped to ASCII letters, digits
    /// and dots before use.
    /// </summary>
    public static string Usr = "P01";
    public static string UsrName = "Jan Kowalski";
    public static string SyncDate = "";
    public static bool Refresh = false;
    public static bool RefreshArt = true;
    public static bool RefreshCst = true;
    /// <summary>
    /// Persisted only through SaveDataLic, not through SaveDataOptions, although LoadOptions reads
    /// it with the rest.
    /// </summary>
    public static string Lic = "DEMO-DEMO-DEMO-DEMO";
    /// <summary>
    /// Not read from or written to the registry by this class.
    /// </summary>
    public static string Valid = "102";
    /// <summary>
    /// Read by LoadOptions but written only by SaveValidEnd.
    /// </summary>
    public static int ValidEnd = 0;
    public static int Doc = 0;
    public static int DocPay = 0;
    public static int DocTerm = 0;
    public static int DocRabat = 0;
    public static int DocReal = 0;
    public static int Battery = 1;
    public static int Memory = 1;
    public static int LoadLogo = 1;
    public static int ArtZero = 1;
    public static int SynZero = 1;
    public static int ArtCmb = 0;
    public static int CstCmb = 0;
    public static int ArtInStr = 0;
    public static int CstInStr = 0;
    public static int MagCtrl = 1;
    public static int MagZK = 0;
    public static int DocNrChange = 0;
    public static int Zip = 0;
    public static int HideKodTwr = 0;
    public static int HideIloscTwr = 0;

    public static int PrintLayout = 0;
    public static int PrintLoad = 1;
    public static int PrintPage = 0;
    public static int PrintType = 0;
    public static int PrintPort = 8;
    public static int PrintChar = 0;
    public static int PrintCopy = 0;
    public static int PrintInit = 0;
    public static int PrintFF = 0;
    public static int PrintWZ = 0;
    public static int PrtOrgKop = 0;
    public static int PrtOrgNo  = 0;
    public static int PrtTime   = 0;
    public static int PrtFast   = 0;
    public static int PrtRabat  = 1;
    public static string PrintUser = "";

    public static int BarCodeScanner = 0;
    public static int BarCodeAdd     = 0; 

    /// <summary>
    /// Counters start at 1, NrMonth at 0, until stored values are loaded; changes to them persist
    /// only when SaveDataOptions runs.
    /// </summary>
    public static int NrMonth = 0;
    public static int NrFV    = 1;
    public static int NrWZ    = 1;
    public static int NrZK    = 1;
    public static int NrSP    = 1;
    public static int NrKP    = 1;
    public static int NrKW    = 1;
    public static int NrFZ    = 1;
    public static int NrPW    = 1;
    public static int NrWW    = 1;

    public static string FrmNazwa = "Nazwa firmy";
    public static string FrmAdres1 = "Adres firmy";
    public static string FrmAdres2 = "Adres c.d.";
    public static string FrmNip = "Nip:";
    public static string FrmInfo1 = "";
    public static string FrmInfo2 = "";
    public static string FrmInfo3 = "";

    /// <summary>
    /// Mail settings stay empty strings until LoadOptions finds stored values for them.
    /// </summary>
    public static string MailSmtp = "";
    public static string MailFrom = "";
    public static string MailUser = "";
    public static string MailPass = "";
    public static string MailSign = "";
    public static string MailDefault = "";

    /// <summary>
    /// The single subkey every load and save method in this class opens; changing it makes all
    /// previously stored settings invisible to the program.
    /// </summary>
    private const string DefRegKey = "Software\\BELLAZA\\Pocket Seller STD";
    /// <summary>
    /// Not assigned anywhere in this class, so it stays null until set from outside.
    /// </summary>
    public  static Font DefaultFont;

    /// <summary>
    /// Registry value names here and in SaveDataOptions match the field names exactly, so renaming
    /// one on only one side makes the stored value unreachable. Each read passes the field's
    /// current value as the default argument.
    /// </summary>
    public static void LoadOptions() {
        Utilities.RegistryKey AppKey = Utilities.Registry.CurrentUser.CreateSubKey(DefRegKey);
        PathBackup =  AppKey.GetValue("PathBackup",  PathBackup).ToString();
        PathExport =  AppKey.GetValue("PathExport",  PathExport).ToString();
        LogoFile =    AppKey.GetValue("LogoFile",    LogoFile).ToString();
        Lic =         AppKey.GetValue("Lic",         Lic).ToString();
        // Convert.ToInt32 on an object turns null into 0 but throws FormatException for a
        // non-numeric string, which stops the load there and leaves every later field with its
        // earlier value.
        ValidEnd =    Convert.ToInt32(AppKey.GetValue("ValidEnd",    COptions.ValidEnd));
        Usr =         AppKey.GetValue("Usr",         Usr).ToString();
        // Keeps only ASCII letters, digits and dots; for example a stored "P-01 a" becomes "P01a".
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^A-Za-z0-9.]");
        Usr = reg.Replace(Usr, "");
        UsrName =     AppKey.GetValue("UsrName",     UsrName).ToString();
        Doc         = Convert.ToInt32(AppKey.GetValue("Doc",         Doc));
        DocPay      = Convert.ToInt32(AppKey.GetValue("DocPay",      DocPay));
        DocTerm     = Convert.ToInt32(AppKey.GetValue("DocTerm",     DocTerm));
        DocRabat    = Convert.ToInt32(AppKey.GetValue("DocRabat",    DocRabat));
        DocReal     = Convert.ToInt32(AppKey.GetValue("DocReal",     DocReal));
        Memory      = Convert.ToInt32(AppKey.GetValue("Memory",      Memory));
        Battery     = Convert.ToInt32(AppKey.GetValue("Battery",     Battery));
        ArtInStr    = Convert.ToInt32(AppKey.GetValue("ArtInStr",    ArtInStr));
        CstInStr    = Convert.ToInt32(AppKey.GetValue("CstInStr",    CstInStr));
        ArtZero     = Convert.ToInt32(AppKey.GetValue("ArtZero",     ArtZero));
        SynZero     = Convert.ToInt32(AppKey.GetValue("SynZero",     SynZero));
        ArtCmb      = Convert.ToInt32(AppKey.GetValue("ArtCmb",      ArtCmb));
        CstCmb      = Convert.ToInt32(AppKey.GetValue("CstCmb",      CstCmb));
        Zip         = Convert.ToInt32(AppKey.GetValue("Zip",         Zip));
        MagCtrl     = Convert.ToInt32(AppKey.GetValue("MagCtrl",     MagCtrl));
        MagZK       = Convert.ToInt32(AppKey.GetValue("MagZK",       MagZK));
        DocNrChange = Convert.ToInt32(AppKey.GetValue("DocNrChange", DocNrChange));
        HideKodTwr  = Convert.ToInt32(AppKey.GetValue("HideKodTwr",  HideKodTwr));
        HideIloscTwr= Convert.ToInt32(AppKey.GetValue("HideIloscTwr",HideIloscTwr));

        PrintLayout = Convert.ToInt32(AppKey.GetValue("PrintLayout", PrintLayout));
        PrintLoad   = Convert.ToInt32(AppKey.GetValue("PrintLoad",   PrintLoad));
        PrintPage   = Convert.ToInt32(AppKey.GetValue("PrintPage",   PrintPage));
        PrintType   = Convert.ToInt32(AppKey.GetValue("PrintType",   PrintType));
        PrintPort   = Convert.ToInt32(AppKey.GetValue("PrintPort",   PrintPort));
        PrintChar   = Convert.ToInt32(AppKey.GetValue("PrintChar",   PrintChar));
        PrintCopy   = Convert.ToInt32(AppKey.GetValue("PrintCopy",   PrintCopy));
        PrintInit   = Convert.ToInt32(AppKey.GetValue("PrintInit",   PrintInit));
        PrintWZ     = Convert.ToInt32(AppKey.GetValue("PrintWZ",     PrintWZ));
        PrtOrgKop   = Convert.ToInt32(AppKey.GetValue("PrtOrgKop",   PrtOrgKop));
        PrtOrgNo    = Convert.ToInt32(AppKey.GetValue("PrtOrgNo",    PrtOrgNo));
        PrtTime     = Convert.ToInt32(AppKey.GetValue("PrtTime",     PrtTime));
        PrtFast     = Convert.ToInt32(AppKey.GetValue("PrtFast",     PrtFast));
        PrtRabat    = Convert.ToInt32(AppKey.GetValue("PrtRabat",    PrtRabat));
        // Read as a string, unlike the numeric print settings around it.
        PrintUser   = AppKey.GetValue("PrintUser",   PrintUser).ToString();

        BarCodeScanner   = Convert.ToInt32(AppKey.GetValue("BarCodeScanner",   BarCodeScanner));
        BarCodeAdd       = Convert.ToInt32(AppKey.GetValue("BarCodeAdd",       BarCodeAdd));

        NrMonth     = Convert.ToInt32(AppKey.GetValue("NrMonth",    NrMonth));
        NrFV        = Convert.ToInt32(AppKey.GetValue("NrFV",    NrFV));
        NrWZ        = Convert.ToInt32(AppKey.GetValue("NrWZ",    NrWZ));
        NrZK        = Convert.ToInt32(AppKey.GetValue("NrZK",    NrZK));
        NrSP        = Convert.ToInt32(AppKey.GetValue("NrSP",    NrSP));
        NrKP        = Convert.ToInt32(AppKey.GetValue("NrKP",    NrKP));
        NrKW        = Convert.ToInt32(AppKey.GetValue("NrKW",    NrKW));
        NrFZ        = Convert.ToInt32(AppKey.GetValue("NrFZ",    NrFZ));
        NrPW        = Convert.ToInt32(AppKey.GetValue("NrPW",    NrPW));
        NrWW        = Convert.ToInt32(AppKey.GetValue("NrWW",    NrWW));

        FrmNazwa    = AppKey.GetValue("FrmNazwa",FrmNazwa).ToString();
        FrmAdres1   = AppKey.GetValue("FrmAdres1",FrmAdres1).ToString();
        FrmAdres2   = AppKey.GetValue("FrmAdres2",FrmAdres2).ToString();
        FrmNip      = AppKey.GetValue("FrmNip",FrmNip).ToString();
        FrmInfo1    = AppKey.GetValue("FrmInfo1",FrmInfo1).ToString();
        FrmInfo2    = AppKey.GetValue("FrmInfo2",FrmInfo2).ToString();
        FrmInfo3    = AppKey.GetValue("FrmInfo3",FrmInfo3).ToString();

        // Read with the other settings but written back only by SaveSyncDate.
        SyncDate    = AppKey.GetValue("SyncDate",SyncDate).ToString();

        MailSmtp    = AppKey.GetValue("MailSmtp",  MailSmtp).ToString();
        MailFrom    = AppKey.GetValue("MailFrom",  MailFrom).ToString();
        MailUser    = AppKey.GetValue("MailUser",  MailUser).ToString();
        MailPass    = AppKey.GetValue("MailPass",  MailPass).ToString();
        MailSign    = AppKey.GetValue("MailSign",  MailSign).ToString();
        MailDefault = AppKey.GetValue("MailDefault", MailDefault).ToString();
        AppKey.Close();
    }
// ------------------------------------------------------------------------ 

    public static void SaveSyncDate() {
        // Writes just SyncDate, so other stored values are left as they were.
        Utilities.RegistryKey AppKey = Utilities.Registry.CurrentUser.CreateSubKey(DefRegKey);
        AppKey.SetValue("SyncDate", SyncDate);
        AppKey.Close();
    }

    public static void SaveDataOptions () { 
        // Writes every value LoadOptions reads except Lic, ValidEnd and SyncDate, which need their
        // own save calls or their in-memory changes are lost.
        Utilities.RegistryKey AppKey = Utilities.Registry.CurrentUser.CreateSubKey(DefRegKey);
        AppKey.SetValue("PathBackup", PathBackup);
        AppKey.SetValue("PathExport", PathExport);
        AppKey.SetValue("LogoFile", LogoFile);
        // Stored as held in memory without the filter LoadOptions applies, so "P 01" is saved as
        // "P 01" and becomes "P01" on the next load.
        AppKey.SetValue("Usr", Usr);
        AppKey.SetValue("UsrName", UsrName);
        AppKey.SetValue("Doc", Doc);
        AppKey.SetValue("DocPay", DocPay);
        AppKey.SetValue("DocTerm", DocTerm);
        AppKey.SetValue("DocRabat", DocRabat);
        AppKey.SetValue("DocReal", DocReal);
        AppKey.SetValue("Memory", Memory);
        AppKey.SetValue("Battery", Battery);
        AppKey.SetValue("ArtInStr", ArtInStr);
        AppKey.SetValue("CstInStr", CstInStr);
        AppKey.SetValue("ArtZero", ArtZero);
        AppKey.SetValue("SynZero", SynZero);
        AppKey.SetValue("ArtCmb", ArtCmb);
        AppKey.SetValue("CstCmb", CstCmb);
        AppKey.SetValue("Zip", Zip);
        AppKey.SetValue("MagCtrl", MagCtrl);
        AppKey.SetValue("MagZK", MagZK);
        AppKey.SetValue("DocNrChange", DocNrChange);
        AppKey.SetValue("HideKodTwr", HideKodTwr);
        AppKey.SetValue("HideIloscTwr", HideIloscTwr);

        AppKey.SetValue("PrintLayout", PrintLayout);
        AppKey.SetValue("PrintLoad", PrintLoad);
        AppKey.SetValue("PrintPage", PrintPage);
        AppKey.SetValue("PrintType", PrintType);
        AppKey.SetValue("PrintPort", PrintPort);
        AppKey.SetValue("PrintChar", PrintChar);
        AppKey.SetValue("PrintCopy", PrintCopy);
        AppKey.SetValue("PrintInit", PrintInit);
        AppKey.SetValue("PrintWZ",   PrintWZ);
        AppKey.SetValue("PrtOrgKop", PrtOrgKop);
        AppKey.SetValue("PrtOrgNo",  PrtOrgNo);
        AppKey.SetValue("PrtTime",   PrtTime);
        AppKey.SetValue("PrtFast",   PrtFast);
        AppKey.SetValue("PrtRabat",  PrtRabat);
        AppKey.SetValue("PrintUser", PrintUser);

        AppKey.SetValue("BarCodeScanner", BarCodeScanner);
        AppKey.SetValue("BarCodeAdd",     BarCodeAdd);

        AppKey.SetValue("NrMonth", NrMonth);
        AppKey.SetValue("NrFV", NrFV);
        AppKey.SetValue("NrWZ", NrWZ);
        AppKey.SetValue("NrZK", NrZK);
        AppKey.SetValue("NrSP", NrSP);
        AppKey.SetValue("NrKP", NrKP);
        AppKey.SetValue("NrKW",  NrKW);
        AppKey.SetValue("NrFZ",  NrFZ);
        AppKey.SetValue("NrPW",  NrPW);
        AppKey.SetValue("NrWW",  NrWW);

        AppKey.SetValue("FrmNazwa",  FrmNazwa);
        AppKey.SetValue("FrmAdres1", FrmAdres1);
        AppKey.SetValue("FrmAdres2", FrmAdres2);
        AppKey.SetValue("FrmNip",    FrmNip);
        AppKey.SetValue("FrmInfo1",  FrmInfo1);
        AppKey.SetValue("FrmInfo2",  FrmInfo2);
        AppKey.SetValue("FrmInfo3",  FrmInfo3);

        AppKey.SetValue("MailSmtp",   MailSmtp);
        AppKey.SetValue("MailFrom",   MailFrom);
        AppKey.SetValue("MailUser",   MailUser);
        AppKey.SetValue("MailPass",   MailPass);
        AppKey.SetValue("MailSign",   MailSign);
        AppKey.SetValue("MailDefault",MailDefault);
        AppKey.Close();
    }

    public static void SaveDataLic () {
        Utilities.RegistryKey AppKey = Utilities.Registry.CurrentUser.CreateSubKey(DefRegKey);
        // The only place Lic is written to the registry.
        AppKey.SetValue("Lic", Lic);
        AppKey.Close();
    }

    public static void SaveValidEnd () {
        Utilities.RegistryKey AppKey = Utilities.Registry.CurrentUser.CreateSubKey(DefRegKey);
        // The only place ValidEnd is written; LoadOptions reads it back through Convert.ToInt32.
        AppKey.SetValue("ValidEnd", ValidEnd);
        AppKey.Close();
    }

// ------------------------------------------------------------------------ 
    public static void SaveOnExit () {
    }

    /// <summary>
    /// True once the key holds at least one value of any kind, so a single SaveSyncDate is enough
    /// to count as populated. CreateSubKey also creates the key if it is missing.
    /// </summary>
    public static bool IsPopulated() {
        Utilities.RegistryKey AppKey = Utilities.Registry.CurrentUser.CreateSubKey(DefRegKey);
        int count = AppKey.ValueCount;
        AppKey.Close();
        if (count > 0) return true;
        else return false;
    }

    /// <summary>
    /// Short form: the assembly name followed by its version.
    /// </summary>
    public static  string GetProductName() {
        return GetProductName(false);
    }

    public static string GetProductName(bool flgFull) {
        Assembly myAssembly = Assembly.GetExecutingAssembly();
        AssemblyName name = myAssembly.GetName();
        string prodname = "";
        if(flgFull){
            prodname = "Wersja: " + name.Version.Major.ToString() + "." +
                                            name.Version.Minor.ToString()  + "." +
                                            name.Version.Build.ToString();
        } else {
            prodname = name.Name + " " +
                                name.Version.Major.ToString() + "." +
                                name.Version.Minor.ToString()  + "." +
                                name.Version.Build.ToString();
        }
        return prodname;
    }
// -------------------------------------------------------------------------
    public static  string GetProductVer() {
        Assembly myAssembly = Assembly.GetExecutingAssembly();
        AssemblyName name = myAssembly.GetName();
        return name.Version.Major.ToString() + "." +
                                 name.Version.Minor.ToString()  + "." +
                                 name.Version.Build.ToString();
    }
}
}
