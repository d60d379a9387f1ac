using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using MiraLor;
using MiraLor.DialogServices;
using QuareFen.Logic.Managers;

namespace OfficeSuite.Wpf.Controls.Comments.BaseClasses
{
    /// <summary>
    /// View model of the comments sidebar: the threads in document order, the selected thread, the
    /// comment being edited and the commands of the sidebar. What changes the document (adding a
    /// thread or a reply) is left to the subclass; editing, selecting and discarding happen here.
    /// Every command runs through a protected Impl method that a subclass may extend.
    /// </summary>
    public abstract class ThreadedCommentsViewModel : ViewModelBase
    {
        private int? _selectedThreadId;
        private int _selectedThreadIndex = -1;
        private int? _editingCommentId;

        private DelegateCommand _insertReplyCommand;
        private DelegateCommand _submitCommentEditCommand;
        private DelegateCommand _addTemporaryThreadCommand;
        private DelegateCommand _discardCommentEditCommand;
        private DelegateCommand _nextCommentCommand;
        private DelegateCommand _previousCommentCommand;

        protected ThreadedCommentsViewModel(ICurrentAuthorProvider currentAuthorProvider, IMessageBoxDialogService dialogService)
        {
            CurrentAuthorProvider = currentAuthorProvider;
            DialogService = dialogService;
            Threads.CollectionChanged += Threads_CollectionChanged;
        }

        public ICurrentAuthorProvider CurrentAuthorProvider { get; }

        protected IMessageBoxDialogService DialogService { get; }

        /// <summary>
        /// The threads in document order.
        /// </summary>
        public ObservableCollection<CommentThreadViewModel> Threads { get; } = new ObservableCollection<CommentThreadViewModel>();

        public bool HasComments => Threads.Count > 0;

        /// <summary>
        /// Id of the selected thread; null when none is selected.
        /// </summary>
        public int? SelectedThreadId
        {
            get { return _selectedThreadId; }
            set
            {
                if (_selectedThreadId != value)
                {
                    _selectedThreadId = value;
                    NotifyPropertyChanged(nameof(SelectedThreadId));
                    NotifyPropertyChanged(nameof(SelectedThread));
                    UpdateSelectedThreadIndexFromSelectedCommentId();
                }
            }
        }

        public CommentThreadViewModel SelectedThread => FindThread(_selectedThreadId);

        /// <summary>
        /// Position of the selected thread in <see cref="Threads"/>; -1 when none is selected.
        /// </summary>
        public int SelectedThreadIndex
        {
            get { return _selectedThreadIndex; }
            private set { SetProperty(ref _selectedThreadIndex, value); }
        }

