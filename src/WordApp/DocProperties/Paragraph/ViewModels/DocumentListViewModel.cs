/*
 * List entry for a list used in the document, tied to one level of that list.
 */
using System;
using System.Windows.Media;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class DocumentListViewModel : ParagraphListViewModel, IEquatable<ParagraphListViewModel>
	{
		public int Level { get; }

		public DocumentListViewModel(int listId, int level, ImageSource image, NumberingType numberingType)
			: base(listId, image, numberingType)
		{
			Level = level;
		}
		
		/// <summary>
		/// Equal only to another document entry with the same list id, numbering type and level;
		/// the base comparison is called directly, not virtually.
		/// </summary>
		public override bool Equals(ParagraphListViewModel? other)
		{
			if (other is not DocumentListViewModel otherModel)
				return false;

			return base.Equals(other) && Level.Equals(otherModel.Level);
		}
	}
}
