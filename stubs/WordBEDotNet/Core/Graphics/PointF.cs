// Stands in for the native document engine: a point of floats.
namespace quarefen.wordbe
{
    public partial class PointF
    {
        public PointF(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float x { get; set; }

        public float y { get; set; }
    }
}
