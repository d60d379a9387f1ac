/*
 * Lays out the items of an ItemsControl at their Canvas coordinates, giving containers only to the
 * items that an ISpatialItemsSource reports for the visible area, or to every item without one.
 * Each measure pass reads SpatialSource, which moves the ExtentChanged and QueryInvalidated
 * handlers onto the current ItemsSource. It then realizes and removes containers through the
 * ItemContainerGenerator, measures the children at their natural size and reports the source's
 * extent. Scrolling, viewport resizes and source events all lead back to InvalidateMeasure. Loaded
 * finds the ScrollViewer ancestor, and Unloaded drops both subscriptions; the source is subscribed
 * again on the next measure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace WordApp.Views
{
    /// <summary>
    /// The items panel of the document views: each item is placed at its Canvas.Left and
    /// Canvas.Top (set by the item container style), and the panel is as large as the items'
    /// extent. When the items source is an ISpatialItemsSource only the items that its Query
    /// returns for the visible area of the enclosing ScrollViewer get containers; the others are
    /// not created, which keeps a long document cheap.
    /// </summary>
    public class ZoomableCanvas : VirtualizingPanel
    {
        /// <summary>
        /// An items source that knows where its items lie: the rectangle that holds them all, and
        /// the indexes of the items that meet a rectangle. It raises ExtentChanged when the
        /// extent changes and QueryInvalidated when the items of an area may have changed.
        /// </summary>
        public interface ISpatialItemsSource
        {
            Rect Extent { get; }

            IEnumerable<int> Query(Rect rectangle);

            event EventHandler ExtentChanged;

            event EventHandler QueryInvalidated;
        }

        /// <summary>
        /// The source whose events are currently handled; only the SpatialSource getter and
        /// DetachScrollViewer change it.
        /// </summary>
        private ISpatialItemsSource _spatialSource;
        /// <summary>
        /// Null when no ScrollViewer ancestor was found, and VisibleArea then falls back to the
        /// whole extent.
        /// </summary>
        private ScrollViewer _scrollViewer;

        public ZoomableCanvas()
        {
            Loaded += (sender, args) => AttachScrollViewer();
            Unloaded += (sender, args) => DetachScrollViewer();
        }

        private ISpatialItemsSource SpatialSource
        {
            get
            {
                // The owner's ItemsSource is compared by reference with the last one seen, so
                // handlers move to a new source and leave the old one. A missing owner or a source
                // that is not spatial gives null and only unsubscribes.
                var source = ItemsControl.GetItemsOwner(this)?.ItemsSource as ISpatialItemsSource;
                if (!ReferenceEquals(source, _spatialSource))
                {
                    if (_spatialSource != null)
                    {
                        _spatialSource.ExtentChanged -= SpatialSource_Changed;
                        _spatialSource.QueryInvalidated -= SpatialSource_Changed;
                    }
                    _spatialSource = source;
                    if (_spatialSource != null)
                    {
                        _spatialSource.ExtentChanged += SpatialSource_Changed;
                        _spatialSource.QueryInvalidated += SpatialSource_Changed;
                    }
                }
                return _spatialSource;
            }
        }

        private void SpatialSource_Changed(object sender, EventArgs e)
        {
            // Queued on the dispatcher rather than run at once, so the invalidation happens after
            // the handler that raised the event has returned.
            Dispatcher.BeginInvoke(new Action(InvalidateMeasure));
        }

        private void AttachScrollViewer()
        {
            // Walks up the visual tree to the nearest ScrollViewer; if none is found, the loop
            // ends with null.
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is ScrollViewer))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            _scrollViewer = parent as ScrollViewer;
            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            }
        }

        private void DetachScrollViewer()
        {
            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
                _scrollViewer = null;
            }
            if (_spatialSource != null)
            {
                _spatialSource.ExtentChanged -= SpatialSource_Changed;
                _spatialSource.QueryInvalidated -= SpatialSource_Changed;
                _spatialSource = null;
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only offset or viewport changes move the visible area, so a change to the extent
            // alone does not start another measure.
            if (e.HorizontalChange != 0 || e.VerticalChange != 0 || e.ViewportWidthChange != 0 || e.ViewportHeightChange != 0)
            {
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// The part of the panel shown by the enclosing ScrollViewer; the whole extent without one.
        /// </summary>
        private Rect VisibleArea(Rect extent)
        {
            // A zero-sized viewport, as before the first layout, would make Query return nothing,
            // so the whole extent is queried instead.
            if (_scrollViewer == null || _scrollViewer.ViewportWidth <= 0 || _scrollViewer.ViewportHeight <= 0)
            {
                return extent;
            }
            // For example, offsets (0, 800) and a 600×400 viewport query the rectangle (0, 800,
            // 600, 400).
            return new Rect(_scrollViewer.HorizontalOffset, _scrollViewer.VerticalOffset,
                _scrollViewer.ViewportWidth, _scrollViewer.ViewportHeight);
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            base.OnItemsChanged(sender, args);
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove
                || args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace
                || args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                // Removes the children at the changed position so that InternalChildren stays in
                // step with the generator's realized containers, which RealizeItems assumes when
                // it maps child index to generator position.
                RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
            }
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            ItemsControl owner = ItemsControl.GetItemsOwner(this);
            IList items = owner?.ItemsSource as IList;
            ISpatialItemsSource source = SpatialSource;
            // With nothing to show, every container goes, and the size comes from the source's
            // extent, or is zero without a source.
            if (owner == null || items == null || items.Count == 0)
            {
                RemoveInternalChildRange(0, InternalChildren.Count);
                return source != null ? source.Extent.Size : new Size();
            }

            Rect extent = source != null ? source.Extent : Rect.Empty;
            // Out-of-range indexes, duplicates and disorder are removed. For example, with 10
            // items, a Query that returns 7, 3, 3, 12 realizes 3 and then 7.
            IEnumerable<int> wanted = source != null
                ? source.Query(VisibleArea(extent)).Where(i => i >= 0 && i < items.Count).Distinct().OrderBy(i => i)
                : Enumerable.Range(0, items.Count);
            RealizeItems(wanted.ToList());

            Size bounds = new Size();
            foreach (UIElement child in InternalChildren)
            {
                // An unbounded size lets each item take its natural size, as on a Canvas.
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Point position = PositionOf(child);
                bounds.Width = Math.Max(bounds.Width, position.X + child.DesiredSize.Width);
                bounds.Height = Math.Max(bounds.Height, position.Y + child.DesiredSize.Height);
            }

            // A non-empty extent sets the size, so the scroll range also covers items without
            // containers; for example, extent (0, 0, 800, 5000) gives 800×5000.
            if (source != null && !extent.IsEmpty)
            {
                return new Size(Math.Max(0, extent.Right), Math.Max(0, extent.Bottom));
            }
            return bounds;
        }

        /// <summary>
        /// Gives containers to the items at the wanted indexes, in index order, and removes the
        /// containers of the others.
        /// </summary>
        private void RealizeItems(IList<int> wanted)
        {
            IItemContainerGenerator generator = ItemContainerGenerator;
            if (generator == null)
            {
                return;
            }

            var wantedSet = new HashSet<int>(wanted);
            // Goes from the last child back to the first, so a removal does not shift the children
            // still to be visited.
            for (int childIndex = InternalChildren.Count - 1; childIndex >= 0; childIndex--)
            {
                GeneratorPosition position = new GeneratorPosition(childIndex, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(position);
                if (!wantedSet.Contains(itemIndex))
                {
                    generator.Remove(position, 1);
                    RemoveInternalChildRange(childIndex, 1);
                }
            }

            foreach (int itemIndex in wanted)
            {
                GeneratorPosition start = generator.GeneratorPositionFromIndex(itemIndex);
                // An offset of 0 means the item already has a container at start.Index. Otherwise
                // it lies after that realized container, so its child goes one place later. For
                // example, with items 2 and 9 realized, item 5 gets position (0, 3) and child
                // index 1.
                int childIndex = start.Offset == 0 ? start.Index : start.Index + 1;
                using (generator.StartAt(start, GeneratorDirection.Forward, true))
                {
                    bool isNew;
                    var child = generator.GenerateNext(out isNew) as UIElement;
                    if (child == null)
                    {
                        continue;
                    }
                    if (isNew)
                    {
                        // Math.Min keeps the insertion index within the child list; containers
                        // that already existed stay where they are.
                        InsertInternalChild(Math.Min(childIndex, InternalChildren.Count), child);
                        generator.PrepareItemContainer(child);
                    }
                }
            }
        }

        private static Point PositionOf(UIElement child)
        {
            double left = Canvas.GetLeft(child);
            double top = Canvas.GetTop(child);
            // An unset Canvas.Left or Canvas.Top is NaN and is placed at 0.
            return new Point(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child.Arrange(new Rect(PositionOf(child), child.DesiredSize));
            }
            return finalSize;
        }
    }
}
