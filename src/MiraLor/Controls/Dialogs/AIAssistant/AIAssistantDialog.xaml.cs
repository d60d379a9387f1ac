using System.Windows;

namespace MiraLor.Controls.Dialogs.AIAssistant
{
    /// <summary>
    /// The AI assistant dialog, bound to an AIAssistantViewModel: the text, a button that asks
    /// for the rewritten text, the rewritten text or the message why there is none, and Insert and
    /// Cancel. Insert closes the dialog with true, and is enabled only once there is a rewritten
    /// text.
    /// </summary>
    public partial class AIAssistantDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        public AIAssistantDialog()
        {
            InitializeComponent();
        }

        private void Insert_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
