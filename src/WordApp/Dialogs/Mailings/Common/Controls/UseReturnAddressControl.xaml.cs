/*
 * Code-behind for the return address user control. Its constructor only loads the markup.
 */
using System.Windows.Controls;

namespace WordApp.Dialogs.Mailings.Common.Controls
{
    /// <summary>
    /// Interaction logic for UseReturnAddressControl.xaml
    /// </summary>
    public partial class UseReturnAddressControl : UserControl
    {
        public UseReturnAddressControl()
        {
            InitializeComponent();
        }
    }
}
