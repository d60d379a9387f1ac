/*
 * When the control has loaded, asks a StyleListViewModel found in its DataContext to build its
 * style items; a null DataContext or one of another type leaves the list untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
using MiraLor;

namespace WordApp.Views
{
    /// <summary>
    /// Interaction logic for StyleListControl.xaml
    /// </summary>
    public partial class StyleListControl : UserControl
    {
        public StyleListControl()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Building waits for Loaded, so whichever DataContext is set by then is the one used.
            if (DataContext is StyleListViewModel styleListViewModel)
            {
                styleListViewModel.InitStyleItems();
            }
        }
    }
}
