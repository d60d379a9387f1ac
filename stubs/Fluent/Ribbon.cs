// Replaces Fluent.Ribbon of the Fluent.Ribbon library, which no package registry here serves.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// The ribbon: a strip of RibbonTabItems (its items) over the groups of the selected tab.
    /// </summary>
    public class Ribbon : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RibbonTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TabItem;
        }
    }
}
