// Stands in for the native document engine: the counts of a document.
namespace quarefen.wordbe
{
    public partial class DocumentStatistic
    {
    }
}
