// Stands in for the native document engine: a table as the selection handles see it.
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    /// <summary>
    /// The part of a table that one rectangle (page) shows: its range and level, its rectangle,
    /// its cells, rows and columns (twips of the rectangle), whether the table starts or ends
    /// there, and how small and large it may be resized.
    /// </summary>
    public partial class TableSelectionInfo
    {
        private readonly TwipsSize _minSize;
        private readonly TwipsSize _maxSize;

        internal TableSelectionInfo(TDTextRange range, int level, TwipsRect rectangle, TableCellSelectionSegments cells, TableSelectionSegments rows,
            TableSelectionSegments columns, bool atStart, bool atEnd, TwipsSize minSize, TwipsSize maxSize)
        {
            tableRange = range;
            tableLevel = level;
            tableRectangle = rectangle;
            this.cells = cells;
            this.rows = rows;
            this.columns = columns;
            isAtStartOfTable = atStart;
            isAtEndOfTable = atEnd;
            _minSize = minSize;
            _maxSize = maxSize;
        }

        /// <summary>
        /// A copy (the lists are shared: they are not changed after they are made).
        /// </summary>
        public TableSelectionInfo(TableSelectionInfo other)
            : this(new TDTextRange(other.tableRange.getStartPosition(), other.tableRange.getEndPosition()), other.tableLevel, other.tableRectangle,
                  other.cells, other.rows, other.columns, other.isAtStartOfTable, other.isAtEndOfTable, other._minSize, other._maxSize)
        {
        }

        public TDTextRange tableRange { get; }

        public int tableLevel { get; }

        public TwipsRect tableRectangle { get; }

        public TableCellSelectionSegments cells { get; }

        public TableSelectionSegments rows { get; }

        public TableSelectionSegments columns { get; }

        public bool isAtStartOfTable { get; }

        public bool isAtEndOfTable { get; }

        public TwipsSize getMinTableSize()
        {
            return _minSize;
        }

        public TwipsSize getMaxTableSize()
        {
            return _maxSize;
        }

        /// <summary>
        /// True when this is the table of the given range and level.
        /// </summary>
        public bool isActive(TDTextRange range, int level)
        {
            return range != null && level == tableLevel && range.getStartPosition() == tableRange.getStartPosition()
                && range.getEndPosition() == tableRange.getEndPosition();
        }
    }
}
