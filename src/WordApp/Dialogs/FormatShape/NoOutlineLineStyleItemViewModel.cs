/*
 * Line-style entry meaning no outline, marked by the LD_NOT_SET dash type.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs.FormatShape
{
    public class NoOutlineLineStyleItemViewModel : LineStyleItemViewModel
    {
        public NoOutlineLineStyleItemViewModel() : base(LineDashType.LD_NOT_SET)
        {
        }

    }
}
