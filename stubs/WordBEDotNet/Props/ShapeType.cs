// Stands in for the native document engine: declared here, members follow.
namespace quarefen.wordbe
{
    public enum ShapeType
    {
        UnknownShapeType,
        StraightConnector1,
        BentConnector3,
        CurvedConnector3,
        FreehandDraw,
    }
}
