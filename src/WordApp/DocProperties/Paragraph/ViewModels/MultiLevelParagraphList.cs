/*
 * Supplies multi-level lists, previewed by their first three levels, from both the document and
 * the library.
 */
using System.Collections.ObjectModel;
using System.Linq;
using quarefen.wordbe;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class MultiLevelParagraphList : ParagraphListBase
	{
		protected override ListPreviewType ListPreviewType => ListPreviewType.firstThreeLevelsOfList;
		protected override NumberingType NumberingType => NumberingType.MultiLevel;

		public MultiLevelParagraphList(WordDocumentViewModel documentViewModel,
			ObservableCollection<ParagraphListViewModel> uiCollection) : base(documentViewModel, uiCollection, null)
		{
		}

		protected override IntPairVector GetDocumentListIds()
		{
			var multiLeveledListIDs = _documentViewModel.MainWordDocument.getMultiLeveledListIDs();
			var intPairVector = new IntPairVector();
			// Document ids come without a level, so each is paired with -1. LoadFromDocument then
			// draws the preview at level Math.Max(0, -1) = 0, while the entry keeps level -1.
			multiLeveledListIDs.ToList().ForEach(x => intPairVector.Add(new IntIntPair(x, -1)));
			return intPairVector;
		}

		protected override IntVector GetLibraryListIds(WBEListLibraryManager manager)
		{
			return manager.getMultiLeveledListIDs();
		}
	}
}
