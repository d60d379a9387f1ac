// Stands in for the native document engine: a vector of table border infos.
namespace quarefen.wordbe
{
    public class TableBorderInfoVector : EngineVector<TableBorderInfo>
    {
        public TableBorderInfoVector()
        {
        }
    }
}
