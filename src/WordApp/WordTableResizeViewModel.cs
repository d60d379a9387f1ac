/*
 * Extends the table-resize view model with a settable document cursor and passes the commit
 * callback unchanged to the base.
 */
using OfficeSuite.Wpf.Controls.Rulers;
using System;

namespace WordApp
{
    public class WordTableResizeViewModel : TableResizeViewModel
    {
        public WordTableResizeViewModel(Action<TableResizeViewModel> commitAction)
            : base(commitAction)
        {
        }
        
        public quarefen.wordbe.Cursor TableCursor { get; set; }
    }
}
