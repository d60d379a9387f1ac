using System;
using System.Windows;
using MiraLor;
using MiraLor.Input;
using OfficeSuite.Wpf.Controls.Rulers;

namespace WordApp
{
    /// <summary>
    /// The text cursor of a document view: where the selection is (in visible text positions),
    /// where the caret is drawn (in the whole view and in the viewport, with its rotation for
    /// vertical text), the text editor that typing goes into, and the font at the caret for the
    /// input method's composition window. Setting Selection reports the change, which the
    /// presenter passes on to the document.
    /// </summary>
    public class CursorViewModel : ViewModelBase
    {
        private TextSelection _selection = TextSelection.Empty;
        private ITextEditor _textEditor;
        private Rect _cursorRectInWholeView = Rect.Empty;
        private Rect _cursorRectInViewport = Rect.Empty;
        private double _rotation;
        private Visibility _cursorVisibility = Visibility.Visible;
        private float? _fontSize;
        private string _fontName;

        /// <summary>
        /// Raised when the cursor should take the keyboard focus; the flag asks the view to also
        /// scroll the cursor into view.
        /// </summary>
        public event Action<bool> RequestFocusEvent;

        /// <summary>The selection, or the caret when it is empty.</summary>
        public TextSelection Selection
        {
            get { return _selection; }
            set
            {
                _selection = value;
                NotifyPropertyChanged(nameof(Selection));
            }
        }

        /// <summary>The text that typing and the input method go into; null while no document is open.</summary>
        public ITextEditor TextEditor
        {
            get { return _textEditor; }
            set { SetProperty(ref _textEditor, value); }
        }

        /// <summary>The caret in the whole view, in device-independent units; empty while there is none.</summary>
        public Rect CursorRectInWholeView
        {
            get { return _cursorRectInWholeView; }
            set { SetProperty(ref _cursorRectInWholeView, value); }
        }

        /// <summary>The caret relative to the visible part of the view.</summary>
        public Rect CursorRectInViewport
        {
            get { return _cursorRectInViewport; }
            set { SetProperty(ref _cursorRectInViewport, value); }
        }

        /// <summary>The caret's rotation in degrees: 0, or 90 / 270 in vertical text.</summary>
        public double Rotation
        {
            get { return _rotation; }
            set { SetProperty(ref _rotation, value); }
        }

        /// <summary>Hidden while the caret must not be drawn (print preview).</summary>
        public Visibility CursorVisibility
        {
            get { return _cursorVisibility; }
            set { SetProperty(ref _cursorVisibility, value); }
        }

        /// <summary>True while a mouse drag is extending the selection.</summary>
        public bool SelectingByMouse { get; set; }

        /// <summary>The touch selection handles of the same view.</summary>
        public TouchSelectionViewModel TouchSelectionViewModel { get; set; }

        /// <summary>The font size at the caret, for the composition window; null where it varies.</summary>
        public float? FontSize
        {
            get { return _fontSize; }
            set { SetProperty(ref _fontSize, value); }
        }

        /// <summary>The font at the caret, for the composition window; null where it varies.</summary>
        public string FontName
        {
            get { return _fontName; }
            set { SetProperty(ref _fontName, value); }
        }

        /// <summary>
        /// Asks the view to give the keyboard focus to the cursor; with keepSelection the cursor
        /// is also brought into view as it is, the selection unchanged.
        /// </summary>
        public void RequestFocus(bool keepSelection)
        {
            RequestFocusEvent?.Invoke(keepSelection);
        }
    }
}
