// Stands in for the native document engine: a rectangle in float units.
namespace quarefen.wordbe
{
    public class RectF
    {
        public RectF(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        public float left { get; set; }

        public float top { get; set; }

        public float right { get; set; }

        public float bottom { get; set; }

        public float width()
        {
            return right - left;
        }

        public float height()
        {
            return bottom - top;
        }
    }
}
