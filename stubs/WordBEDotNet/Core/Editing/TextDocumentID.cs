// Stands in for the native document engine: the text flows of a document.
namespace quarefen.wordbe
{
    public enum TextDocumentID
    {
        MAIN_TEXT_ID,
        COMMENTS_TEXT_ID,
        HEADER_FOOTER_TEXT_ID,
        TEXTBOX_TEXT_ID,
        FOOTNOTES_TEXT_ID,
        ENDNOTES_TEXT_ID
    }
}
