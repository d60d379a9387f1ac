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
        /// Job 29: the comments sidebar, joined to the comments manager's listener as the page view
        /// joins it, hears of a new comment only after addComment has answered its id (through the
        /// UI thread), then of its reply, and deleting the thread from the sidebar removes it from
        /// the document and the sidebar.
        /// </summary>
        [Fact]
        public void CommentReplyAndDeleteReachTheSidebar()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            var presentationDelegate = new PostingDelegate();
            WBEPagesPresentation presentation = document.createPagesPresentation(presentationDelegate, 96);
            EditorView editor = presentation.getEditorView();
            editor.insertString((String)"alpha beta gamma", 0);
            WBECommentsManager manager = presentation.getCommentsManager();
            var listener = new CommentsManagerListener();
            var sidebar = new WordThreadedCommentsViewModel(null, manager, null, null);
            manager.setListener(listener, true);
            sidebar.AttachToListener(listener);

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
    }
}
