// Stands in for the native document engine: a track-changes record.
using System;

namespace quarefen.wordbe.Model
{
    internal enum RevisionKind
    {
        Insertion,
        Deletion,
        Formatting
    }

    /// <summary>
    /// A tracked change. An insertion covers the inserted text; a deletion has an empty range at
    /// the place of the deleted text, which it keeps (a reject puts it back).
    /// </summary>
    internal sealed class RevisionRecord : RangeRecord
    {
        public int Id;
        public RevisionKind Kind;
        public string Author = "";
        public DateTime Date = DateTime.Now;
        public string Text = "";
    }
}
