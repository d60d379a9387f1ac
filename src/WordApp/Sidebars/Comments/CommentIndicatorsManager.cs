using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe;
using WordApp.PageView;

namespace WordApp.Sidebars.Comments
{
    /// <summary>
    /// Keeps the comment marks of the pages in step with the comment threads of the document: it
    /// follows the threads through the comments manager's listener and gives each page shown the
    /// marks of the threads anchored on it, top first.
    /// </summary>
    public class CommentIndicatorsManager
    {
        /// <summary>Twips per device-independent unit at 100% zoom (1440 / 96).</summary>
        private const double TwipsPerUnit = 15.0;

        private readonly WordPagesViewModel _pagesViewModel;

        /// <summary>The threads in the order of the engine's thread indexes.</summary>
        private readonly List<CommentsManagerListener.CommentThreadInfo> _threads = new List<CommentsManagerListener.CommentThreadInfo>();

        /// <summary>
        /// The marks follow the same comments manager and listener as the threaded comments
        /// sidebar; the pages get them from pagesViewModel.
        /// </summary>
        public CommentIndicatorsManager(WordPagesViewModel pagesViewModel, WBECommentsManager commentsManager,
            WordThreadedCommentsViewModel threadedComments)
        {
            _pagesViewModel = pagesViewModel;
        }

        /// <summary>
        /// The handler set must stay identical to DetachFromListener.
        /// </summary>
        internal void AttachToListener(CommentsManagerListener listener)
        {
            listener.ThreadAdded += OnThreadAdded;
            listener.ThreadRemoved += OnThreadRemoved;
            listener.ThreadMoved += OnThreadMoved;
            listener.ThreadPositionChanged += OnThreadPositionChanged;
        }

        internal void DetachFromListener(CommentsManagerListener listener)
        {
            listener.ThreadAdded -= OnThreadAdded;
            listener.ThreadRemoved -= OnThreadRemoved;
            listener.ThreadMoved -= OnThreadMoved;
            listener.ThreadPositionChanged -= OnThreadPositionChanged;
        }

        /// <summary>
        /// Gives the page its comment marks, one per thread anchored on it, ordered from the top;
        /// the page merges the ones that lie close together. A page that is not shown is skipped.
        /// </summary>
        public void InitCommentIndicators(int pageIndex)
        {
            if (!_pagesViewModel._cachedRects.TryGetValue(pageIndex, out TextInRectViewModel rectViewModel)
                || !(rectViewModel is PageViewModel page))
            {
                return;
            }

            page.AllCommentIndicators = _threads
                .Where(thread => thread.PageIndex == pageIndex)
                .OrderBy(thread => thread.Y)
                .Select(thread => new WordCommentIndicatorViewModel(thread.Y / TwipsPerUnit, new[] { thread.Id }))
                .ToList();
            page.UpdatePageCombinedIndicators();
        }

        private void OnThreadAdded(int threadIndex, CommentsManagerListener.CommentThreadInfo threadInfo)
        {
            _threads.Insert(threadIndex, threadInfo);
            InitCommentIndicators(threadInfo.PageIndex);
        }

        private void OnThreadRemoved(int threadIndex, int threadId, int pageIndex)
        {
            // The thread is found by id: the engine may have reordered the threads just before.
            _threads.RemoveAll(thread => thread.Id == threadId);
            InitCommentIndicators(pageIndex);
        }

        private void OnThreadMoved(int fromIndex, int toIndex)
        {
            var thread = _threads[fromIndex];
            _threads.RemoveAt(fromIndex);
            _threads.Insert(toIndex, thread);
        }

        private void OnThreadPositionChanged(int threadIndex, CommentsManagerListener.CommentThreadInfo threadInfo,
            CommentsManagerListener.CommentThreadInfo oldThreadInfo)
        {
            _threads[threadIndex] = threadInfo;
            InitCommentIndicators(oldThreadInfo.PageIndex);
            if (threadInfo.PageIndex != oldThreadInfo.PageIndex)
            {
                InitCommentIndicators(threadInfo.PageIndex);
            }
        }
    }
}
