using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace WordApp.Dialogs.Mailings.Envelopes.Controls
{
    /// <summary>
    /// The part of the print settings that shows how an envelope is fed into the printer
    /// (portrait or landscape, each with its picture and description) and from which paper
    /// source. It works on the EnvelopeFeedMethodVM of its DataContext (the print view model) and
    /// is shown only when the document is laid out as an envelope.
    /// </summary>
    public class EnvelopeFeedMethodControl : UserControl
    {
        public EnvelopeFeedMethodControl()
        {
            var orientations = new ComboBox();
            orientations.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("EnvelopeFeedMethodVM.OrientationItems"));
            orientations.SetBinding(Selector.SelectedItemProperty, new Binding("EnvelopeFeedMethodVM.Orientation") { Mode = BindingMode.TwoWay });
            orientations.ItemTemplate = CreateOrientationTemplate();

            var paperSources = new ComboBox { DisplayMemberPath = "Name", Margin = new Thickness(0, 4, 0, 0) };
            paperSources.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("EnvelopeFeedMethodVM.PaperSources"));
            paperSources.SetBinding(Selector.SelectedItemProperty, new Binding("EnvelopeFeedMethodVM.SelectedPaperSource") { Mode = BindingMode.TwoWay });

            var panel = new StackPanel();
            panel.Children.Add(orientations);
            panel.Children.Add(paperSources);
            Content = panel;

            SetBinding(VisibilityProperty, new Binding("EnvelopeFeedMethodVM.DocumentHasEnvelope")
            {
                Converter = new BooleanToVisibilityConverter(),
                FallbackValue = Visibility.Collapsed
            });
        }

        /// <summary>
        /// Each way of feeding: its picture, its title and its description.
        /// </summary>
        private static DataTemplate CreateOrientationTemplate()
        {
            var image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new Binding("Image"));
            image.SetValue(FrameworkElement.WidthProperty, 32.0);
            image.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 6, 0));

            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            var description = new FrameworkElementFactory(typeof(TextBlock));
            description.SetBinding(TextBlock.TextProperty, new Binding("Description"));
            description.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);

            var texts = new FrameworkElementFactory(typeof(StackPanel));
            texts.AppendChild(title);
            texts.AppendChild(description);

            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            row.AppendChild(image);
            row.AppendChild(texts);
            return new DataTemplate { VisualTree = row };
        }
    }
}
