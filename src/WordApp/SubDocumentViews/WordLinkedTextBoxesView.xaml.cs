/*
 * Code-behind for the linked text boxes view. It shifts mouse points by the view model's scroll
 * before the base view converts them, focuses the IME cursor when it loads, records the canvas as
 * the items panel, and passes touch selection changes on to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using WordApp.BaseWordView;
using MiraLor;
using MiraLor.Input;

namespace WordApp.SubDocumentViews
{
    /// <summary>
    /// Interaction logic for WordLinkedTextBoxesView.xaml
    /// </summary>
    public partial class WordLinkedTextBoxesView : WordBaseView
    {
        public WordLinkedTextBoxesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subtracting the scroll turns a point on the scrolled view into one in unscrolled
        /// content; for example, a click at (100, 50) with scroll (0, 30) becomes (100, 20).
        /// DataContext must be a WordLinkedTextBoxesViewModel.
        /// </summary>
        protected override Point GetMousePositionForViewModel(Point pt)
        {
            var scroll = (DataContext as WordLinkedTextBoxesViewModel).Scroll;
            pt.Offset(-scroll.X, -scroll.Y);
            return base.GetMousePositionForViewModel(pt);
        }

        void IMECursor_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is IMECursor ime)
                ime.Focus();            
        }

        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {
            MyItemsPanel = (Canvas)sender;
        }

        private void TouchTextSelectionView_TextSelectionChanged(TextSelectionChangeArg arg)
        {
            _myViewModel?.TextSelectionChanged(arg);
        }
    }
}
