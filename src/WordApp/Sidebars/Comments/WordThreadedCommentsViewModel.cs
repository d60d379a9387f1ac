/*
 * Connects the generic threaded-comments view model to a Word comments manager. User actions
 * (reply, edit, add, discard) call the manager and then raise CommandExecuted. Each of these
 * actions is allowed only while the document can run change commands. Engine changes come back as
 * CommentsManagerListener events hooked by AttachToListener, and they mirror thread and reply
 * indices into Threads and Replies. UserAddedCommentId tracks the empty comment made by
 * AddTemporaryThreadImpl: when its thread arrives it is opened for editing and selected,
 * discarding it deletes it, and submitting an edit clears it.
 */
namespace WordApp.Sidebars.Comments;

using System;
using System.Linq;
using quarefen.wordbe;
using QuareFen.Logic.Managers;
using MiraLor;
using OfficeSuite.Wpf.Controls.Comments;
using OfficeSuite.Wpf.Controls.Comments.BaseClasses;
using WordApp.PageView;
using MiraLor.Utils.Analytics;

public class WordThreadedCommentsViewModel : ThreadedCommentsViewModel
{
    /// <summary>
    /// Makes sure the Open analytics event is sent at most once per instance, for the first thread
    /// that has rich text or tables.
    /// </summary>
    private bool HasTrackedAnalytics = false;
    /// <summary>
    /// Holds the id returned by addComment for a freshly created empty comment, and is null when no
    /// such comment is pending.
    /// </summary>
    private int? UserAddedCommentId;
    public delegate void CommentSelectedDelegate(int commentId, int pageIndex);
    public event CommentSelectedDelegate CommentSelected;
    public event Action CommandExecuted;

    public WordThreadedCommentsViewModel(
        WordDocumentViewModel documentViewModel,
        WBECommentsManager commentsManager,
        ICurrentAuthorProvider currentAuthorProvider,
        MiraLor.DialogServices.IMessageBoxDialogService dialogService)
        : base(currentAuthorProvider, dialogService)
    {
        this.DocumentViewModel = documentViewModel;
        this.CommentsManager = commentsManager;
    }

    public WordDocumentViewModel DocumentViewModel { get; }

    public WBECommentsManager CommentsManager { get; }

    /// <summary>
    /// Set only while SelectComment runs. OnSelectionChanged checks it so that cursor moves caused
    /// by selecting a comment do not feed back into selection.
    /// </summary>
    private bool IsSelectingComment { get; set; }

    // Called only from word side
    internal void SelectComment(CommentInfo cinfo)
    {
        // A reply reports its parent's id here. A top-level comment reports INVALID_OBJECT_ID, in
        // which case its own id is the thread id.
        int commentThreadId = cinfo.getReplyToId();
        if (commentThreadId == WordBEDotNet.INVALID_OBJECT_ID)
        {
            commentThreadId = cinfo.getCommentId();
        }

        this.SelectComment(commentThreadId);
    }

    /// <summary>
    /// Returns early when a selection is already in progress or the id is already selected. A null
    /// or negative id only updates the base selection. For the user-added comment, the document
    /// selection is scrolled into view instead of raising CommentSelected. For any other id,
    /// CommentSelected receives the id and the thread's page index.
    /// </summary>
    public override void SelectComment(int? id)
    {
        if (this.IsSelectingComment)
        {
            return;
        }

        if (id == this.SelectedThreadId)
        {
            return;
        }

        this.IsSelectingComment = true;

        base.SelectComment(id);

        // A lifted comparison with null is false, so a null id skips this block; that is why id!
        // below cannot be null.
        if (id >= 0)
        {
            if (id == this.UserAddedCommentId)
            {
                this.DocumentViewModel?.PagesViewModel?.MakeSelectionVisibleOnBackground();
            }
            else
            {
                // Uses -1 when the selected thread is not a WordCommentThreadViewModel or no
                // thread is selected.
                int pageIndex = (this.SelectedThread as WordCommentThreadViewModel)?.PageIndex ?? -1;

                this.CommentSelected?.Invoke(id!.Value, pageIndex);
            }
        }

        this.IsSelectingComment = false;
    }

