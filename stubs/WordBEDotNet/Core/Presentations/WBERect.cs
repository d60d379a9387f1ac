// Stands in for the native document engine: a rectangle in the engine's units.
namespace quarefen.wordbe
{
    public partial class WBERect
    {
        private readonly float _x;
        private readonly float _y;
        private readonly float _w;
        private readonly float _h;

        public WBERect(float x, float y, float w, float h)
        {
            _x = x;
            _y = y;
            _w = w;
            _h = h;
        }

        public float x()
        {
            return _x;
        }

        public float y()
        {
            return _y;
        }

        public float w()
        {
            return _w;
        }

        public float h()
        {
            return _h;
        }
    }
}
