/*
 * Code-behind for the table-style sidebar, which moves its scroll viewer on mouse-wheel input
 * itself.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace WordApp.Sidebars.TableStyle
{
    /// <summary>
    /// Interaction logic for TableStyleControl.xaml
    /// </summary>
    public partial class TableStyleControl : UserControl
    {
        public TableStyleControl()
        {
            InitializeComponent();
            // hack for scrollviewer wheel bug
            xScroller.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnScrollViewerWheel), true);
        }

        private void OnScrollViewerWheel(object sender, MouseWheelEventArgs e)
        {
            // Subtracting Delta scrolls down for a negative delta: offset 300 with delta -120
            // becomes 420; the handler runs even for wheel events a child already marked handled.
            xScroller.ScrollToVerticalOffset(xScroller.VerticalOffset - e.Delta);
        }
    }
}
