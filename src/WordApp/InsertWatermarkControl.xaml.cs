/*
 * Shows predefined watermarks as preview images in three groups and inserts the one the user
 * picks. When the control loads, the view model stored in its resources builds the confidential,
 * disclaimers and urgent lists. Each entry gets a localized label, a DPI-scaled size and a preview
 * image from the current document's preview provider. A value bound into SelectedWatermark runs
 * the bound command, or the InsertWatermark command if none is bound, and the selection is then
 * cleared. A flag set by that selection lets the next mouse-up bubble past the control.
 */
using MiraLor;
using MiraLor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using quarefen.wordbe;
using String = System.String;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for InsertWatermarkControl.xaml
    /// </summary>
    public partial class InsertWatermarkControl : UserControl
    {
        /// <summary>
        /// Typed as Object so any bound value is accepted; the callback acts only on
        /// WatermarkListItem values.
        /// </summary>
        public static readonly DependencyProperty SelectedWatermarkProperty = DependencyProperty.Register("SelectedWatermark", typeof(Object), typeof(InsertWatermarkControl), new PropertyMetadata(null, SelectedWatermarkPropertyCallback));
        public static readonly DependencyProperty SelectedItemCommandProperty = DependencyProperty.Register("SelectedItemCommand", typeof(ICommand), typeof(InsertWatermarkControl), new PropertyMetadata(null));

        /// <summary>
        /// Set when a selection carried a WatermarkListItem and consumed by the next mouse-up,
        /// which decides whether that event may leave the control.
        /// </summary>
        private bool _hadSelectedItem = false;

        public object SelectedWatermark
        {
            set { SetValue(SelectedWatermarkProperty, value); }
            get { return GetValue(SelectedWatermarkProperty); }
        }

        public ICommand SelectedItemCommand
        {
            get { return (ICommand)GetValue(SelectedItemCommandProperty); }
            set { SetValue(SelectedItemCommandProperty, value); }
        }

        public InsertWatermarkControl()
        {            
            this.InitializeComponent();
            this.Loaded += InsertWatermarkControl_Loaded;
            // Passing true delivers wheel events even after a child has marked them handled, so
            // the outer scroller still scrolls over the lists.
            xScroller.AddHandler(DataGrid.MouseWheelEvent, new MouseWheelEventHandler(OnScrollViewerWheel), true);
        }

        void InsertWatermarkControl_Loaded(object sender, RoutedEventArgs e)
        {            
            // The view model comes from the control's resources and is null if that resource is
            // missing or of another type.
            if (InsertWatermarkControlVM != null)
            {
                InsertWatermarkControlVM.FillWatermarksList();  
            }
        }

        private InsertWatermarkControlViewModel InsertWatermarkControlVM
        {
            get
            {
                return Resources["insertWatermarkControlViewModel"] as InsertWatermarkControlViewModel;
            }
        }
      
        private static void SelectedWatermarkPropertyCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InsertWatermarkControl _this = d as InsertWatermarkControl;
            // Null is skipped, which also keeps the reset to null below from triggering a second
            // insert.
            if (_this != null && e.NewValue != null)
            {
                // Cleared first, so a value that is not a WatermarkListItem leaves the flag false.
                _this._hadSelectedItem = false;
                WatermarkListItem targetWatermarkListItem = e.NewValue as WatermarkListItem;
                if (targetWatermarkListItem != null)
                {
                    _this._hadSelectedItem = true;
                    if (_this.SelectedItemCommand != null)
                    {
                        _this.SelectedItemCommand.Execute(targetWatermarkListItem);
                    }
                    else
                    {
                        WordCommands.InsertWatermark.Execute(targetWatermarkListItem, null);
                    }
                }

                // Deferred to idle priority so the reset runs after the binding and input have
                // been processed. Returning to null lets the same item be selected again, because
                // the property changes once more.
                _this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(
                                                                          delegate () {
                                                                              _this.SelectedWatermark = null; }));

            }
        }

        void OnScrollViewerWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns up, so subtracting it scrolls up; for
            // example, Delta 120 at offset 300 gives 180.
            xScroller.ScrollToVerticalOffset(xScroller.VerticalOffset - e.Delta);
        }

        private void Label_MouseClick(object sender, MouseButtonEventArgs e)
        {
            // To prevent router event from UserControl
            e.Handled = true;
        }

        /// <summary>
        /// Swallows mouse-ups that did not follow a selection so the enclosing drop-down stays
        /// open, and lets the one after a selection bubble so it can close.
        /// </summary>
        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // To prevent close dropbtn after choosing watermark(routted event)
            if (!_hadSelectedItem)
            {                
                e.Handled = true;
            }
            // Reset on every mouse-up, so only the first mouse-up after a selection gets through.
            _hadSelectedItem = false;
        }       
    }

    /// <summary>
    /// Holds the three preview lists that the control's template binds to, rebuilt each time the
    /// control loads.
    /// </summary>
    public class InsertWatermarkControlViewModel : ViewModelBase
    {
        private List<WatermarkListItem> _confidentialWatermark;
        private List<WatermarkListItem> _disclaimersWatermark;
        private List<WatermarkListItem> _urgentWatermark;        
        
        public List<WatermarkListItem> ConfidentialWatermark
        {
            get
            {
                return _confidentialWatermark;
            }
            set
            {
                _confidentialWatermark = value;
                NotifyPropertyChanged("ConfidentialWatermark");
            }
        }

        public List<WatermarkListItem> DisclaimersWatermark
        {
            get
            {
                return _disclaimersWatermark;
            }
            set
            {
                _disclaimersWatermark = value;
                NotifyPropertyChanged("DisclaimersWatermark");
            }
        }

        public List<WatermarkListItem> UrgentWatermark
        {
            get
            {
                return _urgentWatermark;
            }
            set
            {
                _urgentWatermark = value;
                NotifyPropertyChanged("UrgentWatermark");
            }
        }

        /// <summary>
        /// Returns early with the lists unchanged when there is no main window or no document
        /// pages.
        /// </summary>
        public void FillWatermarksList()
        {
            if (Application.Current.MainWindow == null)
            {
                return;
            }
            WordDocumentViewModel wordDocumentViewModel = App.GetWordDocument();
            if (wordDocumentViewModel == null || 
                wordDocumentViewModel.PagesViewModel == null)
            {
                return;
            }
            WBEInsertWatermarkPreviewProvider watermarkPreviewProvider = wordDocumentViewModel.PagesViewModel.GetWatermarkPreviewProvider();
            // Each setter raises a change notification, so the bound lists refresh one by one.
            ConfidentialWatermark = PrepareWatermarkItems(watermarkPreviewProvider, WBEInsertWatermarkPreviewProvider.getPredefinedConfidentialWatermarkData());
            DisclaimersWatermark = PrepareWatermarkItems(watermarkPreviewProvider, WBEInsertWatermarkPreviewProvider.getPredefinedDisclaimersWatermarkData());
            UrgentWatermark = PrepareWatermarkItems(watermarkPreviewProvider, WBEInsertWatermarkPreviewProvider.getPredefinedUrgentWatermarkData());
        }

        /// <summary>
        /// Keeps the provider's order; an empty vector yields an empty list.
        /// </summary>
        private List<WatermarkListItem> PrepareWatermarkItems(WBEInsertWatermarkPreviewProvider watermarkPreviewProvider, WatermarkDataVector watermarks)
        {
            List<WatermarkListItem> result = new List<WatermarkListItem>();
            foreach (WatermarkData watermarkData in watermarks)
            {
                WatermarkListItem item = PrepareWatermarkData(watermarkPreviewProvider, watermarkData);
                result.Add(item);
            }
            return result;
        }

        private string GetLocalizedWatermark(WatermarkDataItemsEnum id)
        {
            // A trailing _ROTATED is removed so rotated and upright variants share a resource key;
            // for example, an id named A_ROTATED looks up WatermarkA.
            return OfficeSuite.Localization.LocalizersRegistry.Localize(("Watermark" + id.ToString()).Replace("_ROTATED", string.Empty));
        }

        private WatermarkListItem PrepareWatermarkData(WBEInsertWatermarkPreviewProvider watermarkPreviewProvider, WatermarkData mark)
        {
            var listItem = new WatermarkListItem();
            // A copy, so assigning the localized text below does not change the provider's
            // predefined data.
            listItem.ID = new WatermarkData(mark._id, mark._text, mark._rotation, mark._pageWidthScale, mark._pageHeightScale);
            
            double dpi = UIHelper.GetCurrentDPIScaleFactor(); 
            // add little more height to prevent cliping of the first watermark
            listItem.Width = watermarkPreviewProvider.getWidth() / dpi;
            listItem.Height = (watermarkPreviewProvider.getHeight() / dpi) + 2;
            listItem.Rotation = mark._rotation;
            listItem.ID._text = GetLocalizedWatermark(listItem.ID._id);
            listItem.Name = listItem.ID._text;
            // Spaces are removed for the automation id; for example, text "A B" with rotation 45
            // gives "AB_45".
            var clearName = listItem.ID._text.Replace(" ", "");
            listItem.AutomationId = String.Format("{0}_{1}", clearName, listItem.Rotation.ToString());
            // Runs after the localized text has been written into ID, so the preview is drawn with
            // the localized label.
            listItem.Icon = watermarkPreviewProvider.getPreview(listItem.ID);

            return listItem;
        }
    }

    /// <summary>
    /// Plain data for one preview entry; it raises no change notifications, so changes made after
    /// binding do not update the view.
    /// </summary>
    public class WatermarkListItem
    {        
        private ImageSource _icon;

        public WatermarkData ID { get; set; }
        public String Name { get; set; }
        public String AutomationId { get; set; }
        public String Tooltip { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }
    }
}
