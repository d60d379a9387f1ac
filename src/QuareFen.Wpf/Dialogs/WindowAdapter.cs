using System;
using System.Windows;
using System.Windows.Interop;

namespace QuareFen.Wpf.Dialogs
{
    /// <summary>
    /// Presents a WPF window as the owner that Windows Forms dialogs expect.
    /// </summary>
    public class WindowAdapter : System.Windows.Forms.IWin32Window
    {
        private readonly Window _window;

        public WindowAdapter(Window window)
        {
            _window = window ?? throw new ArgumentNullException(nameof(window));
        }

        /// <summary>
        /// The window's native handle, or zero while the window has none yet.
        /// </summary>
        public IntPtr Handle
        {
            get { return new WindowInteropHelper(_window).Handle; }
        }
    }
}
