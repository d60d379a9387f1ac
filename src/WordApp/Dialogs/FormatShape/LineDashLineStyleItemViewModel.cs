/*
 * Line-style list entry that also carries a preview bitmap, loaded as a PNG image named after its
 * dash type.
 */
using System.Windows.Media.Imaging;

namespace WordApp.Dialogs.FormatShape
{
    public class LineDashLineStyleItemViewModel : LineStyleItemViewModel
    {
        public LineDashLineStyleItemViewModel(quarefen.wordbe.LineDashType lineDashType) : base(lineDashType)
        {
            BitmapImage = MiraLor.DpiAwareImageTools.LoadImage(lineDashType.ToString(), "png");
        }

        public BitmapImage BitmapImage { get; set; }
    }
}
