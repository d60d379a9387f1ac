/*
 * Places an embedded sub-document editor in the whole view, rotated 90 degrees when the
 * sub-document is vertical. SetRectAndPadding records the orientation first and then sets the
 * rectangle. For vertical text, the rectangle's setter swaps width and height around the center
 * and keeps the unrotated rectangle. GetContainerPageOffsetIP turns the placed position into an
 * offset from the current page.
 */
using System.Windows;
using MiraLor;
using WordApp.WebView;
using OfficeSuite.Wpf.Controls.Rulers;
using WordApp.PageView;

namespace WordApp
{

	public class SubDocumentEditViewModel : MiraLor.ViewModelBase, ISubDocumentContainer
	{
		private Rect _rectInWholeView;
		private Rect _unrotatedRectInWholeView;
		private WordWebViewModel _textViewModel;
		private bool _isVerticalSubDocument;
		private TableResizeViewModel _resizeVM;

		public double ContentOffset { get; set; }

		public Rect RectInWholeView
		{
			get { return _rectInWholeView; }
			set
			{
				// Example for vertical text: (0, 0, 100, 40) becomes (30, -30, 40, 100). The
				// center stays at (50, 20), so a 90 degree rotation about it covers the original
				// area.
				_rectInWholeView = value;
				_unrotatedRectInWholeView = value;
				//we flip the width and height of the object so we can rotate it 
				if (_isVerticalSubDocument)
				{
					_rectInWholeView.X += (value.Width - value.Height) / 2.0;
					_rectInWholeView.Y += (value.Height - value.Width) / 2.0;
					_rectInWholeView.Width = value.Height;
					_rectInWholeView.Height = value.Width;
				}
				NotifyPropertyChanged("RectInWholeView");
				NotifyPropertyChanged("UnrotatedRectInWholeView");
				NotifyPropertyChanged("Left");
				NotifyPropertyChanged("Top");
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Height");
			}
		}

		public Rect UnrotatedRectInWholeView
		{
			get { return _unrotatedRectInWholeView; }
		}

		public double Left { get { return _rectInWholeView.Left; } }
		public double Top { get { return _rectInWholeView.Top; } }
		public double Width { get { return _rectInWholeView.Width; } }
		public double Height { get { return _rectInWholeView.Height; } }

		private double _maxHeight = double.PositiveInfinity;

		public double MaxHeight
		{
			get { return _maxHeight; }
			set
			{
				if (_maxHeight != value)
				{
					_maxHeight = value;
					NotifyPropertyChanged("MaxHeight");
				}
			}
		}


		/// <summary>
		/// Rotation and IsVerticalSubDocument are computed, so SetRectAndPadding notifies them
		/// explicitly.
		/// </summary>
		public double Rotation { get { return _isVerticalSubDocument ? 90 : 0; } }

		public bool IsVerticalSubDocument { get { return _isVerticalSubDocument; } }

		public WordWebViewModel TextViewModel
		{
			get
			{
				return _textViewModel;
			}
			set
			{
				if (_textViewModel != value)
				{
					_textViewModel = value;
					NotifyPropertyChanged("TextViewModel");
					NotifyPropertyChanged("ViewVisibility");
				}
			}
		}

		public TableResizeViewModel ResizeVM
		{
			get
			{
				return _resizeVM;
			}
			set
			{
				_resizeVM = value;
			}
		}

		public System.Windows.Visibility ViewVisibility
		{
			get
			{
				if (TextViewModel == null)
				{
					return System.Windows.Visibility.Collapsed;
				}
				else
				{
					return System.Windows.Visibility.Visible;
				}
			}
		}

		private Thickness _textPadding = new Thickness(0);
		public Thickness TextPadding
		{
			get { return _textPadding; }
			set
			{
				if (_textPadding != value)
				{
					_textPadding = value;
					NotifyPropertyChanged("TextPadding");
				}
			}
		}



		/// <summary>
		/// The flag must be set before RectInWholeView because its setter reads it. The padding
		/// field is written directly and notified afterwards, along with the values that depend on
		/// the flag.
		/// </summary>
		internal void SetRectAndPadding(Rect newRect, Thickness newPadding, bool isVerticalSubDocument)
		{
			_isVerticalSubDocument = isVerticalSubDocument;
			_textPadding = newPadding;
			RectInWholeView = newRect;
			NotifyPropertyChanged("TextPadding");
			NotifyPropertyChanged("Rotation");
			NotifyPropertyChanged("IsVerticalSubDocument");
		}

		/// <summary>
		/// Uses the placed, possibly rotated, Left and Top. ContentOffset shifts the left edge and
		/// the top padding shifts the top edge. Without a page model, the result stays in
		/// whole-view coordinates.
		/// </summary>
		public Point GetContainerPageOffsetIP(WordPagesViewModel pageModel)
		{
			double left = Left + ContentOffset;
			double top = Top + TextPadding.Top;
			if (null != pageModel)
			{
				left -= pageModel.CurrentPageRect.Left;
				top -= pageModel.CurrentPageRect.Top;
			}
			return new Point(left, top);
		}

	}

}
