// Stands in for the native document engine: how the word at a cursor is found.
namespace quarefen.wordbe
{
    public class GetWordAtCursorParams
    {
        public GetWordAtCursorParams()
        {
        }
    }
}
