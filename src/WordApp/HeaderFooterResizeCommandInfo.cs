/*
 * Holds a HeaderFooterInfoViewModel and a double VerticalChange in one mutable object. Each
 * property only reads or writes its backing field, with no validation or change notification, so
 * callers can hand both values along together.
 */
using WordApp.PageView;

namespace WordApp
{
    public class HeaderFooterResizeCommandInfo
    {
        private HeaderFooterInfoViewModel _hfInfoViewModel;
        private double _verticalChange;

        public HeaderFooterInfoViewModel HFInfoViewModel
        {
            get 
            {
                return _hfInfoViewModel;
            }
            set 
            {
                _hfInfoViewModel = value;
            }
        }

        public double VerticalChange
        {
            get
            {
                return _verticalChange;
            }
            set 
            {
                _verticalChange = value;
            }
        }
    }
}
