using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Pocket_Seller
{   public class CErr
    {
        /// <summary>
        /// Maps a SQL Server Compact native error number to a localized message, and for a corrupt
        /// or missing database offers a repair. Numbers with no case fall to the default branch,
        /// which shows the raw number and message.
        /// </summary>
        public static void ShowSqlErr(SqlCeException err)
        {
            // Resets the wait cursor first so the message box is not shown under an hourglass left
            // by the failed operation.
            Cursor.Current = Cursors.Default;

            switch (err.NativeError)
            {
                case 25016: //The index has already been created on table or view 'index name', or a primary key has been created on the tale.
                    ShowErrMsg("Ta pozycja już została wybrana!");
                    break;
                case 25017: //The file or database file is corrupted.
                    // Compacting runs only if the user answers Yes; on No the error is only
                    // dismissed.
                    if (CMessages.MessageYesNo("Uszkodzona baza danych! Defragmentować bazę danych?") == DialogResult.Yes)
                        CBase.Compact();
                    break;
                case 25035: //The operation could not be performed because OLE DB object 'table_name' was opened under transaction That transaction could have been aborted or committed.
                    ShowErrMsg("Inny program zablokował bazę danych. Zamknij inne aplikacje!");
                    break;
                case 25046: //The file '\data\store.cdb' could not be found or does not exist.
                    if (CMessages.MessageYesNo("Brak bazy danych! Utworzyć bazę danych?") == DialogResult.Yes)
                        CBase.CreateBase();
                    break;
                case 25501: //NULL not allowed
                    ShowErrMsg("Został wpisany zabroniony znak, np. znak apostrofu.");
                    break;
                case 28017: //The HTTP name could not be resolved.
                    ShowErrMsg("Niepoprawny adres URL. Sprawdź ustawienia.");
                    break;
                case 28037: //The connection to the server could not be established.
                    ShowErrMsg("Brak połączenia z serwerem IIS. Sprawdź ustawienia.");
                    break;
                // Gives the same forbidden-character message as 25501.
                case 25511:
                    ShowErrMsg("Został wpisany zabroniony znak, np. znak apostrofu.");
                    break;
                case 28558: //Database file '\database.sdf' already exists and cannot be overwritten.
                    ShowErrMsg("Nie można utworzyć nowej bazy. Baza o takiej nazwie już istnieje.");
                    break;
                case 28574: //(Internal) An unexpected error occurred when performing tracing operations
                    ShowErrMsg("Błąd wewnętrzny agenta SQL CE");
                    break;

                // Unknown errors show their native number so they can be reported.
                default:
                    ShowErrMsg("Krytyczny wyjątek nr: " + err.NativeError.ToString() + ". " + err.Message);
                    break;
            }
        }

        public static void ShowStdErr(Exception err)
        {
            // Resets the wait cursor before showing the message, as for database errors.
            Cursor.Current = Cursors.Default;
            ShowErrMsg(err.Message);
        }

        public static void ShowErrMsg(string str)
        {
            CMessages.MessageError(str);
        }
    }
}
