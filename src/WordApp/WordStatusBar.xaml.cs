/*
 * Code-behind for the Word status bar. It limits typing in the go-to-page editor to digits and
 * lets the language button call SetLanguage on the active editor's commands.
 */
extern alias MSO;
extern alias SSO;

using MiraLor;
using MiraLor.Controls;
using MiraLor.ViewModels;
using Prism.Commands;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for WordStatusBar.xaml
    /// </summary>
    public partial class WordStatusBar : UserControl
    {
        public WordStatusBar()
        {
            InitializeComponent();
        }
        private static bool IsTextAllowed(string text)
        {
            // Matches any run of non-digits, so "12" passes, "1a" fails and an empty string
            // passes.
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }
        private void goToPageEditor_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void ButtonLanguage_Click(object sender, RoutedEventArgs e)
        {
            if (MiraLor.MSApplication.Current.MainWindow != null)
            {
                var mainWindow = App.GetWordDocument();
                // The value here is the document view model. If it is null or editing is disabled,
                // the click is left unhandled.
                if (mainWindow != null && mainWindow.EditFunctionsEnabled)
                {
                    mainWindow.ActiveEditingViewModel.DocumentEditorCommands?.SetLanguage();
                    e.Handled = true;
                }
            }
        }
    }
}
