// Stands in for the native document engine: the shape galleries of the insert shapes menu, in menu order.
namespace quarefen.wordbe
{
    public enum WBEInsertShapesList
    {
        LineShapes,
        RectangeShapes,
        BasicShapes,
        BlockArrowShapes,
        EquationShapes,
        FlowchartShapes,
        StartsAndBannersShapes,
        CalloutShapes,
        OtherShapes,
    }
}
