// Stands in for the native document engine: the clipboard type names.
namespace quarefen.wordbe
{
    /// <summary>
    /// Constant MIME-type strings naming clipboard formats: standard text and image types plus
    /// three program-specific ones.
    /// </summary>
    internal static class NativeClipboardTypes
    {
        public const string PlainText = "text/plain";
        public const string Rtf = "text/rtf";
        public const string Html = "text/html";
        public const string Docx = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
        public const string Png = "image/png";
        public const string Jpeg = "image/jpeg";
        public const string Bmp = "image/bmp";
        public const string Gif = "image/gif";
        public const string Tiff = "image/tiff";
        public const string Emf = "image/x-emf";
        public const string DocumentId = "application/x-wordbe-document-id";
        public const string OnlyNonTextCharacters = "application/x-wordbe-only-non-text-characters";
        public const string Metadata = "application/x-wordbe-clipboard-metadata";
    }
}
