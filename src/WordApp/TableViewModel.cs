/*
 * Holds one bindable flag telling whether a single table is selected, raising a change notice only
 * when the value actually changes.
 */
namespace WordApp
{
    class TableViewModel : MiraLor.ViewModelBase
    {
        private bool _singleTableSelected;
        public bool SingleTableSelected
        {
            get { return _singleTableSelected; }
            set
            {
                if (_singleTableSelected != value)
                {
                    _singleTableSelected = value;
                    NotifyPropertyChanged("SingleTableSelected");
                }
            }
        }
    }
}
