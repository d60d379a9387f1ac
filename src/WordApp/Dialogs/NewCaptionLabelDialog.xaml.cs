/*
 * Code-behind for a dialog that asks for a new caption label, focusing the text box on open and
 * accepting the entry only when it is non-empty and has no backslash.
 */
using System;
using System.Linq;
using System.Windows;


namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for NewCaptionLabelDialog.xaml
    /// </summary>
    public partial class NewCaptionLabelDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        public NewCaptionLabelDialog()
        {
            InitializeComponent();
            xNewLabel.Focus();
        }

        public bool? DialogResult { get; protected set; }

        public string Label { get => this.xNewLabel.Text; }

        private void OnButtonOK(object sender, RoutedEventArgs e)
        {
            if (!this.Label.Contains("\\") && this.Label.Length > 0)
            {
                base.DialogResult = true;
            }
            // Close runs even for a rejected label, so the window shuts without a true result.
            Close();
        }
    }
}
