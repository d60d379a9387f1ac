using System.Windows;
using System.Windows.Media;

namespace MiraLor.Utils
{
    /// <summary>
    /// Facts about the screen the application shows on.
    /// </summary>
    public static class UIHelper
    {
        private const int DefaultDpi = 96;

        /// <summary>
        /// How many device pixels a device-independent pixel takes on the main window's screen:
        /// 1 at 96 DPI; 1 when there is no main window yet.
        /// </summary>
        public static double GetCurrentDPIScaleFactor()
        {
            Window window = Application.Current?.MainWindow;
            if (window == null)
            {
                return 1.0;
            }

            var transform = PresentationSource.FromVisual(window)?.CompositionTarget?.TransformToDevice;
            return transform.HasValue && transform.Value.M11 > 0 ? transform.Value.M11 : 1.0;
        }

        /// <summary>
        /// The dots per inch of the main window's screen: 96 times the scale factor.
        /// </summary>
        public static int GetCurrentDPI()
        {
            return (int)(DefaultDpi * GetCurrentDPIScaleFactor() + 0.5);
        }
    }
}
