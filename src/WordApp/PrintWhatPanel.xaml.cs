/*
 * User control for the print-what section, with a title and an export flag held as dependency
 * properties for its XAML. Its watermark text box handles Tab itself, so Tab and Shift+Tab move
 * focus to the next or previous element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WordApp
{
    public partial class PrintWhatPanel : UserControl
    {
        public PrintWhatPanel()
        {
            this.InitializeComponent();
        }

        public string PrintWhatTitle
        {
            get => (string)this.GetValue(PrintWhatTitleProperty);
            set => this.SetValue(PrintWhatTitleProperty, value);
        }

        public static readonly DependencyProperty PrintWhatTitleProperty =
            DependencyProperty.Register(
                nameof(PrintWhatTitle),
                typeof(string),
                typeof(PrintWhatPanel),
                new PropertyMetadata(string.Empty));


        public bool IsLocatedInExport
        {
            get => (bool)this.GetValue(IsLocatedInExportProperty);
            set => this.SetValue(IsLocatedInExportProperty, value);
        }

        /// <summary>
        /// Registered with null metadata, so the default is false.
        /// </summary>
        public static readonly DependencyProperty IsLocatedInExportProperty =
            DependencyProperty.Register(nameof(IsLocatedInExport), typeof(bool), typeof(PrintWhatPanel), null);


        private void WatermarkTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                var request = new TraversalRequest(FocusNavigationDirection.Next);
                // Either Shift key reverses the direction. Ctrl and Alt are not checked, so
                // Ctrl+Tab also moves focus forward.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    request = new TraversalRequest(FocusNavigationDirection.Previous);
                
                (sender as UIElement)?.MoveFocus(request);

                // Marked handled so that nothing else processes the Tab once focus has moved.
                e.Handled = true;
            }
        }
    }
}
