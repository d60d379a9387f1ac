/*
 * Draws a label preview as a rounded rectangle, reusing the MailingPreviewControl drawing through
 * overrides. The label size comes from two double dependency properties in inches, which the base
 * class reaches through MailingWidthProperty and MailingHeightProperty; changes to either one go
 * to InvalidateOnChanged. One fixed block of placeholder address lines is supplied for the
 * preview.
 */
using quarefen.MeasureTypes;
using System.Windows;
using System.Windows.Media;

namespace WordApp.Dialogs.Mailings.Labels.Controls
{
	public class LabelPreviewControl : MailingPreviewControl
	{
		/// <summary>
		/// Registered under the name LabelWidthIn, so bindings and styles must use that name rather
		/// than the field name.
		/// </summary>
		public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.Register(nameof(LabelWidthIn), typeof(double), typeof(LabelPreviewControl),
				new PropertyMetadata( 0.0d, InvalidateOnChanged ));

		public static readonly DependencyProperty LabelHeightProperty = DependencyProperty.Register(nameof(LabelHeightIn), typeof(double), typeof(LabelPreviewControl),
			new PropertyMetadata( 0.0d, InvalidateOnChanged ));

		/// <summary>
		/// Corner radii passed to DrawRoundedRectangle, in the drawing's own units rather than in
		/// inches.
		/// </summary>
		private double LabelRadiusX { get; } = 5;
		private double LabelRadiusY { get; } = 5;

		public double LabelWidthIn
		{
			get => (double)GetValue(LabelWidthProperty);
			set => SetValue(LabelWidthProperty, value);
		}

		public double LabelHeightIn
		{
			get => (double)GetValue(LabelHeightProperty);
			set => SetValue(LabelHeightProperty, value);
		}

		protected override System.Collections.Generic.IList<Common.AddressLines> AddressLines { get; set; }
			= new System.Collections.Generic.List<Common.AddressLines>()
			{ new Common.AddressLines()
				{
					// Four lines, each 3 long and spaced 0.2 apart, starting 0.2 in from the
					// top-left on both axes, all in inches as the In suffixes show.
					MarginTopLeftIn = new System.Windows.Point(0.2,0.2),
					SpacingIn = 0.2,
					LengthIn = 3,
					Count = 4,
				}
			};

		protected override DependencyProperty MailingHeightProperty => LabelHeightProperty;

		protected override DependencyProperty MailingWidthProperty => LabelWidthProperty;

		protected override void DrawMailingOutline( DrawingContext drawingContext )
		{
			drawingContext.DrawRoundedRectangle( FillBrush, StrokePen, MailingRectPx, LabelRadiusX, LabelRadiusY );
		}
	}
}
