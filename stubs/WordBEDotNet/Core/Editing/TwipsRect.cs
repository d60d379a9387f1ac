// Stands in for the native document engine: a rectangle in twips (origin and size).
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    /// <summary>
    /// A rectangle in twips: its top-left corner and its size, both changeable in place.
    /// </summary>
    public partial class TwipsRect
    {
        public TwipsRect(TwipsPoint origin, TwipsSize size)
        {
            this.origin = origin;
            this.size = size;
        }

        public TwipsRect(int x, int y, int width, int height)
            : this(new TwipsPoint(new Twips(x), new Twips(y)), new TwipsSize(new Twips(width), new Twips(height)))
        {
        }

        public TwipsPoint origin { get; set; }

        public TwipsSize size { get; set; }
    }
}
