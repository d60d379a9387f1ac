// Stands in for the native document engine: the measure units.
namespace quarefen.MeasureTypes
{
    public enum UnitType
    {
        Twip,
        Inch,
        UnitTwip,
        UnitInch,
        UnitCentimeter,
        InchUnit,
        CentimeterUnit,
        MilimeterUnit,
        PointUnit
    }
}
