// Stands in for the native document engine: a point in twips.
namespace quarefen.MeasureTypes
{
    public partial class TwipsPoint
    {
    }
}
