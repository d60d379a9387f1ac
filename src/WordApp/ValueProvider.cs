/*
 * Implements the UI Automation value pattern over the document text. The value is read from the
 * active editor view from position 0, and read-only status follows whether any document command
 * can run. Setting the value only logs and records telemetry.
 */
using System.Windows.Automation.Provider;

namespace WordApp
{
    public class ValueProvider : IValueProvider
    {
        private static int MaxLoadText { get; } = 10_000;
        public ValueProvider(WordDocumentViewModel documentViewModel)
        {
            DocumentViewModel = documentViewModel;
        }

        private WordDocumentViewModel DocumentViewModel { get; }

        private WordBasePresenterViewModel ViewModel
        {
            get
            {
                return this.DocumentViewModel.ActiveViewModel;
            }
        }

        public string Value
        {
            get
            {
                // Requests text length minus one characters, capped at MaxLoadText; e.g. 25,001
                // characters give 10,000 and a telemetry event. Without an editor view the result
                // is null.
                var length = (ViewModel?.Model?.getEditorView()?.getTextLength() ?? 0) - 1;
                if (length > MaxLoadText)
                {
                    length = MaxLoadText;
                    AccessibilityUtils.TrackUnimplementedMethod("Value", length);
                }
                var result = ViewModel?.Model?.getEditorView()?.getStringForIC(0, length);
                AccessibilityUtils.Log("Value_get=" + result, newLine: true);
                return result;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                // Read-only unless CanExecuteAnyCommand is explicitly true; a missing view model
                // also counts as read-only.
                var result = ViewModel?.DocumentViewModel?.CanExecuteAnyCommand != true;
                AccessibilityUtils.Log($"IsReadOnly={result}");
                return result;
            }
        }

        public void SetValue(string value)
        {
            AccessibilityUtils.Log("SetValue(value=" + value + ")");
            AccessibilityUtils.TrackUnimplementedMethod("SetValue", value.Length);
        }
    }

}
