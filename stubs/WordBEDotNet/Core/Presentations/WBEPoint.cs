// Stands in for the native document engine: a point in the engine's units.
namespace quarefen.wordbe
{
    public partial class WBEPoint
    {
        public WBEPoint(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float x { get; set; }

        public float y { get; set; }
    }
}
