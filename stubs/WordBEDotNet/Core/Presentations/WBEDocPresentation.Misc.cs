// Stands in for the native document engine: proofing, table styles, captions, theme, click-and-type and the find controller of a presentation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class WBEDocPresentation
    {
        private SpellChecker Speller => Owner.SpellCheckerInUse;

        // Proofing: the words the document's spell checker finds misspelled, each in the language
        // of its text; the user dictionary and the ignore list are kept.

        private string TextOf(TDTextRange range)
        {
            if (range == null || range.isInvalid())
            {
                return string.Empty;
            }
            return Story.GetText(Story.Clamp(range.getStartPosition()), Story.Clamp(range.getEndPosition())).Trim();
        }

        private bool IsMisspelled(string word, int languageCode)
        {
            return Owner.SpellCheckEnabled && word.Length > 0 && !Speller.IsCorrect(word, languageCode);
        }

        private int LanguageOf(int start, int end)
        {
            return Story.SpanValue(start, end, "languageCode") is int code ? code : 0;
        }

        private List<TDTextRange> SpellErrors()
        {
            List<TDTextRange> errors = new List<TDTextRange>();
            string text = Story.Text;
            int pos = 0;
            while (pos < text.Length)
            {
                if (!char.IsLetter(text[pos]))
                {
                    pos++;
                    continue;
                }
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '\''))
                {
                    pos++;
                }
                if (IsMisspelled(text.Substring(start, pos - start), LanguageOf(start, pos)))
                {
                    errors.Add(new TDTextRange(start, pos));
                }
            }
            return errors;
        }

        /// <summary>
        /// The spelling error at the cursor, or an invalid range.
        /// </summary>
        public TDTextRange rangeOfSpellErrorAtCursor()
        {
            int pos = Editor.Active;
            return SpellErrors().FirstOrDefault(r => r.contains(pos)) ?? new TDTextRange();
        }

        /// <summary>
        /// Selects the next spelling error after the selection (wrapping around); answers it or
        /// an invalid range.
        /// </summary>
        public TDTextRange findNextMisspelled()
        {
            List<TDTextRange> errors = SpellErrors();
            TDTextRange next = errors.FirstOrDefault(r => r.getStartPosition() >= Editor.SelectionEnd) ?? errors.FirstOrDefault();
            return SelectError(next);
        }

        public TDTextRange findPreviousMisspelled()
        {
            List<TDTextRange> errors = SpellErrors();
            TDTextRange previous = errors.LastOrDefault(r => r.getEndPosition() <= Editor.SelectionStart) ?? errors.LastOrDefault();
            return SelectError(previous);
        }

        private TDTextRange SelectError(TDTextRange error)
        {
            if (error == null)
            {
                return new TDTextRange();
            }
            Editor.goTo(error.getStartPosition(), error.getEndPosition());
            return error;
        }

        /// <summary>
        /// Replaces the spelling error at the selection.
        /// </summary>
        public void replaceMisspelled(string replacement)
        {
            TDTextRange error = rangeOfSpellErrorAtCursor();
            if (!error.isInvalid())
            {
                Editor.replaceTextRange(error.getStartPosition(), error.getEndPosition(), new String(replacement ?? string.Empty), 0);
            }
        }

        /// <summary>
        /// Replaces a word written twice by its one occurrence.
        /// </summary>
        public void replaceRepeatingMisspelled(string replacement)
        {
            replaceMisspelled(replacement);
        }

        public StringVector getSpellSuggestionsForErrorRange(TDTextRange range)
        {
            string word = TextOf(range);
            return new StringVector(word.Length > 0 && Speller != null ? Speller.Suggestions(word, LanguageOf(range.getStartPosition(), range.getEndPosition())) : new string[0]);
        }

        public void addTextAtRangeToUserDictionary(TDTextRange range)
        {
            string word = TextOf(range);
            if (word.Length > 0)
            {
                Speller?.UserDictionary.Add(word);
                Redraw();
            }
        }

        public void removeTextAtRangeFromUserDictionary(TDTextRange range)
        {
            Speller?.UserDictionary.Remove(TextOf(range));
            Redraw();
        }

        public bool isTextAtRangeInUserDictionary(TDTextRange range)
        {
            string word = TextOf(range);
            return word.Length > 0 && Speller != null && Speller.UserDictionary.Contains(word);
        }

        public void addTextAtRangeToIgnoreList(TDTextRange range)
        {
            string word = TextOf(range);
            if (word.Length > 0)
            {
                Speller?.Ignored.Add(word);
                Redraw();
            }
        }

        // Table styles, captions and theme.

        public void applyTableStyle(TableStyleInfo style, int tblLook)
        {
            Editor.ApplyTableStyle(style, tblLook);
        }

        /// <summary>
        /// The style of the table at the cursor as the gallery numbers it: a built-in style's
        /// index plus one, a custom style's negated, 0 for none.
        /// </summary>
        public int getSelectedTableStyle(WBETableStyles styles)
        {
            TableRecord table = Editor.SelectedTables().FirstOrDefault();
            string name = table?.Props.Get<string>("tableStyle");
            if (name == null || styles == null)
            {
                return 0;
            }
            for (int i = 0; i < styles.sizeBuiltInStyles(); i++)
            {
                if (styles.builtInStyleName(i) == name)
                {
                    return i + 1;
                }
            }
            for (int i = 0; i < styles.sizeCustomStyles(); i++)
            {
                if (styles.customStyleName(i) == name)
                {
                    return -(i + 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Inserts a caption in the text (above or below the paragraph at the cursor).
        /// </summary>
        public void insertInlineCaption(CaptionEditor captionEditor)
        {
            captionEditor?.Insert();
        }

        /// <summary>
        /// Gives the document's theme a colour set (in ThemeColorType order).
        /// </summary>
        public void setCustomThemeColors(string name, UnsignedVector colors)
        {
            if (colors == null || colors.Count == 0)
            {
                return;
            }
            Document.BeginChange("ThemeColors");
            ThemeRecord theme = Document.Theme.Clone();
            theme.ColorSchemeName = name ?? theme.ColorSchemeName;
            for (int i = 0; i < colors.Count && i < theme.Colors.Count; i++)
            {
                theme.Colors[i] = colors[i] & 0xFFFFFF;
            }
            Document.Theme = theme;
            Document.EndChange();
            Owner.NotifyChange(ChangeType.ThemeChanged);
        }

        /// <summary>
        /// Gives the document's theme a font set: the headings (major) and body (minor) fonts of
        /// the Latin, East Asian and complex scripts.
        /// </summary>
        public void setCustomThemeFonts(string name, string majorLatin, string minorLatin, string majorEastAsia, string minorEastAsia, string majorComplex, string minorComplex)
        {
            Document.BeginChange("ThemeFonts");
            ThemeRecord theme = Document.Theme.Clone();
            theme.FontSchemeName = name ?? theme.FontSchemeName;
            theme.MajorLatin = majorLatin ?? theme.MajorLatin;
            theme.MinorLatin = minorLatin ?? theme.MinorLatin;
            theme.MajorEastAsia = majorEastAsia ?? theme.MajorEastAsia;
            theme.MinorEastAsia = minorEastAsia ?? theme.MinorEastAsia;
            theme.MajorComplex = majorComplex ?? theme.MajorComplex;
            theme.MinorComplex = minorComplex ?? theme.MinorComplex;
            Document.Theme = theme;
            Document.EndChange();
            Owner.NotifyChange(ChangeType.ThemeChanged);
        }

        // Track changes.

        /// <summary>
        /// Shows tracked changes another way (all markup, simple markup, the final or the
        /// original text).
        /// </summary>
        public void switchTrackChangesVisualizationMode(TrackingVisualMode mode, bool tracking, bool simpleMarkup)
        {
            Owner.Visualization.trackingVisualMode = mode;
            Owner.Visualization.simpleMarkup = simpleMarkup;
            Redraw();
        }

        // Click and type: a click below the text or in an empty line says where a new paragraph
        // would go and how it would be aligned.

        private AutoIndentState IndentStateAt(double x, double y, out int linesBelow)
        {
            double xTw = (x + Viewport.X) / Scale;
            double yTw = (y + Viewport.Y) / Scale;
            Rect page = PageRectTw(PageOfParagraph(Story.Paragraphs.Count - 1));
            Point end = PositionTw(Story.Length - 1);
            linesBelow = (int)Math.Floor((yTw - end.Y) / Layout.LineHeight);
            if (linesBelow < 1 || yTw > page.Bottom - Layout.Margin)
            {
                return AutoIndentState.noIndent;
            }
            double textLeft = page.X + Layout.Margin;
            double textWidth = page.Width - 2 * Layout.Margin;
            double at = xTw - textLeft;
            if (at > textWidth * 2 / 3)
            {
                return AutoIndentState.right;
            }
            if (at > textWidth / 3)
            {
                return AutoIndentState.center;
            }
            return at > 360 ? AutoIndentState.leftFirstLineIndent : AutoIndentState.noIndent;
        }

        public AutoIndentState insertIndentStateFromViewPointAndHitCursor(double x, double y, Cursor hitCursor, InsertParBreaksAndIndentParams parameters)
        {
            return IndentStateAt(x, y, out _);
        }

        // The document's version just after the last click-and-type insert, while no other
        // change has followed it; -1 when there is none to take back.
        private int _clickAndTypeVersion = -1;

        /// <summary>
        /// Adds empty paragraphs down to the clicked line and aligns or indents the new one as
        /// the click said; one undo step.
        /// </summary>
        public void insertParBreaksAndIndentationOnViewPointAndHitCursor(double x, double y, Cursor hitCursor, InsertParBreaksAndIndentParams parameters)
        {
            AutoIndentState state = IndentStateAt(x, y, out int lines);
            if (lines < 1)
            {
                return;
            }
            Editor.Change("ClickAndType", () =>
            {
                int end = Document.InsertText(Story, Story.Length - 1, new string(Story.ParagraphMark, lines));
                NotifyTextInserted(end - lines, lines);
                Editor.Select(end, end);
                Paragraph paragraph = Story.Paragraphs[Story.Paragraphs.Count - 1];
                switch (state)
                {
                    case AutoIndentState.center:
                        paragraph.Props.Set("alignment", 1);
                        break;
                    case AutoIndentState.right:
                        paragraph.Props.Set("alignment", 2);
                        break;
                    case AutoIndentState.leftFirstLineIndent:
                        paragraph.Props.Set("firstLineIndent", (float)(parameters?.Indent?.Value ?? 720));
                        break;
                }
            });
            _clickAndTypeVersion = Document.Version;
        }

        /// <summary>
        /// Takes back the click-and-type insert just made, unless another change followed it.
        /// </summary>
        public void undoLastInsertParBreaksAndIndentation()
        {
            int length = Story.Length;
            if (_clickAndTypeVersion == Document.Version && Document.DoUndo())
            {
                NotifyTextDeleted(Story.Length - 1, length - Story.Length);
                Editor.Select(Editor.Active, Editor.Active);
            }
            _clickAndTypeVersion = -1;
        }

        /// <summary>
        /// The tables of contents the selection is in, with where they are in the viewport.
        /// </summary>
        public List<TableOfContentsInfo> getTableOfContentsInfoForCurrentSelection()
        {
            List<TableOfContentsInfo> infos = new List<TableOfContentsInfo>();
            foreach (int id in Editor.TocsIn(Editor.SelectionStart, Editor.SelectionEnd))
            {
                Tuple<int, int> range = Editor.TocRange(id);
                List<Rect> lines = RangeRectsTw(range.Item1, range.Item2 - 1);
                if (lines.Count == 0)
                {
                    continue;
                }
                Rect tw = new Rect(lines[0].X, lines[0].Y, PageWidthTw - 2 * Layout.Margin, lines[lines.Count - 1].Bottom - lines[0].Y);
                Rect pixels = ToPixels(tw);
                infos.Add(new TableOfContentsInfo(new TDTextRange(range.Item1, range.Item2),
                    new ViewRect((float)(pixels.X - Viewport.X), (float)(pixels.Y - Viewport.Y), (float)pixels.Width, (float)pixels.Height), true));
            }
            return infos;
        }

        /// <summary>
        /// Moves the selected inline graphic to another text position.
        /// </summary>
        public void changeSelectedInlineGraphicTextPositionOnly(int textPosition, bool headerFooter)
        {
            GraphicRecord graphic = Editor.SelectedGraphics.FirstOrDefault();
            if (graphic == null || !EditorView.IsInline(graphic) || graphic.End <= graphic.Start)
            {
                return;
            }
            int target = Story.Clamp(textPosition);
            if (target >= graphic.Start && target <= graphic.End)
            {
                return;
            }
            int id = graphic.Id;
            Editor.Change("MoveGraphic", () =>
            {
                GraphicRecord live = Document.Graphics.First(g => g.Id == id);
                int from = live.Start;
                Document.DeleteText(Story, from, from + 1);
                NotifyTextDeleted(from, 1);
                int at = target > from ? target - 1 : target;
                Document.InsertText(Story, at, EditorView.ObjectChar.ToString());
                NotifyTextInserted(at, 1);
                live.Start = at;
                live.End = at + 1;
                live.PageIndex = Document.PageOf(at);
                Editor.PlaceAtText(live, at);
            });
        }

        public WBEWordDocFindController createWBEWordDocFindController(WBEWordDocFindListener listener, bool forWebView)
        {
            return new WBEWordDocFindController(this, listener);
        }

        private readonly object _inkEditor = new object();

        /// <summary>
        /// The ink editor of this presentation (an opaque handle for the program's ink tools).
        /// </summary>
        public SWIGTYPE_p_quarefen__word__WordInkEditor getInkEditor()
        {
            return new SWIGTYPE_p_quarefen__word__WordInkEditor(HandleTable.HandleOf(_inkEditor));
        }

        /// <summary>
        /// The preset shapes (an opaque handle for the program's shape tools).
        /// </summary>
        public SWIGTYPE_p_quarefen__shapes__AutoShapes getAutoShapes()
        {
            return new SWIGTYPE_p_quarefen__shapes__AutoShapes(HandleTable.HandleOf(Owner));
        }
    }
}
