// Stands in for the native document engine: a comment as the comments pane shows it.
using System;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The content of one comment or reply: author, text and date.
    /// </summary>
    public partial class WBECommentInfo
    {
        private readonly string _author;
        private readonly string _text;
        private readonly DateTime _date;

        internal WBECommentInfo(CommentRecord comment)
        {
            _author = comment?.Author ?? string.Empty;
            _text = comment?.Text ?? string.Empty;
            _date = comment?.Date ?? DateTime.Now;
        }

        public string getAuthorName()
        {
            return _author;
        }

        public string getCommentText()
        {
            return _text;
        }

        /// <summary>
        /// Comments hold plain text only here.
        /// </summary>
        public bool hasRichTextOrTables()
        {
            return false;
        }

        public long getSecondsSinceEpoch()
        {
            return new DateTimeOffset(_date).ToUnixTimeSeconds();
        }
    }
}
