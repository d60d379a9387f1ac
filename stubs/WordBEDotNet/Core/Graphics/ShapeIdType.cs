// Stands in for the native document engine: the id of a shape.
namespace quarefen.wordbe
{
    public partial class ShapeIdType
    {
        private readonly int _value;

        public ShapeIdType(uint value)
        {
            _value = (int)value;
        }

        public uint getValue()
        {
            return (uint)_value;
        }
    }
}
