/*
 * Lets the user pick one of five text directions through toggle buttons and shows a matching
 * preview image. Every change, whether from the TextDirection setter or a button handler, goes
 * through SetTextDirection. It unchecks the button for the old value, checks the button for the
 * new value and swaps the preview. ShowTableDirections hides or shows the two rotate-all-text
 * buttons and their labels. Button_Click records a true dialog result, while the direction
 * handlers only change the selection.
 */
using MiraLor;
using System.Windows;
using System.Windows.Media.Imaging;
using Fluent;
using quarefen.wordbe;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for TextDirectionDialog.xaml
    /// </summary>
    public partial class TextDirectionDialog : DialogWindow
    {
        private TextDirectionProperty _textDirection;
        /// <summary>
        /// Indexed by the enum value cast to int, so this order must follow the numeric order of
        /// TextDirectionProperty, and only values 0 to 4 have an image.
        /// </summary>
        private readonly BitmapImage[] _previewImages = { DpiAwareImageTools.LoadImage("Horizontal_Text_Preview", "png"),
                                                 DpiAwareImageTools.LoadImage("Rotate_All_Text_90_Preview", "png"),
                                                 DpiAwareImageTools.LoadImage("Rotate_All_Text_270_Preview", "png"),
                                                 DpiAwareImageTools.LoadImage("Rotate_ComplexScript_270_Preview", "png"),
                                                 DpiAwareImageTools.LoadImage("Rotate_Latin_Text_90_Preview", "png")};
        private bool _showTableDirections = true;

        public TextDirectionDialog()
        {
            InitializeComponent();
            // On this first call the field still holds the enum's default value, so the button
            // unchecked first is the one for that value.
            SetTextDirection(TextDirectionProperty.lrTb);
            SetTableDirectionsVisibility(Visibility.Visible);
        }

        public TextDirectionProperty TextDirection
        {
            get
            {
                return _textDirection;
            }

            set
            {
                SetTextDirection(value);
            }
        }

        public bool ShowTableDirections
        {
            get
            {
                return _showTableDirections;
            }

            set
            {
                // Acts only on a change, and the constructor has already made the controls visible
                // to match the initial true.
                if (_showTableDirections != value)
                {
                    _showTableDirections = value;
                    // Hidden rather than collapsed, so the remaining buttons keep their places in
                    // the layout.
                    SetTableDirectionsVisibility(value ? Visibility.Visible : Visibility.Hidden);
                }
            }
        }

        private void Horizontal_Click(object sender, RoutedEventArgs e)
        {
            TextDirection = TextDirectionProperty.lrTb;
        }

        private void RotateComplexScript270_Click(object sender, RoutedEventArgs e)
        {
            TextDirection = TextDirectionProperty.lrTbV;
        }

        private void RotateLatinText90_Click(object sender, RoutedEventArgs e)
        {
            TextDirection = TextDirectionProperty.tbRlV;
        }

        private void RotateAllText90_Click(object sender, RoutedEventArgs e)
        {
            TextDirection = TextDirectionProperty.tbRl;
        }

        private void RotateAllText270_Click(object sender, RoutedEventArgs e)
        {
            TextDirection = TextDirectionProperty.btLr;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void SetTextDirection(TextDirectionProperty newDir)
        {
            // Setting the current value again unchecks and then rechecks the same button, which
            // leaves it checked.
            ButtonForDirection(_textDirection).IsChecked = false;
            _textDirection = newDir;
            ButtonForDirection(_textDirection).IsChecked = true;
            PreviewImage.Source = _previewImages[(int)_textDirection];
        }

        private void SetTableDirectionsVisibility(Visibility visibility)
        {
            RotateAllText90.Visibility = visibility;
            RotateAllText270.Visibility = visibility;
            RotateAllText90Label.Visibility = visibility;
            RotateAllText270Label.Visibility = visibility;
        }

        /// <summary>
        /// Any value without a case returns null, so callers must pass only these five values or
        /// the IsChecked access in SetTextDirection fails.
        /// </summary>
        private ToggleButton ButtonForDirection(TextDirectionProperty dir)
        {
            ToggleButton res = null;
            switch (dir)
            {
                case TextDirectionProperty.lrTb:
                    res = Horizontal;
                    break;

                case TextDirectionProperty.tbRl:
                    res = RotateAllText90;
                    break;

                case TextDirectionProperty.btLr:
                    res = RotateAllText270;
                    break;

                case TextDirectionProperty.lrTbV:
                    res = RotateComplexScript270;
                    break;

                case TextDirectionProperty.tbRlV:
                    res = RotateLatinText90;
                    break;
            }

            return res;
        }
    }
}
