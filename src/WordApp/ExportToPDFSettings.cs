/*
 * Holds the page ranges and the markup flag chosen for a PDF export; the export view model builds
 * it.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace WordApp
{
    public class ExportToPDFSettings
    {
        public List<PageRange> PageRanges;

        public bool PrintMarkups;

        public ExportToPDFSettings(List<PageRange> pageRanges, bool printMarkups)
        {
            PageRanges = pageRanges;
            PrintMarkups = printMarkups;
        }
    }
}
