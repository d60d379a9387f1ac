/*
 * Entry standing for no list at all, with list id -1.
 */
namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class NoneParagraphListViewModel : ParagraphListViewModel
	{
		public NoneParagraphListViewModel() : base(-1)
		{
		}
	}
}
