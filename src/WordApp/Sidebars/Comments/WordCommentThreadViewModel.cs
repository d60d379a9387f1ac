using System;
using OfficeSuite.Wpf.Controls.Comments.BaseClasses;

namespace WordApp.Sidebars.Comments
{
    /// <summary>
    /// A comment thread of the document in the comments sidebar: the first comment, its replies,
    /// and the page its anchor is on. Deleting it deletes the comment and its replies in the
    /// document; the sidebar then hears of it from the comments manager.
    /// </summary>
    public class WordCommentThreadViewModel : CommentThreadViewModel
    {
        private readonly WordThreadedCommentsViewModel _owner;
        private int _pageIndex;

        public WordCommentThreadViewModel(WordThreadedCommentsViewModel owner, string author, string text, int id,
            int pageIndex, DateTime date)
            : base(owner, author, text, id, date)
        {
            _owner = owner;
            _pageIndex = pageIndex;
        }

        /// <summary>The index of the page the thread's anchor is on.</summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set { SetProperty(ref _pageIndex, value); }
        }

        protected override void DeleteCommentImpl()
        {
            _owner.CommentsManager.deleteComment(Id);
        }
    }
}
