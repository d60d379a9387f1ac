// Stands in for the native document engine: the measure units.
namespace quarefen.MeasureTypes
{
    /// <summary>
    /// The measure units. The program names some under two spellings; they share one value, so
    /// a unit set under one reads back equal under the other.
    /// </summary>
    public enum UnitType
    {
        Twip = 0,
        UnitTwip = Twip,
        InchUnit = 1,
        Inch = InchUnit,
        UnitInch = InchUnit,
        CentimeterUnit = 2,
        UnitCentimeter = CentimeterUnit,
        MilimeterUnit = 3,
        PointUnit = 4
    }
}
