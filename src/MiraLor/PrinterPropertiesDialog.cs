using System.Drawing.Printing;
using System.Threading.Tasks;

namespace MiraLor
{
    /// <summary>
    /// What a printer offers: its paper sizes and its paper sources (trays).
    /// </summary>
    public static class PrinterPropertiesDialog
    {
        /// <summary>
        /// The paper sizes of the named printer; a null or empty name means the printer last used.
        /// Returns null when no printer is installed or the printer cannot be read.
        /// </summary>
        public static PrinterSettings.PaperSizeCollection GetPaperSizes(string printerName)
        {
            PrinterSettings settings = GetPrinterSettings(printerName);
            return settings?.PaperSizes;
        }

        /// <summary>
        /// Reads the paper sizes off the UI thread, since asking a printer can take a while.
        /// </summary>
        public static Task<PrinterSettings.PaperSizeCollection> GetPaperSizesAsync(string printerName)
        {
            return Task.Run(() => GetPaperSizes(printerName));
        }

        /// <summary>
        /// The paper sources of the named printer; a null or empty name means the printer last
        /// used. Returns an empty list when no printer is installed or it cannot be read.
        /// </summary>
        public static PaperSource[] GetPaperSources(string printerName)
        {
            PrinterSettings settings = GetPrinterSettings(printerName);
            if (settings == null)
            {
                return new PaperSource[0];
            }

            var sources = new PaperSource[settings.PaperSources.Count];
            settings.PaperSources.CopyTo(sources, 0);
            return sources;
        }

        private static PrinterSettings GetPrinterSettings(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                printerName = FileMenuPrintViewModelBase.GetLastUsedPrinterName();
            }

            try
            {
                var settings = new PrinterSettings();
                if (!string.IsNullOrEmpty(printerName))
                {
                    settings.PrinterName = printerName;
                }

                return settings.IsValid ? settings : null;
            }
            catch (System.Exception)
            {
                // No print spooler, or a printer that went away.
                return null;
            }
        }
    }
}
