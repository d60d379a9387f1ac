using MiraLor;
using MiraLor.ViewModels.Collaboration;
using WordApp.ViewModels;
using Xunit;

namespace WordApp.Tests
{
    public class Job37CollaborationTests
    {
        /// <summary>
        /// Job 37: the window's view model, made as App makes it, gives each document the word
        /// processor's co-editing delegate. Through the collaboration service's stand-in a shared
        /// file has no session to join (the rest of the delegate acts on a WordDocumentViewModel,
        /// which needs PresentationCore).
        /// </summary>
        [Fact]
        public void DocumentsGetTheWordDelegateAndTheStandInHasNoSession()
        {
            var window = new WordOfficeWindowViewModel(new WindowViewModelParams(null, null, null, new MessageBoxCollaborationUI(), null));
            var collaboration = new CollaborationManager(window.CollaborationDelegateCreator);

            Assert.True(collaboration.CollaborationSupported);
            IDocumentCollaborationDelegate documentDelegate = collaboration.Delegate;
            Assert.IsType<WordDocumentCollaboration>(documentDelegate);
            Assert.Equal(("", "", 0), documentDelegate.GetActiveCollaboration("shared-file", "https://proxy.invalid"));
        }
    }
}
