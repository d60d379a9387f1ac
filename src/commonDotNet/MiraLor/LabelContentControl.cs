using System.Windows;
using System.Windows.Controls;

namespace MiraLor
{
    /// <summary>
    /// A field of a dialog: its label (the Header) above its content, such as a text box or a
    /// combo box.
    /// </summary>
    public class LabelContentControl : HeaderedContentControl
    {
        static LabelContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelContentControl), new FrameworkPropertyMetadata(typeof(LabelContentControl)));
            IsTabStopProperty.OverrideMetadata(typeof(LabelContentControl), new FrameworkPropertyMetadata(false));
        }
    }
}
