// Stands in for the native document engine: a point in the engine's units.
namespace quarefen.wordbe
{
    public partial class WBEPoint
    {
        private readonly float _x;
        private readonly float _y;

        public WBEPoint(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public float x()
        {
            return _x;
        }

        public float y()
        {
            return _y;
        }
    }
}
