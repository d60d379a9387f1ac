// Stands in for the native document engine: how a hit test treats table borders and page areas.
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    /// <summary>
    /// How near a table border (twips) a hit counts as on it, and the page areas a hit may land
    /// in (all when null).
    /// </summary>
    public class CursorHitParams
    {
        public CursorHitParams(Twips tableBorderHitTolerance, HitGraphicAreasVector validAreas = null)
        {
            TableBorderHitTolerance = tableBorderHitTolerance?.Value ?? 0;
            ValidAreas = validAreas;
        }

        internal int TableBorderHitTolerance { get; }

        internal HitGraphicAreasVector ValidAreas { get; }
    }
}
