/*
 * Tells a click from a drag on a table of contents entry: mouse down stores the press point, and a
 * move with the left button held that strays more than MouseMoveTolerance units on either axis
 * starts drag and drop through the TableOfContentsViewHolderModel. Mouse up ends the selection on
 * that model. A preview handler on the buttons border swallows moves made with the left button
 * released.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WordApp.ViewModels;

namespace WordApp.Views
{
    public partial class TableOfContentsView : ItemsControl
    {
        private Point _selectMouseDownPosition;

        public TableOfContentsView()
        {
            InitializeComponent();
        }

        private void SelectTOC_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _selectMouseDownPosition = e.GetPosition(this);
        }

        private void SelectTOC_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is TableOfContentsViewHolderModel tableOfContentsViewHolderModel)
            {
                tableOfContentsViewHolderModel.EndSelect();
            }
        }

        private void SelectTOC_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point currentPosition = e.GetPosition(this);
                // Each axis is checked on its own, so with the press at (10,10) a move to (17,10)
                // starts the drag while (15,15) does not.
                if (Math.Abs(currentPosition.X - _selectMouseDownPosition.X) > MouseMoveTolerance ||
                    Math.Abs(currentPosition.Y - _selectMouseDownPosition.Y) > MouseMoveTolerance)
                {
                    if (DataContext is TableOfContentsViewHolderModel tableOfContentsViewHolderModel)
                    {
                        tableOfContentsViewHolderModel.StartDragDrop(sender);
                    }
                    // Marked handled once past the tolerance even when the DataContext is not the
                    // expected model.
                    e.Handled = true;
                }
            }
        }

        private readonly double MouseMoveTolerance = 6;

        private void ButtonsBorder_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                e.Handled = true;
            }
        }
    }
}
