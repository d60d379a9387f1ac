/*
 * Keeps the start number field and the continue from previous checkbox exclusive: entering a
 * number unchecks the box, and checking the box clears the number.
 */
using System.Windows;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for InsertPageNumbersControl.xaml
    /// </summary>
    public partial class InsertPageNumbersControl
    {
        public InsertPageNumbersControl()
        {
            InitializeComponent();
        }

        private void xContinueFromNumericUpDown_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (xContinueFromNumericUpDown.Value.HasValue)
            {
                // When the checkbox handler clears the value, HasValue is false here, so the box
                // is not unchecked again.
                xContinueFromPreviousCheckBox.IsChecked = false;
            }
        }

        private void xContinueFromPreviousCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (xContinueFromPreviousCheckBox.IsChecked.HasValue && xContinueFromPreviousCheckBox.IsChecked.Value)
            {
                xContinueFromNumericUpDown.Value = null;
            }
        }
    }
}
