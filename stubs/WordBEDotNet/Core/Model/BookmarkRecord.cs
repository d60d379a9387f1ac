// Stands in for the native document engine: a bookmark of the document.
namespace quarefen.wordbe.Model
{
    internal sealed class BookmarkRecord : RangeRecord
    {
        public string Name = "";
        public bool Hidden;
    }
}
