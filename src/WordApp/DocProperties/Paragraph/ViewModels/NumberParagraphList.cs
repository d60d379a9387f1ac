/*
 * Supplies single-level numbering lists, previewed by the first three values of a level, from both
 * the document and the library.
 */
using System.Collections.ObjectModel;
using System.Linq;
using quarefen.wordbe;
using Prism.Mvvm;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class NumberParagraphList : ParagraphListBase
	{
		protected override ListPreviewType ListPreviewType => ListPreviewType.firstThreeValuesOfLevel;
		protected override NumberingType NumberingType => NumberingType.Numbering;

		public NumberParagraphList(WordDocumentViewModel documentViewModel,
			ObservableCollection<ParagraphListViewModel> uiCollection,
			System.Action<BindableBase> selectedItem)
			: base(documentViewModel, uiCollection, selectedItem)
		{
		}

		protected override IntPairVector GetDocumentListIds()
		{
			return _documentViewModel.MainWordDocument.getSingleLeveledListIDs();
		}

		protected override IntVector GetLibraryListIds(WBEListLibraryManager manager)
		{
			return manager.getSingleLeveledListIDs();
		}

		/// <summary>
		/// Selects the document entry matching the list at the current position. When
		/// FindDocumentListViewModel returns null, because there is no current list or no match,
		/// the callback receives null.
		/// </summary>
		protected override void UpdateSelectedDocumentList()
		{
			SetSelectedItemAction(
				FindDocumentListViewModel(
					GetEditorView().getCurrentListId(),
					UiCollection.OfType<DocumentListViewModel>()));
		}
	}
}
