/*
 * Code-behind for the envelopes user control. The constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace WordApp.Dialogs.Mailings.Envelopes.Controls
{
    /// <summary>
    /// Interaction logic for EnvelopesControl.xaml
    /// </summary>
    public partial class EnvelopesControl : UserControl
    {
        public EnvelopesControl()
        {
            InitializeComponent();
        }
    }
}
