/*
 * Supplies the Word versions of the print and export-to-PDF pages of the file menu by overriding
 * the base creator's factory methods. Each method returns a new view or view model on every call.
 * Both preview controls are WordDocumentPrintPreview and differ only in the true or false passed
 * to its constructor. Both take as DataContext the document view model that is current when they
 * are created.
 */
extern alias MSO;
extern alias SSO;

using System.Windows;
using System.Windows.Controls;

namespace WordApp
{
    public class WordFactoryCreator : MiraLor.MSFactoryCreator
    {
        /// <summary>
        /// Read anew from App.GetWordDocument on each access rather than cached.
        /// </summary>
        public WordDocumentViewModel DocumentViewModel
        {
            get
            {
                return App.GetWordDocument();
            }
        }

        public override UIElement CreateFileMenuPrintSettingsView()
        {
            return new WordFileMenuPrintSettings();
        }

        public override MiraLor.FileMenuPrintViewModel CreateFileMenuPrintViewModel()
        {
            return new WordFileMenuPrintViewModel();
        }

        public override UserControl CreateFileMenuPrintPreview()
        {
            return new WordDocumentPrintPreview(true)
            {
                DataContext = DocumentViewModel,
            };
        }

        public override UIElement CreateFileMenuExportToPDFSettings()
        {
            return new WordFileMenuExportToPDFSettings();
        }

        public override MiraLor.FileMenuPrintViewModel CreateFileMenuExportToPDFSettingsViewModel()
        {
            return new WordFileMenuExportToPdfViewModel();
        }

        public override UserControl CreateFileMenuExportToPDFPreview()
        {
            return new WordDocumentPrintPreview(false)
            {
                DataContext = DocumentViewModel
            };
        }
    }
}
