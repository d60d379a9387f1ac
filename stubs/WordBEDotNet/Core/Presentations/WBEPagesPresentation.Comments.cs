// Stands in for the native document engine: the comments and change balloons of the page view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Comments (and, in the balloons pane, tracked changes) are shown as balloons in the right
    /// margin of their page, level with their anchor, joined to it by a line.
    /// </summary>
    public partial class WBEPagesPresentation
    {
        /// <summary>The width of a balloon, in twips.</summary>
        private const int BalloonWidth = 2880;

        /// <summary>The height of a balloon: two lines.</summary>
        private const int BalloonHeight = Layout.LineHeight * 2;

        private WBECommentsManager _commentsManager;

        public WBECommentsManager getCommentsManager()
        {
            return _commentsManager ?? (_commentsManager = new WBECommentsManager(this));
        }

        /// <summary>
        /// The authors in the order they first appear: their number is their colour.
        /// </summary>
        private int UserId(string author)
        {
            List<string> authors = Document.Comments.Select(c => c.Author).Concat(Document.Revisions.Select(r => r.Author)).Distinct().ToList();
            return Math.Max(0, authors.IndexOf(author));
        }

        /// <summary>
        /// The balloons of a page: its threads' first comments, unless only tracked changes show,
        /// and its tracked changes in the balloons pane.
        /// </summary>
        private IEnumerable<CommentInfo> Balloons(int page)
        {
            IEnumerable<CommentInfo> comments = Document.Comments.Where(c => !_onlyRevisionComments && c.ParentId < 0 && Document.PageOf(c.Start) == page)
                .Select(c => new CommentInfo(c, UserId(c.Author)));
            IEnumerable<CommentInfo> revisions = _showBalloons
                ? Document.Revisions.Where(r => Document.PageOf(r.Start) == page).Select(r => new CommentInfo(r, UserId(r.Author)))
                : Enumerable.Empty<CommentInfo>();
            return comments.Concat(revisions).OrderBy(c => c.Start).ThenBy(c => c.getCommentId());
        }

        private CommentInfo InfoById(int id)
        {
            CommentRecord comment = Document.Comments.FirstOrDefault(c => c.Id == id);
            if (comment != null)
            {
                return new CommentInfo(comment, UserId(comment.Author));
            }
            RevisionRecord revision = Document.Revisions.FirstOrDefault(r => r.Id == id);
            return revision != null ? new CommentInfo(revision, UserId(revision.Author)) : null;
        }

        /// <summary>
        /// The balloons of a page that are not on the range (those on it are drawn as selected).
        /// </summary>
        public CommentInfoVector getCommentsForHighlightInRange(TDTextRange range, int page, bool unselectedOnly)
        {
            int start = range?.getStartPosition() ?? 0;
            int end = range?.getEndPosition() ?? 0;
            CommentInfoVector result = new CommentInfoVector();
            foreach (CommentInfo info in Balloons(page))
            {
                bool onRange = info.getRefTextPos() <= end && info.getCommentEndTextPos() >= start;
                if (!unselectedOnly || !onRange)
                {
                    result.Add(info);
                }
            }
            return result;
        }

        /// <summary>
        /// The comments whose text holds a position, on the visible pages.
        /// </summary>
        public CommentInfoVector getCommentsForTextPositionInVisiblePages(int textPos)
        {
            CommentInfoVector result = new CommentInfoVector();
            int page = Document.PageOf(textPos);
            if (page < getFirstVisiblePage() || page > getLastVisiblePage())
            {
                return result;
            }
            foreach (CommentRecord comment in Document.Comments.Where(c => c.ParentId < 0 && c.Start <= textPos && textPos <= c.End && c.End > c.Start))
            {
                result.Add(new CommentInfo(comment, UserId(comment.Author)));
            }
            return result;
        }

        /// <summary>
        /// The balloon under a point of the viewport (pixels), or null.
        /// </summary>
        public CommentInfo getCommentInfoFromViewPoint(double x, double y)
        {
            double xTw = (x + Viewport.X) / Scale;
            double yTw = (y + Viewport.Y) / Scale;
            int page = PageAtPixelY(y + Viewport.Y);
            Rect pageRect = PageRectTw(page);
            Point inPage = new Point(xTw - pageRect.X, yTw - pageRect.Y);
            return Balloons(page).LastOrDefault(info => BalloonRect(info).Contains(inPage));
        }

        public CommentInfo getCommentInfoById(int commentId, int page)
        {
            return InfoById(commentId);
        }

        /// <summary>
        /// A balloon's rectangle in twips of its page: in the right margin, level with the anchor.
        /// </summary>
        private Rect BalloonRect(CommentInfo info)
        {
            int page = Document.PageOf(info.getRefTextPos());
            Rect pageRect = PageRectTw(page);
            double top = PositionTw(info.getRefTextPos()).Y - pageRect.Y;
            return new Rect(pageRect.Width - BalloonWidth - Layout.CharWidth, top, BalloonWidth, BalloonHeight);
        }

        /// <summary>
        /// The outline of a comment's balloon (four corners, in twips of its page).
        /// </summary>
        public void getRectangleForComment(CommentInfo info, Path path)
        {
            if (info == null || path == null)
            {
                return;
            }
            path.Clear();
            path.AddRect(BalloonRect(info));
        }

        /// <summary>
        /// The line from the comment's anchor to its balloon (in twips of its page).
        /// </summary>
        public void getPathForComment(CommentInfo info, Path path)
        {
            if (info == null || path == null)
            {
                return;
            }
            path.Clear();
            int page = Document.PageOf(info.getRefTextPos());
            Rect pageRect = PageRectTw(page);
            Point anchor = PositionTw(info.getRefTextPos());
            Rect balloon = BalloonRect(info);
            double y = anchor.Y - pageRect.Y + Layout.LineHeight;
            path.MoveTo(anchor.X - pageRect.X, y);
            path.LineTo(balloon.Left, y);
            path.LineTo(balloon.Left, balloon.Top + balloon.Height / 2);
        }
    }
}
