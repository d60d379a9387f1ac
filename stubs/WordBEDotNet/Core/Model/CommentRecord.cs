// Stands in for the native document engine: a comment of the document.
using System;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A comment on a range of the main text; a reply names its parent.
    /// </summary>
    internal sealed class CommentRecord : RangeRecord
    {
        public int Id;
        public int ParentId = -1;
        public string Author = "";
        public string Initials = "";
        public DateTime Date = DateTime.Now;
        public string Text = "";
        public bool Done;
    }
}
