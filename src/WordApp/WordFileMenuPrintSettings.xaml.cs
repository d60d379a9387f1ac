/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using QuareFen.Office.Controls;
using WordApp.Dialogs.Mailings.Envelopes.Controls;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for WordFileMenuPrintSettings.xaml
    /// </summary>
    public partial class WordFileMenuPrintSettings : UserControl
    {
        public WordFileMenuPrintSettings()
        {
            // Builds the XAML-defined element tree; named elements stay null until this call runs.
            this.InitializeComponent();
        }
    }
}
