// Stands in for the native document engine: a map of strings.
namespace quarefen.wordbe
{
    public partial class MapStringString : System.Collections.Generic.Dictionary<string, string>
    {
    }
}
