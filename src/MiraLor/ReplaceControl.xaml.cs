using System.Windows;
using System.Windows.Controls;

namespace MiraLor
{
    /// <summary>
    /// The replace tab of the find and replace dialog, bound to the dialog's
    /// <see cref="ReplaceControlViewModel"/>.
    /// </summary>
    public partial class ReplaceControl : UserControl
    {
        public ReplaceControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enter in the pattern box finds the next match, as the Find Next button does.
        /// </summary>
        private void SearchInvoked(object sender, RoutedEventArgs e)
        {
            if (DataContext is ReplaceControlViewModel viewModel)
            {
                DelegateAndRoutedCommandsManager.CallExecute(viewModel.FindNextCommand, null);
            }
        }
    }
}
