// Stands in for the native document engine: how a hit test treats table borders and page areas.
namespace quarefen.wordbe
{
    public class CursorHitParams
    {
        public CursorHitParams(int tableBorderHitToleranceTwips, HitGraphicAreasVector validAreas = null)
        {
            TableBorderHitTolerance = tableBorderHitToleranceTwips;
            ValidAreas = validAreas;
        }

        internal int TableBorderHitTolerance { get; }

        internal HitGraphicAreasVector ValidAreas { get; }
    }
}
