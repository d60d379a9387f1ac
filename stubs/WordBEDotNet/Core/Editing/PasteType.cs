// Stands in for the native document engine: how a paste is made.
namespace quarefen.wordbe
{
    /// <summary>
    /// How a paste is made: the formatting it keeps, what it does with lists and tables, and
    /// the clipboard format it takes (empty for the best one).
    /// </summary>
    public partial class PasteType
    {
        public PasteType(PasteFormatType formatType, PasteListType listType, PasteTableType tableType, string mimeType)
        {
            FormatType = formatType;
            ListType = listType;
            TableType = tableType;
            MimeType = mimeType;
        }

        public PasteType(PasteFormatType formatType, PasteListType listType, PasteTableType tableType)
            : this(formatType, listType, tableType, string.Empty)
        {
        }

        public PasteType(PasteFormatType formatType, PasteListType listType)
            : this(formatType, listType, PasteTableType.DefaultPasteTableType, string.Empty)
        {
        }

        public PasteType(PasteFormatType formatType)
            : this(formatType, PasteListType.DefaultPasteListType)
        {
        }

        internal readonly PasteFormatType FormatType;
        internal readonly PasteListType ListType;
        internal readonly PasteTableType TableType;
        internal readonly string MimeType;
    }
}
