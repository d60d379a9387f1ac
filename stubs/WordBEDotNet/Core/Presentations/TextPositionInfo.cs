// Stands in for the native document engine: where a piece of text lies in its rectangle.
using System.Windows;

namespace quarefen.wordbe
{
    /// <summary>
    /// The box of one line's part of a text range, in twips of its rectangle.
    /// </summary>
    public partial class TextPositionInfo
    {
        private readonly Rect _rect;

        internal TextPositionInfo(Rect rect)
        {
            _rect = rect;
        }

        public Rect getRect()
        {
            return _rect;
        }
    }
}
