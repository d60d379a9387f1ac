// Stands in for the native document engine: why a document operation failed.
namespace quarefen.wordbe
{
    public enum WBEDocumentError
    {
        none,
        other,
        outOfMemory,
        outOfStorage,
        accessDenied,
        strictXMLError
    }
}
