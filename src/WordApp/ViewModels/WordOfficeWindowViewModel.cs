/*
 * Word version of the shared office window view model. It creates WordDocumentViewModel instances,
 * enables collaboration through a creator method that builds a new WordDocumentCollaboration on
 * each call, and supplies the open and save dialog filters. The open filter joins an all-documents
 * entry built from the supported extensions with the localized all-files entry. Save filters are
 * given as localization keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraLor;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;
using OfficeSuite.DependencyInjection;
using OfficeSuite.Localization;
using WordApp.Utils;

namespace WordApp.ViewModels
{
    public class WordOfficeWindowViewModel : OfficeWindowViewModel
    {
        /// <summary>
        /// Holds the most recently created document view model; each CreateDocumentViewModel call
        /// replaces it.
        /// </summary>
        private WordDocumentViewModel wordDocumentViewModel;

        public WordOfficeWindowViewModel(IWindowViewModelParams windowViewModelParams) : base(windowViewModelParams)
        {
            EnableSupportForCollaboration(CollaborationDelegateCreator, windowViewModelParams.CollaborationUI);
        }

        public override bool SupportsNew => true;

        protected override string DriveRecentFilesApplicationName => DriveApplicationName.Name;

        protected override OfficeDocumentViewModel CreateDocumentViewModel(DocumentViewModelDependencies dependencies)
        {
            wordDocumentViewModel = new WordDocumentViewModel(dependencies, true);
            return wordDocumentViewModel;
        }

        public IDocumentCollaborationDelegate CollaborationDelegateCreator()
        {
            return new WordDocumentCollaboration();
        }

        protected override string FileOpenExtensions()
        {
            // The localized all-files string is inserted as it stands, so it must already hold its
            // own label|pattern pair for the filter to stay in pairs.
            return $"{GetAllDocumentsFilter()}|{LocalizersRegistry.Localize("OpenFileDialogFilterAllFiles")}";
        }

        protected override IEnumerable<string> SaveExtensionsKeys()
        {
            return new List<string>
            {
                "SaveFileDialogFilterDOCX",
                "SaveFileDialogFilterDOCM",
                "SaveFileDialogFilterDOC",
                "SaveFileDialogFilterDOTX",
                "SaveFileDialogFilterDOT",
                "SaveFileDialogFilterRTF",
                "SaveFileDialogFilterHTML",
                "SaveFileDialogFilterPDF",
                "SaveFileDialogFilterTXT"
            };
        }

        /// <summary>
        /// The same keys as SaveExtensionsKeys except the HTML entry, which is left out for cloud
        /// saves.
        /// </summary>
        protected override IEnumerable<string> CloudFileSaveExtensions()
        {
            return new List<string>
            {
                "SaveFileDialogFilterDOCX",
                "SaveFileDialogFilterDOCM",
                "SaveFileDialogFilterDOC",
                "SaveFileDialogFilterDOTX",
                "SaveFileDialogFilterDOT",
                "SaveFileDialogFilterRTF",
                "SaveFileDialogFilterPDF",
                "SaveFileDialogFilterTXT"
            };
        }

        private string GetAllDocumentsFilter()
        {
            // English fallback label, used when localization throws.
            var allDocuments = "All Documents";
            try
            {
                // Only the part before the first '|' of the localized string is kept, so a value
                // that carries its own pattern contributes just its label.
                allDocuments = LocalizersRegistry.Localize("OpenFileDialogFilterAllDocuments").Split('|')[0];
            }
            catch
            {
                // ignore
            }

            // Each extension gets a leading asterisk, and the patterns are joined with semicolons.
            // With the fallback label this gives "All Documents|*.docx;*.doc;...;*.pages".
            IEnumerable<string> allDocFormats = DocumentsSupportedExtensions.AllSupportedExtensions.Select(x => $"*{x}");

            var allFormats = string.Join(";", allDocFormats);
            return $"{allDocuments}|{allFormats}";
        }
    }
}
