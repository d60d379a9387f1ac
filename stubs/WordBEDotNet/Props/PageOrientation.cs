// Stands in for the native document engine: the orientation of a page.
namespace quarefen.wordbe
{
    public enum PageOrientation
    {
        Portrait,
        Landscape,
    }
}
