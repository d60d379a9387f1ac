// Stands in for the native document engine: a length in inches.
namespace quarefen.MeasureTypes
{
    public partial class Inches
    {
    }
}