    public void NotifyThreadedCommentsCommandExecuted()
    {
        this.CommandExecuted?.Invoke();
    }

    protected override void InsertReplyImpl(object param)
    {
        if (param is InsertReplyCommandParameter parameters)
        {
            this.CommentsManager.replyToComment(parameters.ParentId, parameters.Text, WordWindow.CurrentInputLanguageCode);
            this.NotifyThreadedCommentsCommandExecuted();
        }
    }

    protected override bool CanInsertReplyImpl(object param)
    {
        return base.CanInsertReplyImpl(param) && this.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
    }

    protected override void SubmitCommentEditImpl(object param)
    {
        // UserAddedCommentId is cleared even when param is not an EditCommentCommandParameter, so
        // the comment stops counting as temporary once any edit is submitted.
        base.SubmitCommentEditImpl(param);

        if (param is EditCommentCommandParameter parameters)
        {
            this.CommentsManager.changeCommentText(parameters.CommentId, parameters.Text, WordWindow.CurrentInputLanguageCode);
            this.NotifyThreadedCommentsCommandExecuted();
        }

        this.UserAddedCommentId = null;
    }

    protected override bool CanSubmitCommentEditImpl(object param)
    {
        return base.CanSubmitCommentEditImpl(param) && this.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
    }

    protected override void AddTemporaryThreadImpl(object param)
    {
        // Creates an empty comment in the current input language. Its thread arrives later through
        // OnThreadAdded, which recognizes it by this id.
        this.UserAddedCommentId = this.CommentsManager.addComment(string.Empty, WordWindow.CurrentInputLanguageCode);

        this.NotifyThreadedCommentsCommandExecuted();
    }

    protected override bool CanAddTemporaryThreadImpl(object param)
    {
        return this.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
    }

    protected override void DiscardCommentEditImpl(object param)
    {
        // Only the freshly added comment is deleted on discard; discarding an edit of an existing
        // comment just reverts the text and ends editing.
        if (this.EditingCommentId != null && this.EditingCommentId == this.UserAddedCommentId)
        {
            this.CommentsManager.deleteComment(this.EditingCommentId.Value);
            this.NotifyThreadedCommentsCommandExecuted();
        }

        this.EditingComment?.DiscardEdit();
        this.StopEditComments();
    }

    protected override bool CanDiscardCommentEditImpl(object param)
    {
        return this.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
    }

    private DateTime GetDateTime(WBECommentInfo commentInfo)
    {
        // Converts the seconds count from the Unix epoch into local time; for example, 3600 means
        // one hour after the epoch, shown in the machine's time zone.
        return DateTimeOffset.FromUnixTimeSeconds(commentInfo.getSecondsSinceEpoch()).LocalDateTime;
    }

    /// <summary>
    /// Sets SelectedThreadId directly rather than through SelectComment, so CommentSelected is not
    /// raised. The thread is found from any comment id through its ThreadId. The main text's
    /// selection is then scrolled into view.
    /// </summary>
    private void UpdateSelectedThreadFromCommentAtCursor(int? id)
    {
        if (this.TryFindComment(id, out CommentViewModel commentViewModel))
        {
            this.SelectedThreadId = commentViewModel.ThreadId;

            this.DocumentViewModel?.MainTextViewModel?.MakeSelectionVisibleOnBackground();
        }
    }

