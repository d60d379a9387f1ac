/*
 * Draws a list of rectangles over the control as an adorner. Setting CompositionLines first
 * removes the adorner added for the previous value. Then, if the control has an adorner layer and
 * the new value is a rectangle list, it adds a CompositionLineAdorner for that list. The last
 * adorner added is kept in a field, so each change replaces it rather than stacking another one.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WordApp.PageView;

namespace WordApp.SubDocumentViews
{
    /// <summary>
    /// Interaction logic for TiledTextRectView.xaml
    /// </summary>
    public partial class TiledTextRectView : UserControl
    {
        public TiledTextRectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adorner added by the last change, or null; kept so the next change can take it off the
        /// layer.
        /// </summary>
        private Adorner _lastAdorner;

        public static readonly DependencyProperty CompositionLinesProperty =
            DependencyProperty.Register("CompositionLines", typeof(IList<Rect>),
              typeof(TiledTextRectView), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.None, OnCompositionChanged));

        private static void OnCompositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TiledTextRectView tv)
            {
                AdornerLayer adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(tv);

                if (tv._lastAdorner != null)
                {
                    adornerLayer?.Remove(tv._lastAdorner);
                    // Cleared even when no adorner layer is found, so a later change does not try
                    // to remove it again.
                    tv._lastAdorner = null;
                }

                // A null value only clears the old adorner. Nothing is added while the control is
                // not yet in a tree that provides an adorner layer.
                if (adornerLayer != null && e.NewValue is IList<Rect> rectList)
                {
                    Adorner adorner = new CompositionLineAdorner(tv, rectList);
                    adornerLayer.Add(adorner);
                    tv._lastAdorner = adorner;
                }
            }
        }

        public IList<Rect> CompositionLines
        {
            get
            {
                return (IList<Rect>)GetValue(CompositionLinesProperty);
            }

            set
            {
                SetValue(CompositionLinesProperty, value);
            }
        }
    }
}
