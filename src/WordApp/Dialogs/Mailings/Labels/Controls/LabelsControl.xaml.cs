/*
 * Code-behind for the labels user control; it only builds the control from its XAML.
 */
using System.Windows.Controls;

namespace WordApp.Dialogs.Mailings.Labels.Controls
{
    public partial class LabelsControl : UserControl
    {
        public LabelsControl()
        {
            this.InitializeComponent();
        }
    }
}
