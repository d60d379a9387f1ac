// Stands in for the native document engine: the ids of the selected shapes.
namespace quarefen.wordbe
{
    public partial class ShapeIds : EngineVector<ShapeIdType>
    {
    }
}