    /// <summary>
    /// Each handler is a method group on this instance, so DetachFromListener must be called with
    /// the same listener to remove them.
    /// </summary>
    internal void AttachToListener(CommentsManagerListener commentsManagerListener)
    {
        commentsManagerListener.ReplyAdded += this.OnReplyAdded;
        commentsManagerListener.ReplyContentChanged += this.OnReplyContentChanged;
        commentsManagerListener.ReplyRemoved += this.OnReplyRemoved;
        commentsManagerListener.ThreadAdded += this.OnThreadAdded;
        commentsManagerListener.ThreadMoved += this.OnThreadMoved;
        commentsManagerListener.ThreadPositionChanged += this.OnThreadPositionChanged;
        commentsManagerListener.ThreadRemoved += this.OnThreadRemoved;
        commentsManagerListener.ThreadContentChanged += this.OnThreadContentChanged;
    }

    internal void DetachFromListener(CommentsManagerListener commentsManagerListener)
    {
        commentsManagerListener.ReplyAdded -= this.OnReplyAdded;
        commentsManagerListener.ReplyContentChanged -= this.OnReplyContentChanged;
        commentsManagerListener.ReplyRemoved -= this.OnReplyRemoved;
        commentsManagerListener.ThreadAdded -= this.OnThreadAdded;
        commentsManagerListener.ThreadMoved -= this.OnThreadMoved;
        commentsManagerListener.ThreadPositionChanged -= this.OnThreadPositionChanged;
        commentsManagerListener.ThreadRemoved -= this.OnThreadRemoved;
        commentsManagerListener.ThreadContentChanged -= this.OnThreadContentChanged;
    }

    internal void OnReplyAdded(int threadIndex, int replyIndex, int replyId)
    {
        // threadIndex and replyIndex are engine positions and must match the current order of
        // Threads and Replies.
        WordCommentThreadViewModel commentThreadViewModel = this.Threads[threadIndex] as WordCommentThreadViewModel;

        var comment = this.CommentsManager.getCommentContentInfo(replyId);

        DateTime date = this.GetDateTime(comment);
        commentThreadViewModel.Replies.Insert(replyIndex, new WordCommentViewModel(this, comment.getAuthorName(), comment.getCommentText(), replyId, date, commentThreadViewModel));

        // Only sets the flag; a reply without rich content does not clear a flag set earlier.
        if (comment.hasRichTextOrTables())
        {
            commentThreadViewModel.HasMissingContent = true;
        }
    }

    /// <summary>
    /// The page index is updated only when Y changes; a change whose Y equals the old Y leaves
    /// PageIndex as it was.
    /// </summary>
    internal void OnThreadPositionChanged(int threadIndex, CommentsManagerListener.CommentThreadInfo commentThreadInfo, CommentsManagerListener.CommentThreadInfo oldThreadInfo)
    {
        // Make sure we are not just changing the Y to an equal value
        if (commentThreadInfo.Y.Equals(oldThreadInfo.Y))
        {
            return;
        }
        (this.Threads[threadIndex] as WordCommentThreadViewModel).PageIndex = commentThreadInfo.PageIndex;
    }

    internal void OnThreadAdded(int threadIndex, CommentsManagerListener.CommentThreadInfo commentThreadInfo)
    {
        var comment = this.CommentsManager.getCommentContentInfo(commentThreadInfo.Id);
        DateTime date = this.GetDateTime(comment);
        WordCommentThreadViewModel commentThreadViewModel = new WordCommentThreadViewModel(
                                 this,
                                 comment.getAuthorName(),
                                 comment.getCommentText(),
                                 commentThreadInfo.Id,
                                 commentThreadInfo.PageIndex,
                                 date)
        { HasMissingContent = comment.hasRichTextOrTables() };

        // The flag is set before the thread is inserted into Threads, so it is already in place
        // when the thread appears.
        commentThreadViewModel.IsNewlyAddedThread = this.UserAddedCommentId == commentThreadInfo.Id;

        this.Threads.Insert(threadIndex, commentThreadViewModel);

        if (this.UserAddedCommentId == commentThreadViewModel.Id)
        {
            // Opening the editor before selecting sends SelectComment down its UserAddedCommentId
            // branch, which scrolls the document selection into view instead of raising
            // CommentSelected.
            this.EditComment(commentThreadViewModel.Id);
            this.SelectComment(commentThreadViewModel.Id);
        }

        // Inserting the thread can shift positions, so the selected index is worked out again from
        // the selected id.
        this.UpdateSelectedThreadIndexFromSelectedCommentId();

        if (!this.HasTrackedAnalytics && commentThreadViewModel.HasMissingContent)
        {
            MSGA4Analytics.TrackEvent(ThreadedCommentsEvents.Open, null);
            this.HasTrackedAnalytics = true;
        }

        // The thread's replies are added in order through OnReplyAdded, so each replyIndex equals
        // the number of replies already inserted.
        for (int replyIndex = 0; replyIndex < commentThreadInfo.Replies.Count; replyIndex++)
        {
            this.OnReplyAdded(threadIndex, replyIndex, commentThreadInfo.Replies[replyIndex]);
        }
    }

