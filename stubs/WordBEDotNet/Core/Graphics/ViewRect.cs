// Stands in for the native document engine: a rectangle of the view in pixels.
namespace quarefen.wordbe
{
    public partial class ViewRect
    {
        internal ViewRect(float x, float y, float width, float height)
        {
            origin = new PointF(x, y);
            size = new SizeF(width, height);
        }

        public PointF origin { get; }

        public SizeF size { get; }
    }
}
