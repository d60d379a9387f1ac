/*
 * Shows the web layout of a document inside a scroll viewer and keeps the view model informed of
 * which part is on screen. Every scroll change is pushed to the view model as the new viewport.
 * While the view is visible, it listens to its window's resize events: a resize freezes the item
 * panel's width and suspends viewport updates until the resize ends. Mouse points are shifted by
 * the view model's web scroll offset and margin before they reach the view model, and touch
 * selection changes are forwarded to it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using MiraLor;
using MiraLor.Input;
using MiraLor.Utils;
using MiraLor.WpfUtils.Extensions;


using Application = System.Windows.Application;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using quarefen;

using Views = WordApp.Views;

using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using IDispatcher = WordApp.Utils.IDispatcher;

using WordApp.BaseWordView;
namespace WordApp.WebView
{
    /// <summary>
    /// Interaction logic for WordWebView.xaml
    /// </summary>
    public partial class WordWebView : WordBaseView
    {
        /// <summary>
        /// Reuses the ScrollViewer properties so they can be set on this view, with defaults of
        /// Auto horizontally and Visible vertically.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(typeof(WordWebView), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(typeof(WordWebView), new FrameworkPropertyMetadata(ScrollBarVisibility.Visible));
        public static readonly DependencyProperty OutsideScrollbarsProperty = DependencyProperty.Register("OutsideScrollbars", typeof(bool), typeof(WordWebView), new PropertyMetadata(false));

        public WordWebView()
        {
            InitializeComponent();
            // The viewport rectangle is made from the scroll offsets and viewport size; it is
            // skipped while no view model is attached.
            xScrollViewer.ScrollChanged += (sender, e) => { if (_myViewModel != null) _myViewModel.Viewport = new Rect(e.HorizontalOffset, e.VerticalOffset, e.ViewportWidth, e.ViewportHeight); };
            ViewportScrollViewer = xScrollViewer;
            IsVisibleChanged += WordWebView_IsVisibleChanged;
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        public bool OutsideScrollbars
        {
            get { return (bool)GetValue(OutsideScrollbarsProperty); }
            set { SetValue(OutsideScrollbarsProperty, value); }
        }

        #region Resizing

        /// <summary>
        /// Handlers are always removed first, so repeated visibility changes never stack duplicate
        /// subscriptions. They are added back only when the view turns visible, and nothing happens
        /// if the host is not a WordWindow.
        /// </summary>
        private void WordWebView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var win = Window.GetWindow(this) as WordWindow;

            if (win == null) return;

            win.OnStartResizing -= MyWindow_OnStartResizing;
            win.OnFinishedResizing -= MyWindow_OnFinishedResizing;

            if (e.NewValue is bool && (bool)e.NewValue)
            {
                win.OnStartResizing += MyWindow_OnStartResizing;
                win.OnFinishedResizing += MyWindow_OnFinishedResizing;
            }
        }

        private Views.ZoomableCanvas getPanel()
        {
            // Takes the first visual child of the first ItemsPresenter found below this view; the
            // result is null when that child is not a ZoomableCanvas.
            var itemsHost = this.ChildrenOfType<ItemsPresenter>().FirstOrDefault();
            if (itemsHost != null)
                return VisualTreeHelper.GetChild(itemsHost, 0) as Views.ZoomableCanvas;
            return null;
        }

        private void MyWindow_OnStartResizing(object obj)
        {
            var itemsPanel = getPanel();
            if (itemsPanel != null)
            {
                // Pins the panel to its current width and aligns it left, so the content does not
                // reflow at each step while the window is being dragged.
                itemsPanel.MinWidth = itemsPanel.MaxWidth = itemsPanel.ActualWidth;
                itemsPanel.HorizontalAlignment = HorizontalAlignment.Left;
            }
            if (_myViewModel != null)
            {
                // Stops viewport updates while the size changes mid-drag.
                _myViewModel.CanUpdateViewPort = false;
            }
        }

        private void MyWindow_OnFinishedResizing(object obj)
        {
            var itemsPanel = getPanel();
            if (itemsPanel != null)
            {
                itemsPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                // Restores the stretching layout: the width may grow without limit but not shrink
                // below 50.
                itemsPanel.MinWidth = 50;
                itemsPanel.MaxWidth = double.PositiveInfinity;
            }
            if (_myViewModel != null)
            {
                _myViewModel.CanUpdateViewPort = true;
            }
        }

        private void ZoomableCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // The stored panel is what GetMousePositionForViewModel checks before it takes the
            // right-to-left path.
            this.MyItemsPanel = (Views.ZoomableCanvas)sender;
        }

        #endregion

        #region Mouse handling

        protected override Point GetMousePositionForViewModel(Point p)
        {
            var pLocal = base.GetMousePositionForViewModel(p);
            // The right-to-left adjustment is used only once the panel is loaded; before that,
            // even a right-to-left view falls through to the margin-corrected path below.
            if (FlowDirection == FlowDirection.RightToLeft && MyItemsPanel != null)
            {
                if (this._myViewModel != null)
                {
                    WordWebViewModel _myNowWebViewModel = this._myViewModel as WordWebViewModel;
                    pLocal.X = pLocal.X + _myNowWebViewModel.WebScroll.X;
                }

                return pLocal;
            }
            if (this._myViewModel != null)
            {
                WordWebViewModel _myNowWebViewModel = this._myViewModel as WordWebViewModel;
                // Adds the horizontal web scroll and removes the margin. For a point (100, 50)
                // with WebScroll.X 30 and margin left 20, top 10, the result is (110, 40).
                pLocal.X = pLocal.X + (_myNowWebViewModel.WebScroll.X - _myNowWebViewModel.WebViewMargin.Left);
                pLocal.Y = pLocal.Y - _myNowWebViewModel.WebViewMargin.Top;
            }
            return pLocal;
        }

        private void TouchTextSelectionView_TextSelectionChanged(TextSelectionChangeArg arg)
        {
            _myViewModel?.TextSelectionChanged(arg);
        }

        #endregion

        /// <summary>
        /// Marking the event handled keeps WPF from moving the window when touch panning hits the
        /// edge of the scroll range.
        /// </summary>
        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
