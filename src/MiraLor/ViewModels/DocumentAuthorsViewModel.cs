namespace MiraLor.ViewModels
{
    /// <summary>
    /// Keeps the list of a document's authors up to date with the document.
    /// </summary>
    public class DocumentAuthorsViewModel : ViewModelBase
    {
        private readonly OfficeDocumentViewModel document;

        public DocumentAuthorsViewModel(OfficeDocumentViewModel document)
        {
            this.document = document;
            DocumentAuthors = new DocumentAuthorList(document);
        }

        public DocumentAuthorList DocumentAuthors { get; }

        /// <summary>
        /// Reads the authors from the document again.
        /// </summary>
        public void RefreshDocumentAuthors()
        {
            DocumentAuthors.Reset(document.DocumentAuthors);
            NotifyPropertyChanged(nameof(DocumentAuthors));
        }
    }
}
