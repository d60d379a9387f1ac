/*
 * Export-to-PDF version of the print view model: it replaces the print-what choices with export
 * labels and packages the chosen pages and the markup flag.
 */
using System.Collections.Generic;
using MiraLor;
using MiraLor.Controls.FileMenuWindow.ViewModels;

namespace WordApp
{
    public class WordFileMenuExportToPdfViewModel : WordFileMenuPrintViewModel
    {
        public WordFileMenuExportToPdfViewModel()
        {
            List<PrintWhatItemViewModel> printWhatList = new List<PrintWhatItemViewModel>()
            {
                new(PrintWhatEnum.Pages, "ExportWhatAllPages", null),
                new(PrintWhatEnum.CurrentPage, "ExportWhatCurrentPage", null),
                new(PrintWhatEnum.CustomPrint, "ExportWhatCustomPrint", null),
            };
            this.PrintWhatList = printWhatList;
        }

        /// <summary>
        /// Combines the page list from the inherited GetPrintWhatPages with PrintMarkups into one
        /// ExportToPDFSettings object.
        /// </summary>
        public override object CreateExportToPdfParameter()
        {
            return new ExportToPDFSettings(this.GetPrintWhatPages(), this.PrintMarkups);
        }
    }
}
