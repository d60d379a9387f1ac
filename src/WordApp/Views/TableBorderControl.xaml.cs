/*
 * In automation test mode only, gives each line style list entry an automation ID built from its
 * line weight when the entry's element loads. The handler walks up from the loaded element to its
 * ListBoxItem and reads the LineStyleItem bound there, doing nothing if either is missing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using MiraLor;
using MarkupConverter;

namespace WordApp.Views
{
    /// <summary>
    /// Interaction logic for TableBorderControl.xaml
    /// </summary>
    public partial class TableBorderControl : UserControl
    {
        public TableBorderControl()
        {
            this.InitializeComponent();
        }

        private void LineStyleItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (!AppConfiguration.AutomationTestModeEnabled)
            {
                return;
            }

            if (sender is DependencyObject obj)
            {
                if (obj.FindParent<ListBoxItem>(false) is ListBoxItem listBoxItem)
                {
                    if (listBoxItem.DataContext is LineStyleItem lineStyle)
                    {
                        // The ID is set on the ListBoxItem itself rather than on the loaded child;
                        // a weight of 2 yields LineStyleWidth_2.
                        AutomationProperties.SetAutomationId(listBoxItem, $"LineStyleWidth_{lineStyle.LineWeight}");
                    }
                }
            }
        }
    }
}
