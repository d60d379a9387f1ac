// Stands in for the native document engine: a length in inches.
namespace quarefen.MeasureTypes
{
    public partial class Inches
    {
        public Inches(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        /// <summary>
        /// Twips as inches (1440 twips an inch).
        /// </summary>
        public static implicit operator Inches(Twips twips)
        {
            return twips == null ? null : new Inches(twips.Value / 1440.0);
        }
    }
}
