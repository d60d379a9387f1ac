/*
 * Orders the None entry ahead of every other item and treats all other pairs as equal.
 */
using System.Collections;
using WordApp.DocProperties.Paragraph.ViewModels;

namespace WordApp.DocProperties.Paragraph.Comparer
{
	public class ParagraphListComparer : IComparer
	{
		public int Compare(object? x, object? y)
		{
			if (x is NoneParagraphListViewModel)
				return -1;
			if (y is NoneParagraphListViewModel)
				return 1;
			
			return 0;
		}
	}
}
