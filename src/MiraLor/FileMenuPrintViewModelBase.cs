using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;

namespace MiraLor
{
    /// <summary>
    /// What the print panels share: the printers installed and the one last used.
    /// </summary>
    public abstract class FileMenuPrintViewModelBase : ViewModelBase
    {
        private static string _lastUsedPrinterName;

        /// <summary>
        /// The printer chosen last on a print panel, or the system's default printer while none
        /// was chosen. Null when no printer is installed.
        /// </summary>
        public static string GetLastUsedPrinterName()
        {
            if (!string.IsNullOrEmpty(_lastUsedPrinterName))
            {
                return _lastUsedPrinterName;
            }

            try
            {
                using (var server = new LocalPrintServer())
                using (PrintQueue queue = server.DefaultPrintQueue)
                {
                    return queue?.FullName;
                }
            }
            catch (System.Exception)
            {
                // No print spooler here.
                return null;
            }
        }

        /// <summary>
        /// Asks the print spooler off the UI thread.
        /// </summary>
        public static Task<string> GetLastUsedPrinterNameAsync()
        {
            return Task.Run(() => GetLastUsedPrinterName());
        }

        /// <summary>
        /// Remembers the printer the user chose, for the next panel and the paper size menus.
        /// </summary>
        protected static void SetLastUsedPrinterName(string printerName)
        {
            _lastUsedPrinterName = printerName;
        }

        /// <summary>
        /// The names of the installed printers, local and connected; empty when there is no print
        /// spooler.
        /// </summary>
        protected static List<string> GetInstalledPrinterNames()
        {
            try
            {
                using (var server = new LocalPrintServer())
                {
                    return server.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections })
                        .Select(queue => queue.FullName)
                        .ToList();
                }
            }
            catch (System.Exception)
            {
                return new List<string>();
            }
        }
    }
}
