using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace MiraLor.Input
{
    /// <summary>
    /// The document's keyboard cursor: it takes the focus in a document view and hands the text
    /// that is typed or composed to its TextEditor, unless it is read-only. Keys that edit (Back,
    /// Delete, Enter, Tab, Space ...) reach the view's command bindings as routed commands.
    /// </summary>
    public class IMECursor : AccessibilityTextBox
    {
        /// <summary>
        /// Raised by the Space key; the document view binds it to insert a space.
        /// </summary>
        public static readonly RoutedUICommand Space = new RoutedUICommand("Space", "Space", typeof(IMECursor));

        /// <summary>
        /// Raised by Shift+Space.
        /// </summary>
        public static readonly RoutedUICommand ShiftSpace = new RoutedUICommand("ShiftSpace", "ShiftSpace", typeof(IMECursor));

        public static readonly DependencyProperty IsReadonlyProperty = DependencyProperty.Register(
            nameof(IsReadonly), typeof(bool), typeof(IMECursor), new PropertyMetadata(false));

        public static readonly DependencyProperty TextEditorProperty = DependencyProperty.Register(
            nameof(TextEditor), typeof(ITextEditor), typeof(IMECursor), new PropertyMetadata(null));

        static IMECursor()
        {
            CommandManager.RegisterClassInputBinding(typeof(IMECursor), new KeyBinding(Space, Key.Space, ModifierKeys.None));
            CommandManager.RegisterClassInputBinding(typeof(IMECursor), new KeyBinding(ShiftSpace, Key.Space, ModifierKeys.Shift));
        }

        /// <summary>
        /// Unless the markup sets TextEditor, the cursor types into the text editor of its
        /// DataContext's CursorViewModel (the document view model it sits in).
        /// </summary>
        public IMECursor()
        {
            SetBinding(TextEditorProperty, new Binding("CursorViewModel.TextEditor"));
        }

        /// <summary>
        /// While true, typed text is dropped.
        /// </summary>
        public bool IsReadonly
        {
            get { return (bool)GetValue(IsReadonlyProperty); }
            set { SetValue(IsReadonlyProperty, value); }
        }

        /// <summary>
        /// The document text that typing goes into.
        /// </summary>
        public ITextEditor TextEditor
        {
            get { return (ITextEditor)GetValue(TextEditorProperty); }
            set { SetValue(TextEditorProperty, value); }
        }

        /// <summary>
        /// Printable text goes to the document at its cursor; control characters (Back, Enter, Esc
        /// ...) are left to the commands.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            if (e.Handled || IsReadonly || TextEditor == null || !IsPrintable(e.Text))
            {
                return;
            }

            TextEditor.ReplaceText(-1, -1, e.Text, -1, -1);
            e.Handled = true;
        }

        private static bool IsPrintable(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            foreach (char c in text)
            {
                if (char.IsControl(c))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
