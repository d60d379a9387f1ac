/*
 * Internal underline list item fixed to the WORDS underline type, with width and height from the
 * caller.
 */
namespace WordApp.Dialogs.FontEdit.ViewModels
{
	internal class WordsOnlyUnderlineStyleViewModel : UnderlineStyleItemViewModel
	{
		public WordsOnlyUnderlineStyleViewModel(double width, double height)
			: base(quarefen.wordbe.UnderlineProperty.WORDS, width, height)
		{
		}
	}
}
