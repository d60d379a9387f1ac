// Stands in for the native document engine: a length in device pixels.
namespace quarefen.MeasureTypes
{
    public partial class Pixels
    {
        public Pixels(float value)
        {
            Value = value;
        }

        public float Value { get; set; }
    }
}
