// Stands in for the native document engine: the special zoom levels.
namespace quarefen.wordbe
{
    public enum ZoomType
    {
        unspecified,
        free,
        fitWidth,
        fitPage,
        fitTwoPages,
    }
}
