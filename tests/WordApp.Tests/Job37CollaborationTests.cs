using System.Threading.Tasks;
using MiraLor;
using MiraLor.ViewModels.Collaboration;
using WordApp.ViewModels;
using Xunit;

namespace WordApp.Tests
{
    public class Job37CollaborationTests
    {
        /// <summary>
        /// Job 37: a document that opens asks for the co-editing session of its file. The window's
        /// view model, made as App makes it, gives each document the word processor's delegate;
        /// OfficeDocumentViewModel joins through CollaborationManager once its file is loaded
        /// (WordDocumentViewModel itself needs PresentationCore, so the join is run here as it
        /// calls it). The delegate is asked about the file, and with no session answered (none
        /// runs through the stand-in) the document is edited alone, not syncing.
        /// </summary>
        [Fact]
        public async Task AnOpenedDocumentAsksForItsSessionAndWithNoneIsNotSyncing()
        {
            var window = new WordOfficeWindowViewModel(new WindowViewModelParams(null, null, null, new MessageBoxCollaborationUI(), null));
            var manager = new CollaborationManager(window.CollaborationDelegateCreator, window.CollaborationUI);
            var collaboration = new DocumentCollaboration();

            await manager.JoinActiveSession(null, collaboration, "shared.docx");

            Assert.IsType<WordDocumentCollaboration>(manager.Delegate);
            Assert.Equal("shared.docx", collaboration.FileKey);
            Assert.False(collaboration.IsInSession);
            Assert.False(manager.Syncing);
        }
    }
}
