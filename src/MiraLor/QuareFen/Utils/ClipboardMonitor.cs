using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace QuareFen.Utils
{
    /// <summary>
    /// Reports every change of the system clipboard, from Start until Stop, on the thread that
    /// called Start.
    /// </summary>
    public static class ClipboardMonitor
    {
        private const int WmClipboardUpdate = 0x031D;
        private static readonly IntPtr HwndMessage = new IntPtr(-3);

        private static HwndSource _listener;

        /// <summary>
        /// Raised after the content of the clipboard has changed.
        /// </summary>
        public static event Action OnClipboardChange;

        /// <summary>
        /// Starts listening; does nothing when already listening.
        /// </summary>
        public static void Start()
        {
            if (_listener != null)
            {
                return;
            }

            var parameters = new HwndSourceParameters("ClipboardMonitor")
            {
                ParentWindow = HwndMessage,
                Width = 0,
                Height = 0,
                WindowStyle = 0
            };
            _listener = new HwndSource(parameters);
            _listener.AddHook(WndProc);
            AddClipboardFormatListener(_listener.Handle);
        }

        /// <summary>
        /// Stops listening; does nothing when not listening.
        /// </summary>
        public static void Stop()
        {
            if (_listener == null)
            {
                return;
            }

            RemoveClipboardFormatListener(_listener.Handle);
            _listener.RemoveHook(WndProc);
            _listener.Dispose();
            _listener = null;
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WmClipboardUpdate)
            {
                OnClipboardChange?.Invoke();
                handled = true;
            }

            return IntPtr.Zero;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RemoveClipboardFormatListener(IntPtr hwnd);
    }
}
