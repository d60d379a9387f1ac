using System.ComponentModel;
using MiraLor;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow.Info
{
    /// <summary>
    /// The Info page: the document's name, where it is, and its properties (size, pages, words,
    /// dates) as the document lists them.
    /// </summary>
    public class FileMenuInfoViewModel : ViewModelBase, IFileMenuPage
    {
        private string _title;
        private string _location;

        public BindingList<FileMenuInfoPropertyViewModel> Properties { get; } = new BindingList<FileMenuInfoPropertyViewModel>();

        public string Title
        {
            get { return _title; }
            private set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// The document's full path; null for a new document.
        /// </summary>
        public string Location
        {
            get { return _location; }
            private set { SetProperty(ref _location, value); }
        }

        public void OnActivated(IFileMenuItemParameters parameters)
        {
            OfficeDocumentViewModel document = MSApplication.Current?.WindowViewModel?.Document;
            Title = document?.Title;
            Location = document == null || document.IsNewFile ? null : document.LocalFilePath;

            Properties.Clear();
            document?.LoadDocumentProperties(Properties);
        }

        public void OnDeactivated()
        {
        }
    }
}
