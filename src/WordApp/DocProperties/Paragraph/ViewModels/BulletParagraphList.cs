/*
 * Supplies the bullet-specific parts of a paragraph list panel to ParagraphListBase. It gives the
 * bulleted list ids from the open document and from the library. It also selects the entry that
 * matches the editor's current list.
 */
using quarefen.wordbe;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
    public class BulletParagraphList : ParagraphListBase
    {
        /// <summary>
        /// This has no initializer, so it returns the default value of ListPreviewType.
        /// </summary>
        protected override ListPreviewType ListPreviewType { get; }
        protected override NumberingType NumberingType { get; } = NumberingType.Bullet;

        public BulletParagraphList(WordDocumentViewModel documentViewModel, ObservableCollection<ParagraphListViewModel> uiCollection, System.Action<BindableBase> selectedItem)
            : base(documentViewModel, uiCollection, selectedItem)
        {
        }

        protected override IntPairVector GetDocumentListIds()
        {
            return _documentViewModel.MainWordDocument.getBulletedListIDs();
        }

        protected override IntVector GetLibraryListIds(WBEListLibraryManager manager)
        {
            return manager.getBulletedListIDs();
        }

        protected override void UpdateSelectedDocumentList()
        {
            // Searches only the document list entries of the UI collection.
            SetSelectedItemAction(FindDocumentListViewModel(GetEditorView().getCurrentListId(), UiCollection.OfType<DocumentListViewModel>()));
        }
    }
}
