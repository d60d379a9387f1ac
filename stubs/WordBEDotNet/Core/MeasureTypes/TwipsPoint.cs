// Stands in for the native document engine: a point in twips.
namespace quarefen.MeasureTypes
{
    public partial class TwipsPoint
    {
        public TwipsPoint(Twips x, Twips y)
        {
            this.x = x;
            this.y = y;
        }

        public Twips x { get; set; }

        public Twips y { get; set; }
    }
}
