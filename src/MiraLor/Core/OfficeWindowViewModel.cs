namespace MiraLor
{
    /// <summary>
    /// The view model of the application's window: the document it shows and the file commands.
    /// </summary>
    public abstract class OfficeWindowViewModel
    {
        protected OfficeWindowViewModel(IWindowViewModelParams windowViewModelParams)
        {
            Params = windowViewModelParams;
        }

        protected IWindowViewModelParams Params { get; }

        public OfficeDocumentViewModel Document { get; protected set; }

        public bool HasDocument => Document != null;

        protected abstract OfficeDocumentViewModel CreateDocumentViewModel(DocumentViewModelDependencies dependencies);
    }
}
