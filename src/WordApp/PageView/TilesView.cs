using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace WordApp.PageView
{
    /// <summary>
    /// Shows the image tiles of one rectangle of the document (the Tiles of a TextInRectViewModel
    /// by default): each tile is an image placed at its rect on a canvas.
    /// </summary>
    public class TilesView : ItemsControl
    {
        public TilesView()
        {
            var canvas = new FrameworkElementFactory(typeof(Canvas));
            ItemsPanel = new ItemsPanelTemplate(canvas);

            var containerStyle = new Style(typeof(ContentPresenter));
            containerStyle.Setters.Add(new Setter(Canvas.LeftProperty, new Binding("Left")));
            containerStyle.Setters.Add(new Setter(Canvas.TopProperty, new Binding("Top")));
            ItemContainerStyle = containerStyle;

            var image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new Binding("Bitmap"));
            image.SetBinding(WidthProperty, new Binding("Width"));
            image.SetBinding(HeightProperty, new Binding("Height"));
            image.SetValue(Image.StretchProperty, Stretch.Fill);
            ItemTemplate = new DataTemplate { VisualTree = image };

            SetBinding(ItemsSourceProperty, new Binding("Tiles"));
            IsHitTestVisible = false;
        }
    }
}
