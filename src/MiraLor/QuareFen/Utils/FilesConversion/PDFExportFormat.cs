namespace QuareFen.Utils.FilesConversion
{
    /// <summary>
    /// How a PDF file is converted into a document.
    /// </summary>
    public enum PDFExportFormat
    {
        /// <summary>
        /// The text flows as in a document, rather than keeping each page's exact layout.
        /// </summary>
        Reflow
    }
}
