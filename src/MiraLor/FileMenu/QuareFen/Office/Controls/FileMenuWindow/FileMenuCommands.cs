using System.Windows.Input;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// The file menu's commands that are not WPF's application commands. The main window
    /// handles them, like New, Open, Save and Save As.
    /// </summary>
    public static class FileMenuCommands
    {
        /// <summary>
        /// Exports the document to a PDF file the user picks; the parameter is what the export
        /// panel's CreateExportToPdfParameter returned.
        /// </summary>
        public static readonly RoutedUICommand ExportToPdf = new RoutedUICommand("Export to PDF", nameof(ExportToPdf), typeof(FileMenuCommands));
    }
}
