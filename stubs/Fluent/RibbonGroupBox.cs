// Replaces Fluent.RibbonGroupBox of the Fluent.Ribbon library, which no package registry here
// serves.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A group of ribbon controls side by side, with the group's Header under them.
    /// </summary>
    public class RibbonGroupBox : HeaderedItemsControl
    {
        static RibbonGroupBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return true;
        }
    }
}
