// Stands in for the native document engine: how a document is closed.
namespace quarefen.wordbe
{
    public enum WordDocumentCloseType
    {
        DONT_SAVE_CHANGES,
        SAVE_CHANGES
    }
}
