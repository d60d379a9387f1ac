/*
 * Shows the print or export preview by moving the main window's actual content into this control's
 * grid. On the first show, the content is lifted out of the window, the document view model enters
 * preview mode, the zoom is saved and set to fit the page, and the current page is restored when
 * the dispatcher is idle. Static fields remember the moved view and the grid holding it, so a
 * later instance can take the view from an earlier one. When the window reports that its file menu
 * has closed, the content goes back, preview mode ends and the saved zoom is restored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MiraLor;

namespace WordApp
{
    public partial class WordDocumentPrintPreview : UserControl
    {
        /// <summary>
        /// Saved when the preview begins and restored when it ends; it is static, so every instance
        /// shares it.
        /// </summary>
        private static float zoomScale = 1;

        /// <summary>
        /// The main window's content while the preview borrows it, together with the grid currently
        /// hosting it; both are cleared when the content is returned.
        /// </summary>
        static private UIElement wordMainView;
        static private Grid wordMainViewParent;
        private readonly bool _forPrint;

        public WordDocumentPrintPreview(bool forPrint)
        {
            this._forPrint = forPrint;

            this.InitializeComponent();
            this.GetTheView(forPrint);
        }

        /// <summary>
        /// The first branch runs when the window still owns its content, that is, on the first
        /// preview since the content was returned. Otherwise the content already sits in some
        /// preview's grid; if that grid belongs to another instance, the content moves here and the
        /// zoom is refit without being saved again.
        /// </summary>
        void GetTheView(bool forPrint)
        {
            WordWindow wordMainWindow = MSApplication.Current.MainWindow as WordWindow;
            WordDocumentViewModel viewModel = App.GetWordDocument();

            UIElement wordMainContent = wordMainWindow.Content as UIElement;
            if (wordMainContent != null)
            {
                wordMainView = wordMainContent;
                wordMainViewParent = this.xWordContainerViewGrid;

                // The window's Content must be cleared before the element goes into the grid,
                // because a WPF element can have only one logical parent.
                wordMainWindow.Content = null;
                this.xWordContainerViewGrid.Children.Clear();
                this.xWordContainerViewGrid.Children.Add(wordMainContent);
                this.UpdateLayout();
                // Only this branch subscribes, so the instance that first borrowed the content is
                // the one that returns it.
                wordMainWindow.ShowHideFileMenu += this.WordMainWindow_ShowHideFileMenu;
                if (viewModel != null)
                {
                    var lastPage = 0;
                    if (viewModel.PagesViewModel != null)
                    {
                        // The page number is reduced by one before GoToPage gets it: page 3
                        // becomes 2.
                        lastPage = viewModel.PagesViewModel.CurrentPage - 1;
                    }
                    viewModel.SetPrintPreviewMode(true, forPrint);
                    WordDocumentPrintPreview.zoomScale = viewModel.MainTextViewModel.ZoomScale;
                    viewModel.PagesViewModel.ZoomFitPage.Execute(null);
                    // Deferred to ApplicationIdle so that the page jump runs after the zoom-to-fit
                    // and layout have been processed.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        new Action(() =>
                        {
                            viewModel.PagesViewModel?.GoToPage(lastPage);
                        }));
                }
            }
            else
            {
                wordMainContent = wordMainView;
                if ((wordMainContent != null) && (wordMainViewParent != this.xWordContainerViewGrid))
                {
                    // The content is detached from the old grid before it is added here, because
                    // of the same single-parent rule.
                    wordMainViewParent.Children.Clear();
                    this.xWordContainerViewGrid.Children.Clear();
                    this.xWordContainerViewGrid.Children.Add(wordMainContent);
                    this.UpdateLayout();
                    wordMainViewParent = this.xWordContainerViewGrid;
                    if (viewModel != null)
                    {
                        viewModel.SetPrintPreviewMode(true, forPrint);
                        viewModel.PagesViewModel.ZoomFitPage.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the flag is false. It unsubscribes first, then treats the first child of
        /// the hosting grid as the borrowed view, since that view is the only element ever added
        /// there.
        /// </summary>
        private void WordMainWindow_ShowHideFileMenu(object sender, bool e)
        {
            if (!e)
            {
                WordWindow wordMainWindow = MSApplication.Current.MainWindow as WordWindow;
                wordMainWindow.ShowHideFileMenu -= this.WordMainWindow_ShowHideFileMenu;
                if ((wordMainViewParent != null) && (wordMainViewParent.Children.Count > 0))
                {
                    UIElement wordMainContent = wordMainViewParent.Children[0];
                    wordMainViewParent.Children.Clear();
                    wordMainWindow.Content = wordMainContent;
                    WordDocumentViewModel viewModel = App.GetWordDocument();
                    if (viewModel != null)
                    {
                        viewModel.SetPrintPreviewMode(false, false);
                        // Puts back the zoom saved when the preview began.
                        viewModel.MainTextViewModel.ZoomScale = WordDocumentPrintPreview.zoomScale;
                    }
                    wordMainContent.UpdateLayout();
                    // With both statics cleared, the next preview takes the content from the main
                    // window again.
                    wordMainViewParent = null;
                    wordMainView = null;
                }
            }
        }

        /// <summary>
        /// Each time the control becomes visible, it rebinds to the current document and reclaims
        /// the view, which another preview instance may hold.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                WordDocumentViewModel viewModel = App.GetWordDocument();
                if (this.DataContext != viewModel)
                {
                    this.DataContext = viewModel;
                }
                this.GetTheView(this._forPrint);
            }
        }

        /// <summary>
        /// Left and Right page through the preview; any other key returns early and keeps its
        /// normal handling.
        /// </summary>
        private void xWordContainerViewGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Handles the arrows movement in the print preview
            switch (e.Key)
            {
                case Key.Left:
                    this.xNavigationControl.PrevPageCommand?.Execute(null);
                    break;
                case Key.Right:
                    this.xNavigationControl.NextPageCommand?.Execute(null);
                    break;
                default:
                    return;
            }

            e.Handled = true; // Prevents the navigation in the Controls
        }
    }
}
