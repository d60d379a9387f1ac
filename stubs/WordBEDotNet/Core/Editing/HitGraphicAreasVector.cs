// Stands in for the native document engine: a list of the areas of a page.
namespace quarefen.wordbe
{
    public partial class HitGraphicAreasVector : System.Collections.Generic.List<HitGraphicArea>
    {
    }
}
