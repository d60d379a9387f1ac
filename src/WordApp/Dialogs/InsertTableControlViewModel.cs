using System;
using MiraLor;

namespace WordApp.Dialogs
{
    /// <summary>
    /// The numbers of columns and rows asked for by the insert table dialog (and by the split
    /// cells dialog, which uses the same control). Each must lie between 1 and its maximum;
    /// NumRowsValidator, when set, adds a check of the rows and returns the message to show, or
    /// null when the rows are fine.
    /// </summary>
    public class InsertTableControlViewModel : ViewModelBase
    {
        private int _numberColumns = 2;
        private int _numberRows = 2;

        public int NumberColumns
        {
            get { return _numberColumns; }
            set { SetProperty(ref _numberColumns, value); }
        }

        public int NumberRows
        {
            get { return _numberRows; }
            set { SetProperty(ref _numberRows, value); }
        }

        public int MaxColumns { get; set; }

        public int MaxRows { get; set; }

        public Func<int, string> NumRowsValidator { get; set; }

        /// <summary>
        /// The message of the extra check of the rows, or null when they pass it.
        /// </summary>
        public string ValidateRows()
        {
            return NumRowsValidator?.Invoke(NumberRows);
        }
    }
}
