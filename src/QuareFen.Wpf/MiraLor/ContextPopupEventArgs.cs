using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// Data of ContextPopupService.ContextPopupOpening: how the menu was asked for, and where it
    /// opens when the keyboard asked for it.
    /// </summary>
    public class ContextPopupEventArgs : RoutedEventArgs
    {
        public ContextPopupEventArgs(RoutedEvent routedEvent, object source, bool openByKeyboard)
            : base(routedEvent, source)
        {
            OpenByKeyboard = openByKeyboard;
        }

        /// <summary>
        /// True for the menu key or Shift+F10, false for a right click.
        /// </summary>
        public bool OpenByKeyboard { get; }

        /// <summary>
        /// Where a menu opened by the keyboard appears, relative to the element that holds the
        /// menu; a right click opens it at the mouse.
        /// </summary>
        public Point PopupPosition { get; set; }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((ContextPopupEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