        /// <summary>
        /// Id of the comment being edited; null when none is.
        /// </summary>
        public int? EditingCommentId
        {
            get { return _editingCommentId; }
            private set
            {
                if (_editingCommentId != value)
                {
                    _editingCommentId = value;
                    NotifyPropertyChanged(nameof(EditingCommentId));
                    NotifyPropertyChanged(nameof(EditingComment));
                    NotifyPropertyChanged(nameof(EditingThread));
                    NotifyPropertyChanged(nameof(EditingThreadId));
                    NotifyPropertyChanged(nameof(IsEditingComment));
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public CommentViewModel EditingComment => TryFindComment(_editingCommentId, out CommentViewModel comment) ? comment : null;

        /// <summary>
        /// The thread that holds the comment being edited.
        /// </summary>
        public CommentThreadViewModel EditingThread => FindThread(EditingComment?.ThreadId);

        public int? EditingThreadId => EditingThread?.Id;

        public bool IsEditingComment => _editingCommentId != null;

        public ICommand InsertReplyCommand =>
            _insertReplyCommand ?? (_insertReplyCommand = new DelegateCommand(InsertReplyImpl, CanInsertReplyImpl));

        public ICommand SubmitCommentEditCommand =>
            _submitCommentEditCommand ?? (_submitCommentEditCommand = new DelegateCommand(SubmitCommentEditImpl, CanSubmitCommentEditImpl));

        /// <summary>
        /// Adds a new, empty thread at the selection and opens it for editing.
        /// </summary>
        public ICommand AddTemporaryThreadCommand =>
            _addTemporaryThreadCommand ?? (_addTemporaryThreadCommand = new DelegateCommand(AddTemporaryThreadImpl, CanAddTemporaryThreadImpl));

        public ICommand DiscardCommentEditCommand =>
            _discardCommentEditCommand ?? (_discardCommentEditCommand = new DelegateCommand(DiscardCommentEditImpl, CanDiscardCommentEditImpl));

        /// <summary>
        /// Selects the thread after the selected one (the first when none is selected).
        /// </summary>
        public ICommand NextCommentCommand =>
            _nextCommentCommand ?? (_nextCommentCommand = new DelegateCommand(p => SelectCommentThread(_selectedThreadIndex + 1), p => _selectedThreadIndex + 1 < Threads.Count));

        /// <summary>
        /// Selects the thread before the selected one (the last when none is selected).
        /// </summary>
        public ICommand PreviousCommentCommand =>
            _previousCommentCommand ?? (_previousCommentCommand = new DelegateCommand(
                p => SelectCommentThread(_selectedThreadIndex < 0 ? Threads.Count - 1 : _selectedThreadIndex - 1),
                p => Threads.Count > 0 && _selectedThreadIndex != 0));

        /// <summary>
        /// Selects the thread of the comment with the id (a reply selects its thread); null deselects.
        /// </summary>
        public virtual void SelectComment(int? id)
        {
            if (TryFindComment(id, out CommentViewModel comment))
            {
                SelectedThreadId = comment.ThreadId;
            }
            else
            {
                SelectedThreadId = id;
            }
        }

        /// <summary>
        /// Selects the thread at the position in <see cref="Threads"/>; a position out of range does
        /// nothing.
        /// </summary>
        public void SelectCommentThread(int index)
        {
            if (index >= 0 && index < Threads.Count)
            {
                SelectComment(Threads[index].Id);
            }
        }

        /// <summary>
        /// Opens the comment for editing; any other edit in progress is stopped first.
        /// </summary>
        public void EditComment(int id)
        {
            if (!TryFindComment(id, out CommentViewModel comment))
            {
                return;
            }

            StopEditComments();
            comment.IsEditing = true;
            EditingCommentId = id;
        }

        /// <summary>
        /// Closes the comment being edited, keeping whatever text it has.
        /// </summary>
        public void StopEditComments()
        {
            CommentViewModel editing = EditingComment;
            if (editing != null)
            {
                editing.IsEditing = false;
            }

            EditingCommentId = null;
        }

        public void StopEditCommentsAndDeselect()
        {
            StopEditComments();
            SelectComment(null);
        }

        /// <summary>
        /// Finds a thread or a reply by its id.
        /// </summary>
        public bool TryFindComment(int? id, out CommentViewModel comment)
        {
            comment = null;
            if (id == null)
            {
                return false;
            }

            foreach (CommentThreadViewModel thread in Threads)
            {
                if (thread.Id == id)
                {
                    comment = thread;
                    return true;
                }

                comment = thread.Replies.FirstOrDefault(reply => reply.Id == id);
                if (comment != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Recomputes <see cref="SelectedThreadIndex"/> after threads were added, removed or moved.
        /// </summary>
        public void UpdateSelectedThreadIndexFromSelectedCommentId()
        {
            CommentThreadViewModel selected = SelectedThread;
            SelectedThreadIndex = selected == null ? -1 : Threads.IndexOf(selected);
        }

        /// <summary>
        /// Adds the reply of an <see cref="InsertReplyCommandParameter"/> to the document.
        /// </summary>
        protected abstract void InsertReplyImpl(object param);

        /// <summary>
        /// A reply needs some text.
        /// </summary>
        protected virtual bool CanInsertReplyImpl(object param)
        {
            return param is InsertReplyCommandParameter parameters && !string.IsNullOrWhiteSpace(parameters.Text);
        }

        /// <summary>
        /// Takes the text of an <see cref="EditCommentCommandParameter"/> as the comment's text and
        /// closes the edit; a subclass also writes it to the document.
        /// </summary>
        protected virtual void SubmitCommentEditImpl(object param)
        {
            if (param is EditCommentCommandParameter parameters && TryFindComment(parameters.CommentId, out CommentViewModel comment))
            {
                comment.Text = parameters.Text;
                comment.SetInitialTextToCurrentText();
                if (comment.Thread == null && comment is CommentThreadViewModel thread)
                {
                    thread.IsNewlyAddedThread = false;
                }
            }

            StopEditComments();
        }

        /// <summary>
        /// A comment cannot be left empty.
        /// </summary>
        protected virtual bool CanSubmitCommentEditImpl(object param)
        {
            return param is EditCommentCommandParameter parameters && !string.IsNullOrWhiteSpace(parameters.Text);
        }

        /// <summary>
        /// Adds a new empty comment to the document; the subclass opens it for editing once the
        /// document reports it.
        /// </summary>
        protected abstract void AddTemporaryThreadImpl(object param);

        /// <summary>
        /// One new comment at a time: not while another comment is being edited.
        /// </summary>
        protected virtual bool CanAddTemporaryThreadImpl(object param)
        {
            return !IsEditingComment;
        }

        /// <summary>
        /// Drops the edit in progress: the comment gets its text back and closes.
        /// </summary>
        protected virtual void DiscardCommentEditImpl(object param)
        {
            EditingComment?.DiscardEdit();
            StopEditComments();
        }

        protected virtual bool CanDiscardCommentEditImpl(object param)
        {
            return IsEditingComment;
        }

        private CommentThreadViewModel FindThread(int? id)
        {
            return id == null ? null : Threads.FirstOrDefault(thread => thread.Id == id);
        }

        private void Threads_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(HasComments));
            NotifyPropertyChanged(nameof(SelectedThread));
            UpdateSelectedThreadIndexFromSelectedCommentId();
            if (_editingCommentId != null && EditingComment == null)
            {
                // The comment being edited went away with its thread.
                EditingCommentId = null;
            }
        }
    }
}
