/*
 * Gallery control for picking a shape to insert, grouped into category lists built from the
 * engine's insert-shape data. The lists live in static fields, so they are built once and shared
 * by every instance. The first three are filled at construction and the rest at application-idle
 * priority, each raising PropertyChanged so bindings pick them up. Picking an item runs the
 * Command, and the selection is then cleared at idle so the same shape can be picked again. Stylus
 * presses on an image insert right away through a separate path.
 */
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace WordApp
{
    public partial class InsertShapeControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Setting this to an item is what triggers insertion, through the property-changed
        /// callback.
        /// </summary>
        public static readonly DependencyProperty SelectedShapeItemProperty =
        DependencyProperty.Register("SelectedShapeItem", typeof(ShapeListItem), typeof(InsertShapeControl),
        new PropertyMetadata(null, new PropertyChangedCallback(SelectedShapeItemPropertyCallback)));



        /// <summary>
        /// Defaults to the InsertShape command, so Command is null only when a binding or caller
        /// sets it to null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(InsertShapeControl),
        new PropertyMetadata(WordCommands.InsertShape));

        /// <summary>
        /// Static backing fields shared by all instances; the instance setters below write to them.
        /// </summary>
        private static List<ShapeListItem> _lineShapes;
        private static List<ShapeListItem> _rectangleShapes;
        private static List<ShapeListItem> _basicShapes;
        private static List<ShapeListItem> _blockArrowShapes;
        private static List<ShapeListItem> _equationShapes;
        private static List<ShapeListItem> _flowchartShapes;
        private static List<ShapeListItem> _startsAndBannersShapes;
        private static List<ShapeListItem> _calloutShapes;
        private static List<ShapeListItem> _otherShapes;

        public InsertShapeControl()
        {
            InitializeComponent();

            FillShapesList();

            // Registered with handledEventsToo set to true, so wheel scrolling still reaches this
            // handler when child elements mark the event handled.
            xScroller.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(OnScrollViewerWheel), true);
        }

        public ShapeListItem SelectedShapeItem
        {
            get { return (ShapeListItem)GetValue(SelectedShapeItemProperty); }
            set { SetValue(SelectedShapeItemProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public List<ShapeListItem> LineShapes
        {
            get { return _lineShapes; }
            set { _lineShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> RectangleShapes
        {
            get { return _rectangleShapes; }
            set { _rectangleShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> BasicShapes
        {
            get { return _basicShapes; }
            set { _basicShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> BlockArrowShapes
        {
            get { return _blockArrowShapes; }
            set { _blockArrowShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> EquationShapes
        {
            get { return _equationShapes; }
            set { _equationShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> FlowchartShapes
        {
            get { return _flowchartShapes; }
            set { _flowchartShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> StartsAndBannersShapes
        {
            get { return _startsAndBannersShapes; }
            set { _startsAndBannersShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> CalloutShapes
        {
            get { return _calloutShapes; }
            set { _calloutShapes = value; NotifyPropertyChanged(); }
        }

        public List<ShapeListItem> OtherShapes
        {
            get { return _otherShapes; }
            set { _otherShapes = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// A non-null item is executed through Command, or through InsertShape with no target when
        /// Command is null. Every change, including to null, schedules a reset to null at idle.
        /// That reset re-enters here with a null value and schedules another reset, which changes
        /// nothing because the value is already null. Without the reset, choosing the same item
        /// twice would not be a property change and would insert nothing.
        /// </summary>
        private static void SelectedShapeItemPropertyCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thiz = d as InsertShapeControl;
            if (thiz != null)
            {
                var item = e.NewValue as ShapeListItem;
                if (item != null)
                {
                    if (thiz.Command != null)
                    {
                        thiz.Command.Execute(item);
                    }
                    else
                    {
                        WordCommands.InsertShape.Execute((ShapeListItem)item, null);
                    }
                }

                // Reset selection to make sure you can insert the same shape repeatedly.
                thiz.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    thiz.SelectedShapeItem = null;
                }));
            }
        }

        /// <summary>
        /// Copies each engine shape in the given list into an item. Every item gets the same
        /// device-independent size, 20 by 20 at scale 1. Icons are left unset and built lazily by
        /// ShapeListItem.Icon.
        /// </summary>
        private static List<ShapeListItem> FillShapeList(WBEInsertShapesList listid)
        {
            var shapes = new List<ShapeListItem>();
            int intListId = (int)listid;

            Size size = InsertShapesManager.ShapeSizeForShapeListIp(listid);

            for (int j = 0; j < InsertShapesManager.InsertShapes[intListId].sizeShapes(); ++j)
            {
                var shape = InsertShapesManager.InsertShapes[intListId].shapeAt(j);
                shapes.Add(new ShapeListItem
                {
                    Type = shape._shapeType,
                    Name = shape._name,
                    Width = size.Width,
                    Height = size.Height,
                    ListId = listid,
                });
            }

            return shapes;
        }
        
        private void FillShapesList()
        {
            // The check looks only at _basicShapes, which is set right away. Later instances
            // therefore skip all filling, even while the idle-deferred lists are still pending.
            if (_basicShapes == null)
            {
                // Line shapes come from the engine plus an extra freehand entry, whose icon comes
                // from an image resource and whose size comes from that image.
                LineShapes = FillShapeList(WBEInsertShapesList.LineShapes);

                ImageSource freehandIcon = DpiAwareImageTools.LoadImage("InsertFreehand", "png");
                LineShapes.Add(new ShapeListItem()
                {
                    Type = quarefen.wordbe.ShapeType.FreehandDraw,
                    Name = "Free Hand Drawing",
                    Icon = freehandIcon,
                    Width = freehandIcon.Width,
                    Height = freehandIcon.Height,
                    ListId = WBEInsertShapesList.LineShapes,
                });

                RectangleShapes = FillShapeList(WBEInsertShapesList.RectangeShapes);

                BasicShapes = FillShapeList(WBEInsertShapesList.BasicShapes);

                // The remaining categories are built at idle priority, one callback each, so
                // showing the control is not held up. Their setters raise PropertyChanged when
                // each list arrives.
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    BlockArrowShapes = FillShapeList(WBEInsertShapesList.BlockArrowShapes);
                }));

                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    EquationShapes = FillShapeList(WBEInsertShapesList.EquationShapes);
                }));

                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    FlowchartShapes = FillShapeList(WBEInsertShapesList.FlowchartShapes);
                }));

                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    StartsAndBannersShapes = FillShapeList(WBEInsertShapesList.StartsAndBannersShapes);
                }));

                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    CalloutShapes = FillShapeList(WBEInsertShapesList.CalloutShapes);
                }));

                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    OtherShapes = FillShapeList(WBEInsertShapesList.OtherShapes);
                }));
            }
        }

        void OnScrollViewerWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by the raw wheel delta in pixels: a delta of 120 (one notch up) lowers the
            // vertical offset by 120.
            xScroller.ScrollToVerticalOffset(xScroller.VerticalOffset - e.Delta);
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Inserts a copy of the sender's shape, marked as inserted with the stylus
        /// </summary>
        private void InsertShape(object sender)
        {
            var shapeItem = (sender as FrameworkElement).DataContext as ShapeListItem;
            if (shapeItem != null)
            {
                // The new item carries only the type and the stylus flag; name, size and list id
                // keep their defaults.
                var shapeListItem = new ShapeListItem();
                shapeListItem.Type = shapeItem.Type;
                shapeListItem.IsStylus = true;
                WordCommands.InsertShape.Execute(shapeListItem, null);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Inserts the shape on MouseDown when the input comes from a stylus
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only stylus input inserts here; mouse clicks go through the SelectedShapeItem path
            // instead.
            if (e.StylusDevice != null)
            {
                InsertShape(sender);
            }
        }
    }
}
