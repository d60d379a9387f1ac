// Stands in for the native document engine: the color slots of a document theme, in the order the app sends custom theme colors.
namespace quarefen.wordbe
{
    public enum ThemeColorType
    {
        dark1,
        light1,
        dark2,
        light2,
        accent1,
        accent2,
        accent3,
        accent4,
        accent5,
        accent6,
        hyperlink,
        followedHyperlink,
        count,
        invalid,
    }
}
