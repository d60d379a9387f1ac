// Stands in for the native document engine: one shape of an insert shapes gallery.
namespace quarefen.wordbe
{
    public class ShapeData
    {
        public ShapeData(ShapeType shapeType, string name, double widthToHeightRatio)
        {
            _shapeType = shapeType;
            _name = name;
            _widthToHeightRatio = widthToHeightRatio;
        }

        public ShapeType _shapeType { get; }

        public string _name { get; }

        public double _widthToHeightRatio { get; }
    }
}
