// Stands in for the native document engine: the span (character) formatting of an editor view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// The names of the span editor that read and write another property of the model.
        /// </summary>
        private static readonly Dictionary<string, string> SpanAliases = new Dictionary<string, string>
        {
            { "nonCsBold", "bold" }, { "csBold", "bold" }, { "nonCsItalic", "italic" }, { "csItalic", "italic" },
            { "nonCsFontSize", "fontSize" }, { "csFontSize", "fontSize" },
            { "latinEditFont", "editFont" }, { "eaEditFont", "editFont" }, { "csEditFont", "editFont" }, { "symbolEditFont", "editFont" },
            { "languageCodeLatin", "languageCode" }, { "languageCodeEastAsia", "languageCode" }, { "languageCodeComplex", "languageCode" }
        };

        private const int DefaultLanguageCode = 1033;

        /// <summary>
        /// Span properties set with an empty selection where there is no word to set them on:
        /// the next text typed here gets them.
        /// </summary>
        private PropertyStore _pendingSpan;
        private int _pendingSpanAt = -1;

        public SpanPropertiesEditor createSpanPropertiesEditor(bool readOnlyStartPosProperties, bool limitInspection)
        {
            NativePropertiesEditor native = new NativePropertiesEditor(ReadSpanValue, this);
            return new SpanPropertiesEditor(HandleTable.Add(native), true);
        }

        public void refreshSpanPropertiesEditor(SpanPropertiesEditor editor, bool limitInspection)
        {
            if (editor == null)
            {
                return;
            }
            NativePropertiesEditor native = HandleTable.Get<NativePropertiesEditor>(PropertiesEditorBase.getCPtr(editor).Handle);
            if (native != null)
            {
                native.Source = ReadSpanValue;
                native.Context = this;
                native.Refresh();
            }
        }

        /// <summary>
        /// Writes the changed values of a span editor into the selection, as one undo step.
        /// </summary>
        public void applySpanProperties(SpanPropertiesEditor editor)
        {
            NativePropertiesEditor native = editor == null ? null : HandleTable.Get<NativePropertiesEditor>(PropertiesEditorBase.getCPtr(editor).Handle);
            if (native == null || !native.IsChanged)
            {
                return;
            }
            List<KeyValuePair<string, object>> changes = native.ChangedValues.ToList();
            native.ClearChanged();
            SetSpans("Font", changes.ToArray());
            native.Refresh();
        }

        /// <summary>
        /// The value of a span property over the selection as the span editor shows it, or null
        /// when it is mixed.
        /// </summary>
        internal object ReadSpanValue(string name)
        {
            if (_pendingSpan != null && _pendingSpanAt == Active && SelectionStart == SelectionEnd)
            {
                string key = SpanAliases.TryGetValue(name, out string alias) ? alias : name;
                if (_pendingSpan.TryGetValue(key, out object pending))
                {
                    return name == "fontColor" || name == "underlineColor" ? (object)(pending as EditColor)?.getWebColor() : pending;
                }
            }
            switch (name)
            {
                case "editFont":
                case "latinEditFont":
                case "eaEditFont":
                case "csEditFont":
                case "symbolEditFont":
                    return EditFontIn(SelectionStart, SelectionEnd);
                case "fontColor":
                    return (ColorValue("fontColor2") as EditColor)?.getWebColor();
                case "underlineColor":
                    return (ColorValue("underlineColor2") as EditColor)?.getWebColor();
                case "fontColor2":
                case "underlineColor2":
                    return ColorValue(name);
                case "fontId":
                case "latinFontId":
                case "eaFontId":
                case "csFontId":
                case "symbolFontId":
                    return null;
            }
            return SpanValue(SpanAliases.TryGetValue(name, out string model) ? model : name);
        }

        /// <summary>
        /// A colour over the selection; text that sets none has its style's, or no colour
        /// (automatic).
        /// </summary>
        private object ColorValue(string name)
        {
            return Story.SpanValue(SelectionStart, SelectionEnd, name, new EditColor(), (paragraph, run) => StyleValue(paragraph, run, name, new EditColor()));
        }

        private object SpanValue(string name)
        {
            object defaultValue = name == "languageCode" ? DefaultLanguageCode : Defaults.SpanValue(name);
            return Story.SpanValue(SelectionStart, SelectionEnd, name, defaultValue, (paragraph, run) => StyleValue(paragraph, run, name, defaultValue));
        }

        /// <summary>
        /// A span property of a run that does not set it: its span style's (or that style's
        /// bases'), else its paragraph style's.
        /// </summary>
        private object StyleValue(Paragraph paragraph, Run run, string name, object defaultValue)
        {
            for (StyleRecord style = Document.StyleById(run.Props.Get("styleId", -1)); style != null; style = Document.StyleById(style.BaseId))
            {
                if (style.SpanProps.TryGetValue(name, out object value))
                {
                    return value;
                }
            }
            return Document.StyleById(paragraph.Props.Get("styleId", 0))?.Value(Document, name, true) ?? defaultValue;
        }

        /// <summary>
        /// The font of a range: the theme font a run names, or its family; a run that sets neither
        /// has its style's.
        /// </summary>
        private EditFont EditFontIn(int start, int end)
        {
            EditFont common = null;
            bool first = true;
            foreach (Run run in Story.RunsIn(start, end))
            {
                Paragraph paragraph = Story.Paragraphs.First(p => p.Runs.Contains(run));
                EditFont font = run.Props.Get<EditFont>("editFont") ?? (run.Props.ContainsKey("fontName") ? null : StyleValue(paragraph, run, "editFont", null) as EditFont)
                    ?? EditFont.createFamilyName(run.Props.Get("fontName", (string)StyleValue(paragraph, run, "fontName", Defaults.SpanValue("fontName"))));
                if (first)
                {
                    common = font;
                    first = false;
                }
                else if (!Equals(common, font))
                {
                    return null;
                }
            }
            return common;
        }

        /// <summary>
        /// Sets span properties on the selection as one undo step, which Repeat does again.
        /// </summary>
        private void SetSpans(string changeName, params KeyValuePair<string, object>[] spans)
        {
            Change(changeName, () =>
            {
                foreach (KeyValuePair<string, object> span in spans)
                {
                    SetSpan(span.Key, span.Value);
                }
            });
            DocumentOwner?.RecordRepeat(editor => editor.SetSpans(changeName, spans));
        }

        private static KeyValuePair<string, object> SpanChange(string name, object value)
        {
            return new KeyValuePair<string, object>(name, value);
        }

        /// <summary>
        /// Sets a span property on the selection (as the span editor names it). With an empty
        /// selection it goes to the word around the cursor, or else to the text typed next.
        /// </summary>
        internal void SetSpan(string name, object value)
        {
            switch (name)
            {
                case "editFont":
                case "latinEditFont":
                case "eaEditFont":
                case "csEditFont":
                case "symbolEditFont":
                    EditFont font = value as EditFont;
                    if (font == null || font.getType() == EditFont.FontType.FontFamilyName)
                    {
                        SetModelSpan("editFont", null);
                        if (font != null)
                        {
                            SetModelSpan("fontName", font.getFontFamilyName());
                        }
                    }
                    else
                    {
                        SetModelSpan("editFont", font);
                        SetModelSpan("fontName", ThemeFontName(font));
                    }
                    return;
                case "fontColor":
                    SetModelSpan("fontColor2", value == null ? null : new EditColor(value.ToString()));
                    return;
                case "underlineColor":
                    SetModelSpan("underlineColor2", value == null ? null : new EditColor(value.ToString()));
                    return;
                case "fontName":
                    SetModelSpan("editFont", null);
                    break;
            }
            SetModelSpan(SpanAliases.TryGetValue(name, out string model) ? model : name, value);
        }

        private string ThemeFontName(EditFont font)
        {
            ThemeRecord theme = Document.Theme;
            bool major = font.getType() == EditFont.FontType.MajorThemeFont;
            string name;
            switch (font.Script)
            {
                case 2:
                    name = major ? theme.MajorEastAsia : theme.MinorEastAsia;
                    break;
                case 3:
                    name = major ? theme.MajorComplex : theme.MinorComplex;
                    break;
                default:
                    name = major ? theme.MajorLatin : theme.MinorLatin;
                    break;
            }
            return string.IsNullOrEmpty(name) ? (major ? theme.MajorLatin : theme.MinorLatin) : name;
        }

        private void SetModelSpan(string name, object value)
        {
            int start = SelectionStart;
            int end = SelectionEnd;
            if (start == end)
            {
                TDTextRange word = WordAt(start);
                if (word.getStartPosition() < start && start < word.getEndPosition())
                {
                    start = word.getStartPosition();
                    end = word.getEndPosition();
                }
                else
                {
                    if (_pendingSpan == null || _pendingSpanAt != Active)
                    {
                        _pendingSpan = new PropertyStore();
                        _pendingSpanAt = Active;
                    }
                    _pendingSpan[name] = value;
                    return;
                }
            }
            Document.ApplySpan(Story, start, end, name, value);
            Presentation?.NotifyTextStyleChanged(start, end - start, TextChangesFlags.TEXT_CHANGED);
        }

        /// <summary>
        /// Gives text just typed at the cursor the properties set there beforehand.
        /// </summary>
        private void ApplyPendingSpan(int start, int end)
        {
            if (_pendingSpan == null)
            {
                return;
            }
            if (_pendingSpanAt == start && end > start)
            {
                foreach (KeyValuePair<string, object> pair in _pendingSpan)
                {
                    Document.ApplySpan(Story, start, end, pair.Key, pair.Value);
                }
            }
            _pendingSpan = null;
            _pendingSpanAt = -1;
        }

        private void Toggle(string name, string changeName, string exclusive = null)
        {
            bool on = Equals(ReadSpanValue(name), true);
            SetSpans(changeName, on || exclusive == null ? new[] { SpanChange(name, !on) } : new[] { SpanChange(name, true), SpanChange(exclusive, false) });
        }

        public void toggleBold()
        {
            Toggle("bold", "Bold");
        }

        public void toggleItalic()
        {
            Toggle("italic", "Italic");
        }

        /// <summary>
        /// Single underline on, or off when the selection is underlined.
        /// </summary>
        public void toggleUnderline()
        {
            bool on = ReadSpanValue("underline") is int underline && underline != 0;
            SetSpans("Underline", SpanChange("underline", on ? 0 : 1));
        }

        public void toggleSingleStrikethrough()
        {
            Toggle("singlestrikethrough", "Strikethrough", "doublestrikethrough");
        }

        public void toggleDoubleStrikethrough()
        {
            Toggle("doublestrikethrough", "Strikethrough", "singlestrikethrough");
        }

        public void toggleSuperscript()
        {
            Toggle("superscript", "Superscript", "subscript");
        }

        public void toggleSubscript()
        {
            Toggle("subscript", "Subscript", "superscript");
        }

        public void toggleSmallCaps()
        {
            Toggle("smallcaps", "SmallCaps", "allcaps");
        }

        public void toggleAllCaps()
        {
            Toggle("allcaps", "AllCaps", "smallcaps");
        }

        public void toggleHidden()
        {
            Toggle("hidden", "Hidden");
        }

        public void setFontSize(float size)
        {
            if (size > 0)
            {
                SetSpans("FontSize", SpanChange("fontSize", size));
            }
        }

        public void setFontFamilyName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                SetSpans("Font", SpanChange("fontName", name));
            }
        }

        public void setTextEditFont(EditFont font)
        {
            if (font != null)
            {
                SetSpans("Font", SpanChange("editFont", font));
            }
        }

        public void setTextEditColor(EditColor color)
        {
            SetSpans("FontColor", SpanChange("fontColor2", color ?? new EditColor()));
        }

        public void setUnderlineEditColor(EditColor color)
        {
            SetSpans("UnderlineColor", SpanChange("underlineColor2", color ?? new EditColor()));
        }

        /// <summary>
        /// Highlights the selection in a colour ("#RRGGBB" or "#AARRGGBB", one of the highlight
        /// colours); an empty or unknown colour removes the highlight.
        /// </summary>
        public void setHighlightColor(string color)
        {
            int index = 0;
            string text = (color ?? string.Empty).TrimStart('#');
            if (text.Length > 0 && int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb)
                && (text.Length <= 6 || (rgb >> 24 & 0xFF) != 0))
            {
                index = HighlightColors.ToIndex(rgb);
            }
            SetSpans("Highlight", SpanChange("fontHighlight", index));
        }

        /// <summary>
        /// Sets the selection to the next size of the list (in half points) above its current one.
        /// </summary>
        public void increaseFontSize(UnsignedVector sizes)
        {
            StepFontSize(sizes, true);
        }

        public void decreaseFontSize(UnsignedVector sizes)
        {
            StepFontSize(sizes, false);
        }

        private void StepFontSize(UnsignedVector sizes, bool up)
        {
            float current = ReadSpanValue("fontSize") is float size ? size : (float)Defaults.SpanValue("fontSize");
            List<float> list = (sizes ?? new UnsignedVector()).Select(s => s / 2f).OrderBy(s => s).ToList();
            float next = up ? list.FirstOrDefault(s => s > current) : list.LastOrDefault(s => s < current);
            if (next <= 0)
            {
                next = up ? (float)Math.Floor(current + 1) : Math.Max(1f, (float)Math.Ceiling(current - 1));
            }
            setFontSize(next);
        }

        public void setTextLanguage(int languageCode, bool eastAsian)
        {
            SetSpans("Language", SpanChange("languageCode", languageCode));
        }

        /// <summary>
        /// The language of the text at the selection; 0 when it is mixed.
        /// </summary>
        public int getCurrentLanguageCode()
        {
            return SpanValue("languageCode") is int code ? code : 0;
        }

        public bool hasHiddenTextInSelection()
        {
            return SelectionEnd > SelectionStart && Story.RunsIn(SelectionStart, SelectionEnd).Any(r => r.Props.Get("hidden", false));
        }

        /// <summary>
        /// True inside right-to-left text (a paragraph set right to left).
        /// </summary>
        public bool isPositionInRightToLeftSpan(int pos)
        {
            return Equals(Story.ParagraphValue(pos, pos, "rightToLeft", false), true);
        }

        /// <summary>
        /// The span and paragraph properties at the cursor, one "name: value" a line.
        /// </summary>
        public string dumpTextProperties()
        {
            StringBuilder text = new StringBuilder();
            int pi = Story.ParagraphIndexAt(Active);
            foreach (KeyValuePair<string, object> pair in Defaults.Span.Concat(Story.Paragraphs[pi].RunAt(Active - Story.ParagraphStart(pi)).Props)
                .GroupBy(p => p.Key).Select(g => g.Last()).OrderBy(p => p.Key))
            {
                text.Append(pair.Key).Append(": ").Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)).AppendLine();
            }
            foreach (KeyValuePair<string, object> pair in Defaults.Paragraph.Concat(Story.Paragraphs[pi].Props)
                .GroupBy(p => p.Key).Select(g => g.Last()).OrderBy(p => p.Key))
            {
                text.Append(pair.Key).Append(": ").Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)).AppendLine();
            }
            return text.ToString();
        }

        /// <summary>
        /// The state of the view for test automation: the selection, the paragraph count and the
        /// text, as JSON or as plain lines.
        /// </summary>
        public string generateStateInfo(DumpOutput output)
        {
            string text = Story.Text;
            if (output == DumpOutput.json)
            {
                return "{\"selectionStart\":" + SelectionStart + ",\"selectionEnd\":" + SelectionEnd + ",\"paragraphs\":" + Story.Paragraphs.Count
                    + ",\"text\":\"" + JsonEscape(text) + "\"}";
            }
            return "Selection: " + SelectionStart + "-" + SelectionEnd + Environment.NewLine + "Paragraphs: " + Story.Paragraphs.Count + Environment.NewLine + text.Replace(Story.ParagraphMark.ToString(), Environment.NewLine);
        }

        private static string JsonEscape(string text)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"':
                        result.Append("\\\"");
                        break;
                    case '\\':
                        result.Append("\\\\");
                        break;
                    default:
                        if (c < ' ')
                        {
                            result.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            result.Append(c);
                        }
                        break;
                }
            }
            return result.ToString();
        }
    }
}
