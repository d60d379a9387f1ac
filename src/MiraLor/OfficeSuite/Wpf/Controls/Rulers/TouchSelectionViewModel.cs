using System.Windows;
using MiraLor;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The two handles of a touch selection: where the selection's fixed (static) and moving ends are,
    /// both in the whole document view and in the visible viewport. The handles are shown only while
    /// <see cref="SelectingByTouch"/> is true.
    /// </summary>
    public class TouchSelectionViewModel : ViewModelBase
    {
        private bool _selectingByTouch;
        private Rect _staticCursorRectInWholeView = Rect.Empty;
        private Rect _staticCursorRectInViewport = Rect.Empty;
        private Rect _movingCursorRectInWholeView = Rect.Empty;
        private Rect _movingCursorRectInViewport = Rect.Empty;

        /// <summary>
        /// True while the selection was made (or is being changed) by touch.
        /// </summary>
        public bool SelectingByTouch
        {
            get { return _selectingByTouch; }
            set { SetProperty(ref _selectingByTouch, value); }
        }

        public Rect StaticCursorRectInWholeView
        {
            get { return _staticCursorRectInWholeView; }
            set { SetProperty(ref _staticCursorRectInWholeView, value); }
        }

        public Rect StaticCursorRectInViewport
        {
            get { return _staticCursorRectInViewport; }
            set { SetProperty(ref _staticCursorRectInViewport, value); }
        }

        public Rect MovingCursorRectInWholeView
        {
            get { return _movingCursorRectInWholeView; }
            set { SetProperty(ref _movingCursorRectInWholeView, value); }
        }

        public Rect MovingCursorRectInViewport
        {
            get { return _movingCursorRectInViewport; }
            set { SetProperty(ref _movingCursorRectInViewport, value); }
        }
    }
}
