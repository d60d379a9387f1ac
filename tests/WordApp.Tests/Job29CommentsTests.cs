using System.Collections.Generic;
using quarefen.wordbe;
using WordApp.Sidebars.Comments;
using Xunit;

namespace WordApp.Tests
{
    public class Job29CommentsTests
    {
        /// <summary>
        /// Holds the work the engine posts to the UI thread until the test runs it.
        /// </summary>
        private class PostingDelegate : WBEPagesPresentationDelegate
        {
            public readonly List<WBERunnable> Posted = new List<WBERunnable>();

            public override void postOnUiThread(WBERunnable runnable)
            {
                Posted.Add(new WBERunnable(runnable));
            }
        }

        /// <summary>
        /// A document holding "alpha beta gamma" and its comments sidebar, joined to the comments
        /// manager's listener as the page view joins it.
        /// </summary>
        private static WordThreadedCommentsViewModel JoinSidebar(PostingDelegate presentationDelegate, out EditorView editor, out WBECommentsManager manager)
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(presentationDelegate, 96);
            editor = presentation.getEditorView();
            editor.insertString((String)"alpha beta gamma", 0);
            manager = presentation.getCommentsManager();
            var listener = new CommentsManagerListener();
            var sidebar = new WordThreadedCommentsViewModel(null, manager, null, null);
            manager.setListener(listener, true);
            sidebar.AttachToListener(listener);
            return sidebar;
        }

        /// <summary>
        /// Job 29: the comments sidebar, joined to the comments manager's listener as the page view
        /// joins it, hears of a new comment only after addComment has answered its id (through the
        /// UI thread), then of its reply, and deleting the thread from the sidebar removes it from
        /// the document and the sidebar.
        /// </summary>
        [Fact]
        public void CommentReplyAndDeleteReachTheSidebar()
        {
            var presentationDelegate = new PostingDelegate();
            WordThreadedCommentsViewModel sidebar = JoinSidebar(presentationDelegate, out EditorView editor, out WBECommentsManager manager);

            editor.goTo(12, 12);
            int id = manager.addComment("on gamma", 0);
            Assert.Empty(sidebar.Threads);
            presentationDelegate.Posted.ForEach(work => work.run());

            var thread = Assert.Single(sidebar.Threads);
            Assert.Equal(id, thread.Id);
            Assert.Equal("on gamma", thread.Text);

            manager.replyToComment(id, "a reply", 0);
            Assert.Equal("a reply", Assert.Single(thread.Replies).Text);

            thread.DeleteCommentCommand.Execute(null);
            Assert.Empty(sidebar.Threads);
            Assert.False(manager.hasComments());
        }

        /// <summary>
        /// Job 29: deleting the thread before the selected one keeps the sidebar's selected index on
        /// the selected thread, so Next Comment and Previous Comment go on from there.
        /// </summary>
        [Fact]
        public void SelectedIndexFollowsADeletedThread()
        {
            var presentationDelegate = new PostingDelegate();
            WordThreadedCommentsViewModel sidebar = JoinSidebar(presentationDelegate, out EditorView editor, out WBECommentsManager manager);
            var ids = new List<int>();
            foreach (int start in new[] { 0, 6, 11 })
            {
                editor.goTo(start, start + 4);
                ids.Add(manager.addComment("on " + start, 0));
                presentationDelegate.Posted.ForEach(work => work.run());
                presentationDelegate.Posted.Clear();
            }

            sidebar.SelectedThreadId = ids[1];
            manager.deleteComment(ids[0]);

            Assert.Equal(0, sidebar.SelectedThreadIndex);
            Assert.True(sidebar.NextCommentCommand.CanExecute(null));
            Assert.False(sidebar.PreviousCommentCommand.CanExecute(null));
        }
    }
}
