// Stands in for the native document engine: a comment or a tracked change as the pages show it.
using System;
using System.Globalization;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A comment (or a reply) or a tracked change (a revision comment): its id, the text it is
    /// anchored on, its author, date and text. A snapshot taken when it was asked for.
    /// </summary>
    public partial class CommentInfo
    {
        private readonly int _id;
        private readonly int _replyTo;
        private readonly int _start;
        private readonly int _end;
        private readonly string _author;
        private readonly string _text;
        private readonly DateTime _date;
        private readonly TrackedChangeType _changeType;
        private readonly int _userId;

        internal CommentInfo(CommentRecord comment, int userId)
        {
            _id = comment.Id;
            _replyTo = comment.ParentId >= 0 ? comment.ParentId : WordBEDotNet.INVALID_OBJECT_ID;
            _start = comment.Start;
            _end = comment.End;
            _author = comment.Author;
            _text = comment.Text;
            _date = comment.Date;
            _changeType = TrackedChangeType.none;
            _userId = userId;
        }

        internal CommentInfo(RevisionRecord revision, int userId)
        {
            _id = revision.Id;
            _replyTo = WordBEDotNet.INVALID_OBJECT_ID;
            _start = revision.Start;
            _end = revision.End;
            _author = revision.Author;
            _date = revision.Date;
            switch (revision.Kind)
            {
                case RevisionKind.Insertion:
                    _changeType = TrackedChangeType.insertion;
                    _text = "Inserted: " + revision.Text;
                    break;
                case RevisionKind.Deletion:
                    _changeType = TrackedChangeType.deletion;
                    _text = "Deleted: " + revision.Text;
                    break;
                default:
                    _changeType = TrackedChangeType.formatting;
                    _text = "Formatted";
                    break;
            }
            _userId = userId;
        }

        internal int Start => _start;

        public int getCommentId()
        {
            return _id;
        }

        /// <summary>
        /// The comment a reply answers; INVALID_OBJECT_ID for a comment that starts a thread.
        /// </summary>
        public int getReplyToId()
        {
            return _replyTo;
        }

        /// <summary>
        /// Where the text the comment is on starts.
        /// </summary>
        public int getRefTextPos()
        {
            return _start;
        }

        public int getRefTextLength()
        {
            return _end - _start;
        }

        public int getCommentEndTextPos()
        {
            return _end;
        }

        public string getAuthorName()
        {
            return _author;
        }

        public string getCommentText()
        {
            return _text;
        }

        public string getDateTimeString()
        {
            return _date.ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The author's number in the document (the colour of their marks).
        /// </summary>
        public int getUserId()
        {
            return _userId;
        }

        /// <summary>
        /// True for the balloon of a tracked change.
        /// </summary>
        public bool isRevisionComment()
        {
            return _changeType != TrackedChangeType.none;
        }

        public TrackedChangeType getChangeType()
        {
            return _changeType;
        }
    }
}
