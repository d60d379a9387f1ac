// Stands in for the native document engine: the caption to insert (label, number format, position).
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A caption such as "Figure 3": its label, the format of its number, whether it goes above or
    /// below the selected paragraph, and whether the label is left out (a new editor has no number
    /// format, which the program fills in with the last one used; unset, it numbers in decimal).
    /// Captions are paragraphs that carry their label (paragraph property "captionLabel") and are
    /// numbered in document order per label.
    /// </summary>
    public class CaptionEditor : ModelPropertiesEditor
    {
        private readonly EditorView _view;
        private readonly Dictionary<string, object> _initial = new Dictionary<string, object>
        {
            { "position", (int)Position.Below }, { "excludeLabel", false }
        };

        internal CaptionEditor(EditorView view) : base(null, view)
        {
            _view = view;
            _initial["label"] = view.isSelectionInSingleTable() ? "Table" : "Figure";
            Source = name =>
            {
                object value;
                return _initial.TryGetValue(name, out value) ? value : null;
            };
        }

        public enum Position
        {
            Above,
            Below,
        }

        public StringOptionalProperty label => StringProperty("label");

        public IntOptionalProperty position => IntProperty("position");

        public BoolOptionalProperty excludeLabel => BoolProperty("excludeLabel");

        /// <summary>
        /// A <see cref="NumberFormatProperty"/> value.
        /// </summary>
        public IntOptionalProperty numberFormat => IntProperty("numberFormat");

        public void setLabel(string value)
        {
            label.setValue(value ?? string.Empty);
        }

        /// <summary>
        /// The caption as it will read: the label and the number the new caption gets.
        /// </summary>
        public string getDisplayString()
        {
            return Text(_view.CaptionsBefore(Label, _view.CaptionInsertIndex(Above)) + 1);
        }

        /// <summary>
        /// Inserts the caption as a paragraph of its own above or below the paragraph at the
        /// cursor, and numbers the captions of its label again.
        /// </summary>
        internal void Insert()
        {
            _view.InsertCaption(this);
        }

        internal string Label => label.value(string.Empty);

        internal bool Above => position.value((int)Position.Below) == (int)Position.Above;

        internal string Text(int number)
        {
            string text = NumberFormatter.Format(number, (NumberFormatProperty)numberFormat.value(0));
            return excludeLabel.value(false) || Label.Length == 0 ? text : Label + " " + text;
        }
    }
}
