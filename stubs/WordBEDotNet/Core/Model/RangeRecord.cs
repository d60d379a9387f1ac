// Stands in for the native document engine: a record tied to a range of the main text.
using System;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// The common part of comments, bookmarks and track-changes records: a range of the main
    /// story that follows the text as it is edited.
    /// </summary>
    internal abstract class RangeRecord
    {
        public int Start;
        public int End;

        /// <summary>
        /// Moves the range for an edit at <paramref name="pos"/> that inserted (delta &gt; 0) or
        /// deleted (delta &lt; 0) characters.
        /// </summary>
        public void Shift(int pos, int delta)
        {
            Start = ShiftPosition(Start, pos, delta);
            End = Math.Max(Start, ShiftPosition(End, pos, delta));
        }

        internal static int ShiftPosition(int value, int pos, int delta)
        {
            if (delta >= 0)
            {
                return value >= pos ? value + delta : value;
            }
            int end = pos - delta;
            if (value >= end)
            {
                return value + delta;
            }
            return value > pos ? pos : value;
        }

        public RangeRecord Clone()
        {
            return (RangeRecord)MemberwiseClone();
        }
    }
}
