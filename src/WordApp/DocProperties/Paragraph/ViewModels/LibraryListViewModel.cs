/*
 * Entry for a list from the list library; the constructor taking an image leaves the numbering
 * type as NoNumbering.
 */
using System.Windows.Media;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class LibraryListViewModel : ParagraphListViewModel
	{
		public LibraryListViewModel(int listId, ImageSource image)
			: base(listId, image)
		{
		}

		public LibraryListViewModel(int listId, NumberingType numberingType)
			: base(listId, numberingType)
		{
		}
	}
}
