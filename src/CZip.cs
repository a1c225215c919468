using System.IO;
using Resco.IO.Zip;

namespace Pocket_Seller
{
    public class CZip
    {   
        /// <summary>
        /// Metoda tworzy pojedynczy plik spakowany                
        /// </summary>
        /// <param name="archiveName">nazwa pliku docelowego</param>
        /// <param name="fileName">nazwa pliku zrodlowego</param>
        public static void QuickZip(string archiveName, string fileName, ProgressDelegate progressDelegate)
        {            
            // The archive is created with FileShare.None, so the target file is locked until Close
            // runs; an exception before Close leaves it open.
            ZipArchive archive = new ZipArchive(archiveName, ZipArchiveMode.Create, FileShare.None);
            // The entry is added under an empty folder path, so the archive holds the file at its
            // root.
            archive.Add(fileName, "", true, progressDelegate);
            // Update writes the added entry to disk; CleanTemp then removes the temporary files
            // that step produced.
            archive.Update();
            archive.CleanTemp();
            archive.Close();
        }

        /// <summary>
        /// Metoda rozpakowuje plik spakowany
        /// </summary>
        /// <param name="archiveName">lokalizacja pliku spakowanego</param>
        /// <param name="fileWhere">katalog docelowy dla rozpakowanych plikow</param>        
        public static void QuickUnZip(string archiveName, string fileWhere, ProgressDelegate progressDelegate)
        {
            // Opened with FileShare.None, so the archive cannot be opened elsewhere while it is
            // being extracted.
            ZipArchive archive = new ZipArchive(archiveName, ZipArchiveMode.Open, FileShare.None);
            // Extracts everything from the archive root into fileWhere, keeping any subfolders.
            archive.Extract("\\", fileWhere, progressDelegate);
            archive.CleanTemp();
            archive.Close();
        }
    }
}
