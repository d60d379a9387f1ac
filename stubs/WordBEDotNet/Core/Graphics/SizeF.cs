// Stands in for the native document engine: a size of floats.
namespace quarefen.wordbe
{
    public partial class SizeF
    {
        public SizeF(float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public float width { get; set; }

        public float height { get; set; }
    }
}
