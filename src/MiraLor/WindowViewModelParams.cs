/*
 * Carries the five values the application builds for its window's view model, stored once by the
 * constructor and read back through get-only properties, with no checks, so a null argument stays
 * null.
 */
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
            MSFactoryCreator factoryCreator,
            RecentFilesViewModel recentFiles,
            IDocumentDialogService dialogService,
            ICollaborationUI collaborationUI,
            Func<IDocumentCollaborationDelegate> collaborationDelegateCreator)
        {
            FactoryCreator = factoryCreator;
            RecentFiles = recentFiles;
            DialogService = dialogService;
            CollaborationUI = collaborationUI;
            CollaborationDelegateCreator = collaborationDelegateCreator;
        }

        public MSFactoryCreator FactoryCreator { get; }

        public RecentFilesViewModel RecentFiles { get; }

        public IDocumentDialogService DialogService { get; }

        public ICollaborationUI CollaborationUI { get; }

        /// <summary>
        /// A factory rather than a delegate: CollaborationManager takes the same Func type, invokes
        /// it only on first use, and treats a null factory or a null result as no co-editing
        /// support.
        /// </summary>
        public Func<IDocumentCollaborationDelegate> CollaborationDelegateCreator { get; }
    }
}
