/*
 * Clamps the zoom to a range and keeps a slider and a percent box in step with it. OnApplyTemplate
 * finds the four template parts and hooks their events. Every change to Zoom, from a part or a
 * binding, passes through CoerceZoom and then ShowZoom, which writes the value back to both parts.
 * The slider handler writes to Zoom only when the values differ, so the slider and Zoom do not
 * keep updating each other. Changing MinZoom or MaxZoom coerces Zoom again against the new range.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// The zoom control of a status bar: a slider and a box with the zoom in percent, between
    /// buttons that zoom out and in by ten percent. Moving the slider, typing a percentage and
    /// Enter, or a button click sets Zoom, which is bound to the zoom of the view.
    /// </summary>
    [TemplatePart(Name = SliderPartName, Type = typeof(Slider))]
    [TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
    [TemplatePart(Name = ZoomOutPartName, Type = typeof(ButtonBase))]
    [TemplatePart(Name = ZoomInPartName, Type = typeof(ButtonBase))]
    public class ZoomSlideAndEditControl : Control
    {
        private const string SliderPartName = "PART_Slider";
        private const string TextBoxPartName = "PART_TextBox";
        private const string ZoomOutPartName = "PART_ZoomOut";
        private const string ZoomInPartName = "PART_ZoomIn";
        /// <summary>
        /// The zoom buttons snap to multiples of this step before moving one step.
        /// </summary>
        private const double ButtonStep = 10;

        /// <summary>
        /// The zoom in percent (100 is actual size), kept between MinZoom and MaxZoom.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(ZoomSlideAndEditControl),
                new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnZoomChanged, CoerceZoom));

        /// <summary>
        /// MinZoom and MaxZoom bound Zoom and the slider; changing either re-clamps the current
        /// zoom.
        /// </summary>
        public static readonly DependencyProperty MinZoomProperty =
            DependencyProperty.Register(nameof(MinZoom), typeof(double), typeof(ZoomSlideAndEditControl),
                new FrameworkPropertyMetadata(10.0, OnRangeChanged));

        public static readonly DependencyProperty MaxZoomProperty =
            DependencyProperty.Register(nameof(MaxZoom), typeof(double), typeof(ZoomSlideAndEditControl),
                new FrameworkPropertyMetadata(500.0, OnRangeChanged));

        /// <summary>
        /// Null before a template is applied, or when the template lacks that part.
        /// </summary>
        private Slider _slider;
        private TextBox _textBox;
        private ButtonBase _zoomOutButton;
        private ButtonBase _zoomInButton;

        static ZoomSlideAndEditControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomSlideAndEditControl), new FrameworkPropertyMetadata(typeof(ZoomSlideAndEditControl)));
        }

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }

        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // Unhooks the previous template's parts so they stop setting Zoom after the template
            // is replaced.
            if (_slider != null)
            {
                _slider.ValueChanged -= Slider_ValueChanged;
            }
            if (_textBox != null)
            {
                _textBox.KeyDown -= TextBox_KeyDown;
                _textBox.LostKeyboardFocus -= TextBox_LostKeyboardFocus;
            }
            if (_zoomOutButton != null)
            {
                _zoomOutButton.Click -= ZoomOut_Click;
            }
            if (_zoomInButton != null)
            {
                _zoomInButton.Click -= ZoomIn_Click;
            }

            base.OnApplyTemplate();

            _slider = GetTemplateChild(SliderPartName) as Slider;
            _textBox = GetTemplateChild(TextBoxPartName) as TextBox;
            _zoomOutButton = GetTemplateChild(ZoomOutPartName) as ButtonBase;
            _zoomInButton = GetTemplateChild(ZoomInPartName) as ButtonBase;

            if (_slider != null)
            {
                _slider.ValueChanged += Slider_ValueChanged;
            }
            if (_textBox != null)
            {
                _textBox.KeyDown += TextBox_KeyDown;
                _textBox.LostKeyboardFocus += TextBox_LostKeyboardFocus;
            }
            if (_zoomOutButton != null)
            {
                _zoomOutButton.Click += ZoomOut_Click;
            }
            if (_zoomInButton != null)
            {
                _zoomInButton.Click += ZoomIn_Click;
            }

            // Zoom may have changed before the parts existed, so the new parts are filled here.
            ShowZoom();
        }

        /// <summary>
        /// Puts the zoom on the slider and in the box.
        /// </summary>
        private void ShowZoom()
        {
            if (_slider != null)
            {
                // Minimum and Maximum are set before Value because the slider clamps Value to its
                // own range.
                _slider.Minimum = MinZoom;
                _slider.Maximum = MaxZoom;
                _slider.Value = Zoom;
            }
            if (_textBox != null)
            {
                // Shows whole percents only; 133.3 is shown as "133%".
                _textBox.Text = Math.Round(Zoom).ToString(CultureInfo.CurrentCulture) + "%";
            }
        }

        /// <summary>
        /// Takes the percentage typed in the box ("150" or "150%"); other text brings back the
        /// current zoom.
        /// </summary>
        private void CommitText()
        {
            // Removes spaces and a trailing percent sign in that order, so "150 %" becomes "150".
            string text = _textBox.Text.Trim().TrimEnd('%').Trim();
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double zoom))
            {
                // Coerced on assignment; with the default range, typing 900 gives 500.
                Zoom = zoom;
            }
            // Runs even when Zoom did not change, for example when the text is unreadable or
            // coerces to the same value; OnZoomChanged would not fire then and the typed text
            // would stay.
            ShowZoom();
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ShowZoom sets the slider's value, which raises this event again; the check stops
            // that loop.
            if (e.NewValue != Zoom)
            {
                Zoom = e.NewValue;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
                // Selects the text so the next typing replaces it.
                _textBox.SelectAll();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Drops the typed text and shows the current zoom.
                ShowZoom();
                e.Handled = true;
            }
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Leaving the box commits the typed value, just as Enter does.
            CommitText();
        }

        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            // Example: 125 rounds up to 130, which gives 120; 120 stays 120, which gives 110.
            Zoom = Math.Ceiling(Zoom / ButtonStep) * ButtonStep - ButtonStep;
        }

        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Example: 125 rounds down to 120, which gives 130; 120 gives 130.
            Zoom = Math.Floor(Zoom / ButtonStep) * ButtonStep + ButtonStep;
        }

        private static object CoerceZoom(DependencyObject d, object baseValue)
        {
            var control = (ZoomSlideAndEditControl)d;
            double zoom = (double)baseValue;
            // A NaN result from parsing keeps the current zoom.
            if (double.IsNaN(zoom))
            {
                return control.Zoom;
            }
            // Example: with the default range of 10 to 500, a value of 5 becomes 10.
            return Math.Min(Math.Max(zoom, control.MinZoom), control.MaxZoom);
        }

        private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ZoomSlideAndEditControl)d).ShowZoom();
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // CoerceZoom runs again against the new bounds. For example, lowering MaxZoom to 200
            // while the zoom is 300 sets the zoom to 200. ShowZoom still updates the slider's
            // range when the zoom does not change.
            d.CoerceValue(ZoomProperty);
            ((ZoomSlideAndEditControl)d).ShowZoom();
        }
    }
}
