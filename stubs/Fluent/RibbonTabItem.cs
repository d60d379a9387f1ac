// Replaces Fluent.RibbonTabItem of the Fluent.Ribbon library, which no package registry here
// serves.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// A ribbon tab: its Header in the tab strip and, while selected, its group boxes side by side.
    /// </summary>
    [ContentProperty(nameof(Groups))]
    public class RibbonTabItem : TabItem
    {
        public RibbonTabItem()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            Content = new ItemsControl
            {
                ItemsSource = Groups,
                ItemsPanel = new ItemsPanelTemplate(panel)
            };
        }

        public ObservableCollection<RibbonGroupBox> Groups { get; } = new ObservableCollection<RibbonGroupBox>();
    }
}
