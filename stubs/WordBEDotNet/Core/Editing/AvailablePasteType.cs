// Stands in for the native document engine: a paste the clipboard allows.
namespace quarefen.wordbe
{
    /// <summary>
    /// One way the clipboard's content can be pasted: a formatting choice or a list choice.
    /// </summary>
    public partial class AvailablePasteType
    {
        private readonly PasteFormatType? _format;
        private readonly PasteListType? _list;

        internal AvailablePasteType(PasteFormatType format)
        {
            _format = format;
        }

        internal AvailablePasteType(PasteListType list)
        {
            _list = list;
        }

        public bool isFormatType(PasteFormatType format)
        {
            return _format == format;
        }

        public bool isListType(PasteListType list)
        {
            return _list == list;
        }

        public bool isTableType(PasteTableType table)
        {
            return false;
        }
    }
}
