/*
 * Picks the DataTemplate for an AutoCorrectIndicatorViewModel: a true FormattingIndicator selects
 * the formatting indicator template, anything else the correct indicator template, each looked up
 * by resource key starting from the container element.
 */
using System.Windows;
using System.Windows.Controls;
using MiraLor;

namespace WordApp.Views
{
    public class AutoCorrectIndicatorDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element)
            {
                if (item is AutoCorrectIndicatorViewModel viewModel)
                {
                    // FindResource throws when the key is not found in the element's resource
                    // chain or the application resources, while a resource of another type comes
                    // back as null through the as cast.
                    return viewModel.FormattingIndicator ?
                        element.FindResource("formattingIndicatorTemplate") as DataTemplate :
                        element.FindResource("correctIndicatorTemplate") as DataTemplate;
                }
            }

            // Reached for items of any other type and for containers that are not
            // FrameworkElements.
            return null;
        }
    }
}
