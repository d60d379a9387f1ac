/*
 * Hosts an image named xImage whose Stretch follows this control's nullable Stretch property,
 * carries left and top margin values, and reports its natural size together with those margins
 * through GetPreviewSize.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WordApp.Dialogs
{
	public partial class BasePreviewDrawerControl : UserControl
	{
		public static readonly DependencyProperty StretchProperty =
			DependencyProperty.Register(
				nameof(Stretch), typeof(Stretch?),
				typeof(BasePreviewDrawerControl),
				new PropertyMetadata(null, OnStretchChanged));

		public static readonly DependencyProperty LeftMarginProperty =
			DependencyProperty.Register(
				nameof(LeftMargin), typeof(double),
				typeof(BasePreviewDrawerControl));

		public static readonly DependencyProperty TopMarginProperty =
			DependencyProperty.Register(
				nameof(TopMargin), typeof(double),
				typeof(BasePreviewDrawerControl));

		public Stretch? Stretch
		{
			get => (Stretch?)GetValue(StretchProperty);
			set => SetValue(StretchProperty, value);
		}

		public double LeftMargin
		{
			get => (double)GetValue(LeftMarginProperty);
			set => SetValue(LeftMarginProperty, value);
		}

		public double TopMargin
		{
			get => (double)GetValue(TopMarginProperty);
			set => SetValue(TopMarginProperty, value);
		}

		public BasePreviewDrawerControl() => InitializeComponent();

		private static void OnStretchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only a non-null Stretch is copied to xImage, so setting the property back to null
			// leaves the image with the last value it received.
			if (d is BasePreviewDrawerControl control &&
			    e.NewValue is Stretch newStretch)
			{
				control.xImage.Stretch = newStretch;
			}
		}

		public (double Width, double Height, double LeftMargin, double TopMargin) GetPreviewSize()
		{
			// Measuring against unbounded space makes DesiredSize the size the content asks for,
			// rather than a size limited by the space the parent offers.
			Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return (DesiredSize.Width, DesiredSize.Height, LeftMargin, TopMargin);
		}
	}
}
