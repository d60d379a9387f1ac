/*
 * List entry holding one line dash type for the line-style combo.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs.FormatShape
{
    public class LineStyleItemViewModel
    {
        public LineStyleItemViewModel(LineDashType lineDashType)
        {
            LineDashType = lineDashType;
        }

        public LineDashType LineDashType { get; set; }
    }
}
