using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MiraLor
{
    /// <summary>
    /// A drop-down colour picker: a button showing SelectedColor opens a palette of standard
    /// colours and a "More colors" button, which opens the system colour dialog for any other
    /// colour. Picking a colour sets SelectedColor and closes the palette.
    /// </summary>
    [TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
    [TemplatePart(Name = PalettePartName, Type = typeof(ItemsControl))]
    [TemplatePart(Name = MoreColorsPartName, Type = typeof(ButtonBase))]
    public class ColorPickerMoreColors : Control
    {
        private const string PopupPartName = "PART_Popup";
        private const string PalettePartName = "PART_Palette";
        private const string MoreColorsPartName = "PART_MoreColors";

        /// <summary>
        /// The palette: a row of greys and the standard colours.
        /// </summary>
        private static readonly IReadOnlyList<Color> PaletteColors = new[]
        {
            Colors.Black, Color.FromRgb(0x40, 0x40, 0x40), Colors.Gray, Colors.Silver, Color.FromRgb(0xD9, 0xD9, 0xD9), Colors.White,
            Color.FromRgb(0xC0, 0x00, 0x00), Colors.Red, Color.FromRgb(0xFF, 0xC0, 0x00), Colors.Yellow, Color.FromRgb(0x92, 0xD0, 0x50), Color.FromRgb(0x00, 0xB0, 0x50),
            Color.FromRgb(0x00, 0xB0, 0xF0), Color.FromRgb(0x00, 0x70, 0xC0), Color.FromRgb(0x00, 0x20, 0x60), Color.FromRgb(0x70, 0x30, 0xA0), Colors.Magenta, Colors.Brown,
        };

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register(nameof(SelectedColor), typeof(Color), typeof(ColorPickerMoreColors),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private Popup _popup;
        private ButtonBase _moreColorsButton;

        static ColorPickerMoreColors()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickerMoreColors), new FrameworkPropertyMetadata(typeof(ColorPickerMoreColors)));
        }

        public ColorPickerMoreColors()
        {
            // The swatches of the palette are buttons whose data context is their colour.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnSwatchClick));
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            if (_moreColorsButton != null)
            {
                _moreColorsButton.Click -= MoreColors_Click;
            }

            base.OnApplyTemplate();

            _popup = GetTemplateChild(PopupPartName) as Popup;
            _moreColorsButton = GetTemplateChild(MoreColorsPartName) as ButtonBase;
            if (GetTemplateChild(PalettePartName) is ItemsControl palette)
            {
                palette.ItemsSource = PaletteColors;
            }
            if (_moreColorsButton != null)
            {
                _moreColorsButton.Click += MoreColors_Click;
            }
        }

        private void OnSwatchClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is ButtonBase button && button.DataContext is Color color && button != _moreColorsButton)
            {
                SelectedColor = color;
                ClosePalette();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the system colour dialog on the current colour; a colour chosen there becomes
        /// SelectedColor, a cancel changes nothing.
        /// </summary>
        private void MoreColors_Click(object sender, RoutedEventArgs e)
        {
            ClosePalette();
            e.Handled = true;

            Color current = SelectedColor;
            using (var dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.FullOpen = true;
                dialog.AnyColor = true;
                dialog.Color = System.Drawing.Color.FromArgb(current.R, current.G, current.B);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SelectedColor = Color.FromRgb(dialog.Color.R, dialog.Color.G, dialog.Color.B);
                }
            }
        }

        private void ClosePalette()
        {
            if (_popup != null)
            {
                // SetCurrentValue keeps the binding to the toggle button, which is unchecked too.
                _popup.SetCurrentValue(Popup.IsOpenProperty, false);
            }
        }
    }
}
