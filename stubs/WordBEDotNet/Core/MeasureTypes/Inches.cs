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

        public static implicit operator double(Inches inches)
        {
            return inches?.Value ?? 0;
        }

        /// <summary>
        /// Inches as whole twips, rounded.
        /// </summary>
        public static explicit operator Twips(Inches inches)
        {
            return inches == null ? null : new Twips((int)System.Math.Round(inches.Value * 1440.0));
        }
    }
}
