// Stands in for the native document engine: a length in twips (1440 an inch).
namespace quarefen.MeasureTypes
{
    public partial class Twips
    {
        public Twips(int value)
        {
            Value = value;
        }

        public int Value { get; set; }
    }
}
