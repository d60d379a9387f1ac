using System.Windows;
using System.Windows.Input;
using QuareFen.Wpf.AccentMarks.SequenceKeyGesture;

namespace QuareFen.Wpf.AccentMarks
{
    /// <summary>
    /// Types accented letters with two-step shortcuts in every window of the application:
    /// Ctrl+' then e gives é, Ctrl+` grave, Ctrl+Shift+^ circumflex, Ctrl+Shift+~ tilde,
    /// Ctrl+Shift+: diaeresis and Ctrl+, cedilla. A character the accent does not go on is typed
    /// as it is; another shortcut ends the capture and runs as usual.
    /// </summary>
    public class AccentMarksInputService
    {
        private static readonly Sequence[] Sequences =
        {
            new Sequence(ModifierKeys.Control, Key.OemQuotes, '\u0301'),
            new Sequence(ModifierKeys.Control, Key.OemTilde, '\u0300'),
            new Sequence(ModifierKeys.Control | ModifierKeys.Shift, Key.D6, '\u0302'),
            new Sequence(ModifierKeys.Control | ModifierKeys.Shift, Key.OemTilde, '\u0303'),
            new Sequence(ModifierKeys.Control | ModifierKeys.Shift, Key.OemSemicolon, '\u0308'),
            new Sequence(ModifierKeys.Control, Key.OemComma, '\u0327'),
        };

        /// <summary>
        /// The service that the application-wide key handlers serve: the last one created.
        /// </summary>
        private static AccentMarksInputService _current;

        private ISequenceGestureStateListener _listener;
        private Sequence _capturing;

        static AccentMarksInputService()
        {
            EventManager.RegisterClassHandler(typeof(Window), Keyboard.PreviewKeyDownEvent,
                new KeyEventHandler((sender, e) => _current?.OnPreviewKeyDown(e)));
            EventManager.RegisterClassHandler(typeof(Window), TextCompositionManager.PreviewTextInputEvent,
                new TextCompositionEventHandler((sender, e) => _current?.OnPreviewTextInput(e)));
        }

        public AccentMarksInputService()
        {
            _current = this;
        }

        public void SetListener(ISequenceGestureStateListener listener)
        {
            _listener = listener;
        }

        private void OnPreviewKeyDown(KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (IsModifier(key))
            {
                return;
            }

            if (_capturing == null)
            {
                foreach (Sequence sequence in Sequences)
                {
                    if (sequence.Starts(key, Keyboard.Modifiers))
                    {
                        e.Handled = true;
                        SetCapturing(sequence);
                        return;
                    }
                }
            }
            else if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift)
            {
                // Any other shortcut ends the capture and runs as usual.
                SetCapturing(null);
            }
        }

        /// <summary>
        /// While capturing, the typed character is swapped for the accented one, which goes to the
        /// same element as a new text input.
        /// </summary>
        private void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            Sequence sequence = _capturing;
            if (sequence == null)
            {
                return;
            }

            SetCapturing(null);
            string accented = sequence.Complete(e.Text);
            if (accented != null && e.OriginalSource is IInputElement target)
            {
                e.Handled = true;
                TextCompositionManager.StartComposition(new TextComposition(InputManager.Current, target, accented));
            }
        }

        private void SetCapturing(Sequence sequence)
        {
            Sequence previous = _capturing;
            _capturing = sequence;
            if (sequence != null)
            {
                _listener?.OnStateChanged(sequence, EState.Idle, EState.Capturing);
            }
            else if (previous != null)
            {
                _listener?.OnStateChanged(previous, EState.Capturing, EState.Idle);
            }
        }

        private static bool IsModifier(Key key)
        {
            return key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift
                   || key == Key.LeftAlt || key == Key.RightAlt || key == Key.LWin || key == Key.RWin;
        }
    }
}
