/*
 * Keeps an envelope preview in step with the dialog's view model. On each DataContext change,
 * Attach moves the PropertyChanged subscriptions from the old model and its four address offsets
 * to the new one, and any change asks WPF to render again. OnRender converts the envelope's size
 * from twips to inches, lays it out long side across, and fits it inside the margin. DrawAddress
 * then turns the inch offsets into pixels with the same scale.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using WordApp.Dialogs.Mailings.Envelopes.ViewModels;

namespace WordApp.Dialogs.Mailings.Envelopes.Controls
{
    /// <summary>
    /// Draws the envelope chosen in the envelopes dialog (its DataContext, an EnvelopesViewModel)
    /// scaled into the control, with a block of lines where the return address (top left) and
    /// the delivery address (middle) go. An address at an automatic place is drawn where the
    /// engine puts it by default: the return address half an inch from the corner, the delivery
    /// address two fifths across and down.
    /// </summary>
    public class EnvelopePreviewControl : FrameworkElement
    {
        /// <summary>
        /// Envelope sizes come from the engine in twips; 1440 of them make an inch.
        /// </summary>
        private const double TwipsPerInch = 1440;
        /// <summary>
        /// Gap in device-independent pixels kept between the control's edge and the envelope on
        /// every side.
        /// </summary>
        private const double Margin = 4;

        private EnvelopesViewModel _viewModel;

        public EnvelopePreviewControl()
        {
            MinHeight = 80;
            DataContextChanged += (sender, args) => Attach(args.NewValue as EnvelopesViewModel);
        }

        private void Attach(EnvelopesViewModel viewModel)
        {
            // Unsubscribe from the previous model first, so changes in a model that is no longer
            // shown stop redrawing this control.
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel.DeliveryAddressLeft.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel.DeliveryAddressTop.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel.ReturnAddressLeft.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel.ReturnAddressTop.PropertyChanged -= ViewModel_PropertyChanged;
            }
            _viewModel = viewModel;
            if (_viewModel != null)
            {
                // Each offset is its own object raising its own PropertyChanged, so it is watched
                // besides the model itself.
                _viewModel.PropertyChanged += ViewModel_PropertyChanged;
                _viewModel.DeliveryAddressLeft.PropertyChanged += ViewModel_PropertyChanged;
                _viewModel.DeliveryAddressTop.PropertyChanged += ViewModel_PropertyChanged;
                _viewModel.ReturnAddressLeft.PropertyChanged += ViewModel_PropertyChanged;
                _viewModel.ReturnAddressTop.PropertyChanged += ViewModel_PropertyChanged;
            }
            // Redraw even when the new model is null; OnRender then returns early and the control
            // shows nothing.
            InvalidateVisual();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var envelope = _viewModel?.SelectedEnvelope?.Envelope;
            // Nothing is drawn without an envelope, or when the margins leave no room.
            if (envelope == null || ActualWidth <= 2 * Margin || ActualHeight <= 2 * Margin)
            {
                return;
            }

            double widthInches = envelope.getWidth() / TwipsPerInch;
            double heightInches = envelope.getHeight() / TwipsPerInch;
            // A zero or negative size would give an infinite or negative scale.
            if (widthInches <= 0 || heightInches <= 0)
            {
                return;
            }

            // Landscape: the long side across.
            double longSide = Math.Max(widthInches, heightInches);
            double shortSide = Math.Min(widthInches, heightInches);
            // The smaller fit wins: for 9.5 x 4.125 in in a 200 x 100 control, 192/9.5 ≈ 20.2 and
            // 92/4.125 ≈ 22.3, so 20.2 pixels per inch.
            double scale = Math.Min((ActualWidth - 2 * Margin) / longSide, (ActualHeight - 2 * Margin) / shortSide);
            var envelopeRect = new Rect(Margin, Margin, longSide * scale, shortSide * scale);
            drawingContext.DrawRectangle(Brushes.White, new Pen(Brushes.Gray, 1), envelopeRect);

            // An automatic return address sits half an inch from the left and top edges.
            double returnLeft = _viewModel.ReturnAddressLeft.IsAuto ? 0.5 : _viewModel.ReturnAddressLeft.Value;
            double returnTop = _viewModel.ReturnAddressTop.IsAuto ? 0.5 : _viewModel.ReturnAddressTop.Value;
            if (_viewModel.HasReturnAddress)
            {
                DrawAddress(drawingContext, envelopeRect, scale, returnLeft, returnTop);
            }

            // For a 9.5 x 4.125 in envelope, an automatic delivery address starts 3.8 in across
            // and 1.65 in down.
            double deliveryLeft = _viewModel.DeliveryAddressLeft.IsAuto ? longSide * 0.4 : _viewModel.DeliveryAddressLeft.Value;
            double deliveryTop = _viewModel.DeliveryAddressTop.IsAuto ? shortSide * 0.4 : _viewModel.DeliveryAddressTop.Value;
            DrawAddress(drawingContext, envelopeRect, scale, deliveryLeft, deliveryTop);
        }

        /// <summary>
        /// Three short lines at the given offset in inches, clipped to the envelope.
        /// </summary>
        private static void DrawAddress(DrawingContext drawingContext, Rect envelopeRect, double scale, double leftInches, double topInches)
        {
            // The pen thickens with the scale but never drops below one pixel.
            var pen = new Pen(Brushes.DimGray, Math.Max(1, scale * 0.04));
            // Clipping keeps a large offset from drawing outside the envelope; only the part
            // inside shows.
            drawingContext.PushClip(new RectangleGeometry(envelopeRect));
            for (int line = 0; line < 3; line++)
            {
                // Lines are 0.2 in apart; the first is 1.8 in long, the others 1.4 in.
                double y = envelopeRect.Top + (topInches + line * 0.2) * scale;
                double x = envelopeRect.Left + leftInches * scale;
                drawingContext.DrawLine(pen, new Point(x, y), new Point(x + (line == 0 ? 1.8 : 1.4) * scale, y));
            }
            // Removes this address's clip so it does not carry over to whatever is drawn next.
            drawingContext.Pop();
        }
    }
}
