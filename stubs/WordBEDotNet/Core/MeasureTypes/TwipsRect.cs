// Stands in for the native document engine: a rectangle in twips.
namespace quarefen.MeasureTypes
{
    public partial class TwipsRect
    {
    }
}
