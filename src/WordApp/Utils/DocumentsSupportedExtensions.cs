/*
 * Lists the document file extensions, each with a leading dot, from which the open-file dialog
 * builds its all-documents pattern.
 */
namespace WordApp.Utils
{
    public static class DocumentsSupportedExtensions
    {
        public static readonly string[] AllSupportedExtensions =
        {
            ".docx",
            ".doc",
            ".rtf",
            ".odt",
            ".txt",
            ".docm",
            ".dotx",
            ".dot",
            ".dotm",
            ".ott",
            ".pdf",
            ".pages"
        };

    }
}
