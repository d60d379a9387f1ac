// Stands in for the native document engine: how a paste is made.
namespace quarefen.wordbe
{
    public partial class PasteType
    {
        public PasteType(PasteFormatType formatType, PasteListType listType, PasteTableType tableType, string mimeType)
        {
            FormatType = formatType;
            ListType = listType;
            TableType = tableType;
            MimeType = mimeType;
        }

        internal readonly PasteFormatType FormatType;
        internal readonly PasteListType ListType;
        internal readonly PasteTableType TableType;
        internal readonly string MimeType;
    }
}
