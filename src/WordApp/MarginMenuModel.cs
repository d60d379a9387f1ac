/*
 * Backs one entry of a page-margin menu. The label and automation id come from ControlId, and the
 * four margin values are looked up by that id in a static dictionary shared by every instance,
 * which WordMarginMenuItemViewModel refills whenever it rebuilds its entries. NotifyMarginChanged
 * makes bound views re-read the four values, for example after the measurement unit changes.
 */
using System.Collections.Generic;

namespace WordApp
{
    internal class MarginMenuModel : MiraLor.ViewModelBase
    {
        public MarginMenuModel()
        {
        }
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public object CommandTarget { get; set; }
        public string ControlId { get; set; }
        public string AutomationId
        {
            get
            {
                // Strips every space, so a ControlId of "Last Custom" gives "LastCustom"; a null
                // ControlId throws here.
                return ControlId.Replace(" ", string.Empty);
            }
        }
        
        public System.Windows.Controls.Image Image { get; set; }
        public string Header
        {
            get
            {
                return ControlId;
            }
        }

        /// <summary>
        /// Keyed by item title. A ControlId with no entry makes the margin getters below throw
        /// KeyNotFoundException, so this item's title must be in the dictionary before a view reads
        /// them.
        /// </summary>
        internal static Dictionary<string, MiraLor.FileMenuPrintMarginItem> pageMargins = new Dictionary<string, MiraLor.FileMenuPrintMarginItem>();
        public string TopMargin
        {
            get
            {
                return pageMargins[ControlId].TopMargin;
            }
        }
        public string BottomMargin
        {
            get
            {
                return pageMargins[ControlId].BottomMargin;
            }
        }
        public string LeftMargin
        {
            get
            {
                return pageMargins[ControlId].LeftMargin;
            }
        }
        public string RightMargin
        {
            get
            {
                return pageMargins[ControlId].RightMargin;
            }
        }

        public string TopMarginTitle { get; set; }
        public string BottomMarginTitle { get; set; }
        public string LeftMarginTitle { get; set; }
        public string RightMarginTitle { get; set; }
        
        public void NotifyMarginChanged()
        {
            NotifyPropertyChanged("TopMargin");
            NotifyPropertyChanged("BottomMargin");
            NotifyPropertyChanged("LeftMargin");
            NotifyPropertyChanged("RightMargin");
        }
    }
}
