// Stands in for the native document engine: a paste the clipboard allows.
namespace quarefen.wordbe
{
    public partial class AvailablePasteType
    {
    }
}
