// Stands in for the native document engine: a length in points (20 twips a point).
namespace quarefen.MeasureTypes
{
    public partial class Points
    {
        public Points(float value)
        {
            Value = value;
        }

        public float Value { get; set; }
    }
}
