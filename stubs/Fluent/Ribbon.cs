// Replaces Fluent.Ribbon of the Fluent.Ribbon library, which no package registry here serves.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Fluent
{
    /// <summary>
    /// The ribbon: a strip of RibbonTabItems (its items) over the groups of the selected tab.
    /// </summary>
    public class Ribbon : TabControl
    {
        /// <summary>
        /// The ribbon is a focus scope, as a menu or a tool bar is: a routed command of one of its
        /// buttons that nothing on the ribbon handles goes on to the element that has the window's
        /// focus (the document view, which binds the editing commands).
        /// </summary>
        static Ribbon()
        {
            FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(true));
        }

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
