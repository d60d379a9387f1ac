// Stands in for the native document engine: the id of a shape.
namespace quarefen.wordbe
{
    public partial class ShapeIdType
    {
        private readonly int _value;

        public ShapeIdType(int value)
        {
            _value = value;
        }

        public int getValue()
        {
            return _value;
        }
    }
}
