using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MiraLor;

namespace OfficeSuite.Wpf.Controls.Comments.BaseClasses
{
    /// <summary>
    /// A comment thread: its first comment (this object) and the replies, in document order, with the
    /// box in which the user writes a new reply.
    /// </summary>
    public abstract class CommentThreadViewModel : CommentViewModel
    {
        private bool _hasMissingContent;
        private bool _isNewlyAddedThread;
        private string _replyText = string.Empty;
        private DelegateCommand _insertReplyCommand;

        protected CommentThreadViewModel(ThreadedCommentsViewModel owner, string author, string text, int id, DateTime date)
            : base(owner, author, text, id, date, null)
        {
        }

        public ObservableCollection<CommentViewModel> Replies { get; } = new ObservableCollection<CommentViewModel>();

        /// <summary>
        /// True when a comment of the thread holds content the sidebar cannot show (rich text, tables).
        /// </summary>
        public bool HasMissingContent
        {
            get { return _hasMissingContent; }
            set { SetProperty(ref _hasMissingContent, value); }
        }

        /// <summary>
        /// True for the thread the user has just added and not yet submitted.
        /// </summary>
        public bool IsNewlyAddedThread
        {
            get { return _isNewlyAddedThread; }
            set { SetProperty(ref _isNewlyAddedThread, value); }
        }

        /// <summary>
        /// The reply being written.
        /// </summary>
        public string ReplyText
        {
            get { return _replyText; }
            set { SetProperty(ref _replyText, value); }
        }

        /// <summary>
        /// Adds <see cref="ReplyText"/> as a reply to the thread and empties the reply box.
        /// </summary>
        public ICommand InsertReplyCommand =>
            _insertReplyCommand ?? (_insertReplyCommand = new DelegateCommand(p => InsertReply(), p => Owner.InsertReplyCommand.CanExecute(new InsertReplyCommandParameter(Id, ReplyText))));

        private void InsertReply()
        {
            var parameter = new InsertReplyCommandParameter(Id, ReplyText);
            if (Owner.InsertReplyCommand.CanExecute(parameter))
            {
                Owner.InsertReplyCommand.Execute(parameter);
                ReplyText = string.Empty;
            }
        }
    }
}
