/*
 * Base entry for a list picker, holding a list id, a numbering type and a preview image that
 * raises change notification when set.
 */
using System;
using System.Windows.Media;
using Prism.Mvvm;
using static quarefen.wordbe.EditorView;

namespace WordApp.DocProperties.Paragraph.ViewModels
{
	public class ParagraphListViewModel : BindableBase, IEquatable<ParagraphListViewModel>
	{
		private ImageSource image;

		public ImageSource Image
		{
			get => image;
			set => SetProperty(ref image, value);
		}

		public int ListId { get; private set; }

		public NumberingType NumberingType { get; private set; }

		public ParagraphListViewModel(int listId) : this(listId, null, NumberingType.NoNumbering)
		{
		}

		public ParagraphListViewModel(int listId, ImageSource image)
			: this(listId, image, NumberingType.NoNumbering)
		{
		}

		public ParagraphListViewModel(int listId, NumberingType numberingType) : this(listId, null, numberingType)
		{
		}

		public ParagraphListViewModel(int listId, ImageSource image, NumberingType numberingType)
		{
			ListId = listId;
			Image = image;
			NumberingType = numberingType;
		}

		/// <summary>
		/// Only list id and numbering type are compared, so an entry with a newly drawn image still
		/// equals the one already shown; the comparison in AddListIfChanged depends on this.
		/// </summary>
		public virtual bool Equals(ParagraphListViewModel? other)
		{
			return ListId.Equals(other.ListId) &&
			       NumberingType.Equals(other.NumberingType);
		}
	}
}
