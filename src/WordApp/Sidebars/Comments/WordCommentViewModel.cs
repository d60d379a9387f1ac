using System;
using OfficeSuite.Wpf.Controls.Comments.BaseClasses;

namespace WordApp.Sidebars.Comments
{
    /// <summary>
    /// A reply of a comment thread in the comments sidebar. Deleting it deletes the reply in the
    /// document; the sidebar then hears of it from the comments manager.
    /// </summary>
    public class WordCommentViewModel : CommentViewModel
    {
        private readonly WordThreadedCommentsViewModel _owner;

        public WordCommentViewModel(WordThreadedCommentsViewModel owner, string author, string text, int id,
            DateTime date, CommentThreadViewModel thread)
            : base(owner, author, text, id, date, thread)
        {
            _owner = owner;
        }

        protected override void DeleteCommentImpl()
        {
            _owner.CommentsManager.deleteComment(Id);
        }
    }
}
