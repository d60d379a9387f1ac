using System;
using MiraLor.RecentFiles.ViewModels;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;

namespace MiraLor
{
    /// <summary>
    /// What the application hands to its window's view model.
    /// </summary>
    public interface IWindowViewModelParams
    {
        /// <summary>
        /// Makes the application's file menu parts.
        /// </summary>
        MSFactoryCreator FactoryCreator { get; }

        RecentFilesViewModel RecentFiles { get; }

        IDocumentDialogService DialogService { get; }

        /// <summary>
        /// How the window tells the user about co-editing.
        /// </summary>
        ICollaborationUI CollaborationUI { get; }

        /// <summary>
        /// Makes the application's co-editing delegate for a document; null when the application
        /// does not support co-editing.
        /// </summary>
        Func<IDocumentCollaborationDelegate> CollaborationDelegateCreator { get; }
    }
}
