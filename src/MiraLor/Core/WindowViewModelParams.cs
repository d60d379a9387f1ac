using System;
using MiraLor.RecentFiles.ViewModels;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;

namespace MiraLor
{
    /// <summary>
    /// What the application hands to its window's view model.
    /// </summary>
    public class WindowViewModelParams : IWindowViewModelParams
    {
        public WindowViewModelParams(
            MSFactoryCreater factoryCreater,
            RecentFilesViewModel recentFiles,
            IDocumentDialogService dialogService,
            ICollaborationUI collaborationUI,
            Func<IDocumentCollaborationDelegate> collaborationDelegateCreator)
        {
            FactoryCreater = factoryCreater;
            RecentFiles = recentFiles;
            DialogService = dialogService;
            CollaborationUI = collaborationUI;
            CollaborationDelegateCreator = collaborationDelegateCreator;
        }

        public MSFactoryCreater FactoryCreater { get; }

        public RecentFilesViewModel RecentFiles { get; }

        public IDocumentDialogService DialogService { get; }

        public ICollaborationUI CollaborationUI { get; }

        public Func<IDocumentCollaborationDelegate> CollaborationDelegateCreator { get; }
    }
}
