/*
 * Underline list item fixed to the NONE underline type; width and height pass through unchanged.
 */
namespace WordApp.Dialogs.FontEdit.ViewModels
{
	public class NoUnderlineStyleViewModel : UnderlineStyleItemViewModel
	{
		public NoUnderlineStyleViewModel(double width, double height)
			: base(quarefen.wordbe.UnderlineProperty.NONE, width, height)
		{
		}
	}
}
