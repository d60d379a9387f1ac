// Stands in for the native document engine: a table of the document.
namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A table: its size and table properties. Its cells are the paragraphs whose Cell names it.
    /// </summary>
    internal sealed class TableRecord
    {
        public int Id;
        public int Rows;
        public int Columns;
        public PropertyStore Props = new PropertyStore();

        public TableRecord Clone()
        {
            TableRecord copy = (TableRecord)MemberwiseClone();
            copy.Props = Props.Clone();
            return copy;
        }
    }
}
