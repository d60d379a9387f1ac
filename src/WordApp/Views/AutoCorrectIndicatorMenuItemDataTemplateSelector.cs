/*
 * Chooses the template for a MenuItemViewModel in the auto-correct indicator menu: separator items
 * get the separator template and all other items the regular menu item template, both found by
 * resource key from the container upward.
 */
using System.Windows;
using System.Windows.Controls;
using MiraLor;

namespace WordApp.Views
{
    public class AutoCorrectIndicatorMenuItemDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element)
            {
                if (item is MenuItemViewModel viewModel)
                {
                    return viewModel.Separator ?
                        element.FindResource("AutoCorrectIndicatorSeparatorMenuItemTemplate") as DataTemplate :
                        element.FindResource("AutoCorrectIndicatorMenuItemTemplate") as DataTemplate;
                }
            }

            // Returned for items that are not MenuItemViewModel and for containers that are not
            // FrameworkElements.
            return null;
        }
    }
}
