using System;
using System.Windows.Input;
using MiraLor;

namespace OfficeSuite.Wpf.Controls.Comments.BaseClasses
{
    /// <summary>
    /// One comment of the comments sidebar: a thread's first comment or one of its replies. Its text
    /// can be edited in place; <see cref="InitialText"/> keeps the text to go back to when the edit is
    /// discarded. Deleting it is the document's business, so a subclass supplies
    /// <see cref="DeleteCommentImpl"/>.
    /// </summary>
    public abstract class CommentViewModel : ViewModelBase
    {
        private string _text;
        private bool _isEditing;
        private DelegateCommand _editCommand;
        private DelegateCommand _submitEditCommand;
        private DelegateCommand _discardEditCommand;
        private DelegateCommand _deleteCommentCommand;

        protected CommentViewModel(ThreadedCommentsViewModel owner, string author, string text, int id, DateTime date, CommentThreadViewModel thread)
        {
            Owner = owner;
            Author = author;
            _text = text;
            InitialText = text;
            Id = id;
            Date = date;
            Thread = thread;
        }

        public ThreadedCommentsViewModel Owner { get; }

        public string Author { get; }

        public int Id { get; }

        public DateTime Date { get; }

        /// <summary>
        /// The thread a reply belongs to; null for a thread's first comment.
        /// </summary>
        public CommentThreadViewModel Thread { get; }

        /// <summary>
        /// Id of the thread the comment belongs to (its own id for a thread's first comment).
        /// </summary>
        public int ThreadId => Thread?.Id ?? Id;

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        /// <summary>
        /// The text as the document holds it.
        /// </summary>
        public string InitialText { get; private set; }

        /// <summary>
        /// True while the comment's text box is open for editing.
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            internal set { SetProperty(ref _isEditing, value); }
        }

        /// <summary>
        /// Makes the current text the one an edit goes back to.
        /// </summary>
        public void SetInitialTextToCurrentText()
        {
            InitialText = _text;
        }

        /// <summary>
        /// Drops the edit: the text goes back to <see cref="InitialText"/>.
        /// </summary>
        public void DiscardEdit()
        {
            Text = InitialText;
        }

        public ICommand EditCommand =>
            _editCommand ?? (_editCommand = new DelegateCommand(p => Owner.EditComment(Id), p => !IsEditing));

        public ICommand SubmitEditCommand =>
            _submitEditCommand ?? (_submitEditCommand = new DelegateCommand(
                p => Owner.SubmitCommentEditCommand.Execute(new EditCommentCommandParameter(Id, Text)),
                p => IsEditing && Owner.SubmitCommentEditCommand.CanExecute(new EditCommentCommandParameter(Id, Text))));

        public ICommand DiscardEditCommand =>
            _discardEditCommand ?? (_discardEditCommand = new DelegateCommand(
                p => Owner.DiscardCommentEditCommand.Execute(this),
                p => IsEditing && Owner.DiscardCommentEditCommand.CanExecute(this)));

        public ICommand DeleteCommentCommand =>
            _deleteCommentCommand ?? (_deleteCommentCommand = new DelegateCommand(p => DeleteCommentImpl(), p => CanDeleteCommentImpl()));

        /// <summary>
        /// Removes the comment (and, for a thread, its replies) from the document.
        /// </summary>
        protected abstract void DeleteCommentImpl();

        /// <summary>
        /// A comment can be deleted unless it is being edited.
        /// </summary>
        protected virtual bool CanDeleteCommentImpl()
        {
            return !IsEditing;
        }
    }
}