    internal void OnReplyRemoved(int threadIndex, int replyIndex)
    {
        this.Threads[threadIndex].Replies.RemoveAt(replyIndex);
    }

    internal void OnThreadRemoved(int threadIndex, int threadId, int pageIndex)
    {
        // NOTE: We're using threadId and not threadIndex to check this,
        // because: just before removing the thread from _engineController.Threads,
        // in WordDocument.cpp and PowerpointDocument.cpp, ProcessController calls
        // _engineController.SwapThreads(int fromIndex, int toInde)
        // in most cases this results in the edited thread being moved to index 0, without any listener
        // methods being called and we would have a wrong threadIndex variable here
        if (this.EditingThread?.Id == threadId)
        {
            this.StopEditComments();
        }

        // Removal still goes by threadIndex; the id check above only decides whether editing
        // stops.
        this.Threads.RemoveAt(threadIndex);
    }

    internal void OnThreadMoved(int fromIndex, int toIndex)
    {
        this.Threads.Move(fromIndex, toIndex);
    }

    internal void OnThreadContentChanged(int threadIndex)
    {
        var commentThreadViewModel = this.Threads[threadIndex];

        var comment = this.CommentsManager.getCommentContentInfo(commentThreadViewModel.Id);
        // The text from the manager becomes the new baseline through SetInitialTextToCurrentText,
        // and IsNewlyAddedThread is cleared once content arrives.
        commentThreadViewModel.Text = comment.getCommentText();
        commentThreadViewModel.HasMissingContent = comment.hasRichTextOrTables();
        commentThreadViewModel.IsNewlyAddedThread = false;

        commentThreadViewModel.SetInitialTextToCurrentText();
    }

    internal void OnReplyContentChanged(int threadIndex, int replyIndex)
    {
        var valueThread = this.Threads[threadIndex];
        var valueReply = valueThread.Replies[replyIndex];
        var comment = this.CommentsManager.getCommentContentInfo(valueReply.Id);
        valueReply.Text = comment.getCommentText();
        valueReply.SetInitialTextToCurrentText();
        // The thread's HasMissingContent is set from this single reply's content.
        valueThread.HasMissingContent = comment.hasRichTextOrTables();
    }

    internal void OnSelectionChanged()
    {
        // Reacts only while the comments sidebar is expanded and no selection started by
        // SelectComment is under way.
        if (!this.IsSelectingComment && this.DocumentViewModel.CommentsSidebarExpanded)
        {
            WordPagesViewModel pagesViewModel = this.DocumentViewModel.PagesViewModel;
            if (pagesViewModel is null)
            {
                return;
            }
            // The selector passed in takes the last of the comment infos found at the static
            // cursor.
            CommentInfo commentInfo = pagesViewModel.getCommentInfoAtCursor(pagesViewModel.Model.getEditorView().getStaticCursor(), c => c.Last());
            if (commentInfo is not null)
            {
                this.UpdateSelectedThreadFromCommentAtCursor(commentInfo.getCommentId());
            }
        }
    }
}
