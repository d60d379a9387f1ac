using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// An editable combo box of font sizes in points. A size picked from the list or typed and
    /// confirmed with Enter becomes SelectedFontSize; sizes are kept between 1 and 1638 points and
    /// rounded to half points. A null SelectedFontSize (a selection of several sizes) shows an
    /// empty box.
    /// </summary>
    public class RadRibbonFontSizeComboBox : ComboBox
    {
        private const double MinFontSize = 1;
        private const double MaxFontSize = 1638;

        private static readonly double[] StandardSizes = { 8, 9, 10, 10.5, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        public static readonly DependencyProperty SelectedFontSizeProperty =
            DependencyProperty.Register(nameof(SelectedFontSize), typeof(double?), typeof(RadRibbonFontSizeComboBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedFontSizeChanged));

        /// <summary>
        /// Set while the box shows SelectedFontSize, so that showing it is not taken for a choice of
        /// the user.
        /// </summary>
        private bool _showingSize;

        public RadRibbonFontSizeComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            ItemsSource = StandardSizes;
        }

        /// <summary>
        /// Raised after the user has chosen a size, with this box as the argument, so that the host
        /// can put the focus where it belongs (a ribbon gives it back to the document, a dialog to
        /// the box itself).
        /// </summary>
        public event Action<object> ExternalRestoreFocusEvent;

        public double? SelectedFontSize
        {
            get { return (double?)GetValue(SelectedFontSizeProperty); }
            set { SetValue(SelectedFontSizeProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if (!_showingSize && SelectedItem is double size && IsDropDownOpen)
            {
                SelectedFontSize = size;
                ExternalRestoreFocusEvent?.Invoke(this);
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // A size picked with the mouse closes the list before SelectionChanged sees it open.
            if (SelectedItem is double size && size != SelectedFontSize)
            {
                SelectedFontSize = size;
                ExternalRestoreFocusEvent?.Invoke(this);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
                ExternalRestoreFocusEvent?.Invoke(this);
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Escape)
            {
                ShowSize();
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            if (!IsKeyboardFocusWithin)
            {
                CommitText();
            }
        }

        /// <summary>
        /// Takes the typed size. Text that is not a number brings back the current size.
        /// </summary>
        private void CommitText()
        {
            string text = (Text ?? string.Empty).Trim();
            if (text.EndsWith("pt", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(0, text.Length - 2).Trim();
            }

            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double size)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
            {
                size = Math.Round(Math.Min(Math.Max(size, MinFontSize), MaxFontSize) * 2) / 2;
                if (size != SelectedFontSize)
                {
                    SelectedFontSize = size;
                }
            }

            ShowSize();
        }

        /// <summary>
        /// Shows SelectedFontSize in the box, selecting it in the list when it is a standard size.
        /// </summary>
        private void ShowSize()
        {
            _showingSize = true;
            try
            {
                double? size = SelectedFontSize;
                SelectedItem = size.HasValue && StandardSizes.Contains(size.Value) ? (object)size.Value : null;
                Text = size.HasValue ? size.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
            }
            finally
            {
                _showingSize = false;
            }
        }

        private static void OnSelectedFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadRibbonFontSizeComboBox)d).ShowSize();
        }
    }
}
