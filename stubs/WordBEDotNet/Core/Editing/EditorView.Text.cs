// Stands in for the native document engine: typing and deleting in an editor view.
using System;
using System.Linq;
using System.Text;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// The engine's break characters as the program types them: a page break, a column break
        /// and a text wrapping (line) break.
        /// </summary>
        internal const char PageBreakChar = '\uE000';
        internal const char ColumnBreakChar = '\uE001';
        internal const char LineBreakChar = '\uE002';

        /// <summary>
        /// Runs a change as one undo step; the end of the change tells the presentations.
        /// </summary>
        internal void Change(string name, Action change)
        {
            SleepIfAsked();
            Document.BeginChange(name);
            change();
            Document.EndChange();
        }

        /// <summary>
        /// Runs an edit the model makes in its own steps (table rows, columns and cells, a graphic's
        /// wrap), telling the text listeners of each insert and delete it makes in this story.
        /// </summary>
        internal void Notifying(Action edit)
        {
            Document.TextEdited = (story, pos, length) =>
            {
                if (story == Story && length > 0)
                {
                    Presentation?.NotifyTextInserted(pos, length);
                }
                else if (story == Story && length < 0)
                {
                    Presentation?.NotifyTextDeleted(pos, -length);
                }
            };
            edit();
            Document.TextEdited = null;
        }

        /// <summary>
        /// Replaces the selection by text (typing): one undo step, the cursor after the text.
        /// </summary>
        internal void InsertText(string text, string name = "Typing")
        {
            bool corrected = false;
            Change(name, () =>
            {
                ReplaceRange(SelectionStart, SelectionEnd, text);
                corrected = name == "Typing" && AutoCorrectAfterTyping(text);
            });
            if (corrected)
            {
                Presentation?.OnCorrectionsChanged();
            }
        }

        private void ReplaceRange(int start, int end, string text)
        {
            int length = Story.Length;
            void Delete(int from, int to)
            {
                if (to > from)
                {
                    string removed = Document.DeleteText(Story, from, to);
                    Presentation?.NotifyTextDeleted(from, removed.Length);
                    // An inline graphic goes with its place in the text.
                    Document.Graphics.RemoveAll(g => IsInline(g) && g.End <= g.Start);
                }
            }
            // The marks at a table's or cell's edge stay: the text on each side of them goes.
            for (int pi = Story.ParagraphIndexAt(end), mark = Story.ParagraphEnd(pi); mark >= start; mark -= Story.Paragraphs[pi--].Length + 1)
            {
                if (mark < end && IsCellEdge(pi))
                {
                    Delete(mark + 1, end);
                    end = mark;
                }
            }
            Delete(start, end);
            int after = Document.InsertText(Story, start, text);
            ApplyPendingSpan(start, after);
            // A paragraph begun at the end of another (Enter there) takes its style's next style.
            int nextIndex = Story.ParagraphIndexAt(after);
            Paragraph next = Story.Paragraphs[nextIndex];
            StyleRecord style = Document.StyleById(next.Props.Get("styleId", 0));
            if (next.Length == 0 && nextIndex != Story.ParagraphIndexAt(start) && style?.NextId >= 0)
            {
                next.Props["styleId"] = style.NextId;
            }
            if (after > start)
            {
                Presentation?.NotifyTextInserted(start, after - start);
            }
            SelectedGraphics.Clear();
            Select(after, after);
        }

        public void insertString(String text, int languageCode)
        {
            string value = text?.toString() ?? "";
            InsertText(value);
            DocumentOwner?.RecordRepeat(editor => editor.InsertText(value));
        }

        /// <summary>
        /// The document that owns this editor (for repeat and change notices).
        /// </summary>
        internal WBEWordDocument DocumentOwner => Presentation?.Owner;

        public void replaceTextRange(int start, int end, String text, int languageCode)
        {
            Change("Replace", () => ReplaceRange(Math.Min(start, end), Math.Max(start, end), text?.toString() ?? ""));
        }

        public void replaceStandardSelection(String text, int languageCode)
        {
            InsertText(text?.toString() ?? "", "Replace");
        }

        /// <summary>
        /// Backspace: deletes the selected graphics or the selection (clears the cells of a selection
        /// of table cells), or the character before the cursor.
        /// </summary>
        public void deleteLeft()
        {
            if (isCellSelection())
            {
                ClearSelectedCells();
            }
            else if (SelectedGraphics.Count > 0)
            {
                DeleteSelectedGraphics();
            }
            else if (SelectionEnd > SelectionStart)
            {
                InsertText("", "Delete");
            }
            else if (Active > 0 && !IsCellBoundary(Active - 1))
            {
                int pos = Active;
                Change("Delete", () => ReplaceRange(pos - 1, pos, ""));
            }
            DocumentOwner?.RecordRepeat(editor => editor.deleteLeft());
        }

        /// <summary>
        /// Delete: deletes the selected graphics or the selection (clears the cells of a selection of
        /// table cells), or the character after the cursor.
        /// </summary>
        public void deleteRight()
        {
            if (isCellSelection())
            {
                ClearSelectedCells();
            }
            else if (SelectedGraphics.Count > 0)
            {
                DeleteSelectedGraphics();
            }
            else if (SelectionEnd > SelectionStart)
            {
                InsertText("", "Delete");
            }
            else if (Active < Story.Length - 1 && !IsCellBoundary(Active))
            {
                int pos = Active;
                Change("Delete", () => ReplaceRange(pos, pos + 1, ""));
            }
            DocumentOwner?.RecordRepeat(editor => editor.deleteRight());
        }

        /// <summary>
        /// True when the character at a position is a paragraph mark that ends a table cell or
        /// the text just before a table, which Backspace and Delete leave in place.
        /// </summary>
        private bool IsCellBoundary(int pos)
        {
            int pi = Story.ParagraphIndexAt(pos);
            return pos == Story.ParagraphEnd(pi) && IsCellEdge(pi);
        }

        /// <summary>
        /// True when a paragraph's mark ends a table cell or the text just before a table.
        /// </summary>
        private bool IsCellEdge(int pi)
        {
            if (pi + 1 >= Story.Paragraphs.Count)
            {
                return false;
            }
            TableCellRef cell = Story.Paragraphs[pi].Cell, next = Story.Paragraphs[pi + 1].Cell;
            return (cell != null || next != null) && !(cell != null && next != null && cell.TableId == next.TableId && cell.Row == next.Row && cell.Column == next.Column);
        }

        public void insertTab(int languageCode)
        {
            InsertText("\t");
        }

        /// <summary>
        /// Shift+Tab: removes a tab before the cursor, or decreases the indent.
        /// </summary>
        public void insertShiftTab(int languageCode)
        {
            if (SelectionStart == SelectionEnd && Active > 0 && Story.GetText(Active - 1, Active) == "\t")
            {
                deleteLeft();
            }
            else
            {
                decreaseIndentation();
            }
        }

        /// <summary>
        /// Inserts a break character: the page break (U+E000), column break (U+E001) or text
        /// wrapping break (U+E002) the program types; a page break starts a new paragraph that
        /// begins a page, the others stay in the text.
        /// </summary>
        public void insertTextBreak(String breakText)
        {
            string value = breakText?.toString() ?? "";
            if (value.IndexOf(PageBreakChar) >= 0)
            {
                Change("Page break", () =>
                {
                    ReplaceRange(SelectionStart, SelectionEnd, "\r");
                    Story.Paragraphs[Story.ParagraphIndexAt(Active)].Props["pageBreakBefore"] = true;
                });
            }
            else
            {
                InsertText(value.Length > 0 ? value : LineBreakChar.ToString(), "Break");
            }
        }

        /// <summary>
        /// Ends the section at the cursor; the new section starts after a new paragraph.
        /// </summary>
        public void insertSectionBreak(int sectionBreakType)
        {
            if (!IsMain)
            {
                return;
            }
            Change("Section break", () =>
            {
                ReplaceRange(SelectionStart, SelectionEnd, "");
                int pos = Active;
                Document.InsertSectionBreak(pos);
                Presentation?.NotifyTextInserted(pos, 1);
                Document.Sections[Document.SectionIndexOf(Story.ParagraphIndexAt(pos + 1))].Props["sectionType"] = sectionBreakType;
                Select(pos + 1, pos + 1);
            });
        }

        /// <summary>
        /// Inserts a symbol in a font (the font applies to the symbol only).
        /// </summary>
        public void insertSymbol(int symbol, EditFont font)
        {
            Change("Symbol", () =>
            {
                int start = SelectionStart;
                ReplaceRange(SelectionStart, SelectionEnd, char.ConvertFromUtf32(symbol));
                if (font != null)
                {
                    int end = Active;
                    Select(start, end);
                    SetSpan("editFont", font);
                    Select(end, end);
                }
            });
        }

        public int getTextLength()
        {
            return Story.Length;
        }

        /// <summary>
        /// The text of a range, for the input method (paragraph marks as '\r').
        /// </summary>
        public string getEntireTextStringForIC(int start, int length)
        {
            return Story.GetText(start, start + Math.Max(0, length));
        }

        public string getStringForIC(int start, int length)
        {
            return getEntireTextStringForIC(start, length);
        }

        /// <summary>
        /// The text of a range without the engine's special characters (breaks, marks), which
        /// become spaces.
        /// </summary>
        public string getStringWithoutSpecialCharacters(TDTextRange range)
        {
            if (range == null || range.isInvalid())
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(Story.GetText(range.getStartPosition(), range.getEndPosition()));
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] == Story.ParagraphMark || (sb[i] >= '\uE000' && sb[i] <= '\uF8FF'))
                {
                    sb[i] = ' ';
                }
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// The word at the cursor of the selection.
        /// </summary>
        public TDTextRange getWordAtCursor(GetWordAtCursorParams parameters)
        {
            return getWordAtCursor(getMovingCursor(), parameters);
        }

        /// <summary>
        /// The word at a cursor (letters and digits around it).
        /// </summary>
        public TDTextRange getWordAtCursor(Cursor cursor, GetWordAtCursorParams parameters)
        {
            int pos = cursor?.getTextPos() ?? Active;
            if (parameters != null && parameters.returnEmptyRangeForParagraphBreak && pos < Story.Length && Story.Text[pos] == Story.ParagraphMark
                && (pos == 0 || !char.IsLetterOrDigit(Story.Text[pos - 1]) || !parameters.getPreviousWordAtWordEnd))
            {
                return new TDTextRange(pos, pos);
            }
            TDTextRange word = WordAt(pos);
            if (parameters != null && !parameters.getPreviousWordAtWordEnd && word.getEndPosition() == pos && word.getStartPosition() < pos)
            {
                return new TDTextRange(pos, pos);
            }
            return word;
        }

        internal TDTextRange WordAt(int pos)
        {
            string text = Story.Text;
            pos = Math.Max(0, Math.Min(pos, text.Length));
            int start = pos;
            int end = pos;
            while (start > 0 && char.IsLetterOrDigit(text[start - 1]))
            {
                start--;
            }
            while (end < text.Length && char.IsLetterOrDigit(text[end]))
            {
                end++;
            }
            return new TDTextRange(start, end);
        }

        /// <summary>
        /// The range of the paragraph at a position (without its mark); an empty range at the
        /// end of the text when asked for.
        /// </summary>
        public TDTextRange getParagraphAtPosition(int pos, bool outputEmptyRangeIfAtTheEnd = false)
        {
            if (outputEmptyRangeIfAtTheEnd && pos >= Story.Length - 1)
            {
                return new TDTextRange(Story.Length - 1, Story.Length - 1);
            }
            int pi = Story.ParagraphIndexAt(pos);
            return new TDTextRange(Story.ParagraphStart(pi), Story.ParagraphEnd(pi));
        }

        /// <summary>
        /// Changes the case of the selection (TextCapitalizationAndCaseType).
        /// </summary>
        public void changeTextCase(TextCapitalizationAndCaseType type)
        {
            ChangeCase(type.ToString());
        }

        /// <summary>
        /// Shift+F3: cycles the selection through lower case, upper case and capitalised words.
        /// </summary>
        public void changeTextCapitalizationBaseOnCurrentSelection()
        {
            string text = Story.GetText(SelectionStart, SelectionEnd);
            if (text.Length == 0)
            {
                return;
            }
            ChangeCase(text == text.ToUpperInvariant() ? "lower" : text == text.ToLowerInvariant() ? "title" : "upper");
        }

        private void ChangeCase(string kind)
        {
            int start = SelectionStart;
            int end = SelectionEnd;
            if (end <= start)
            {
                TDTextRange word = WordAt(Active);
                start = word.getStartPosition();
                end = word.getEndPosition();
            }
            if (end <= start)
            {
                return;
            }
            kind = kind.ToLowerInvariant();
            string sentences = SentenceCase(start, end).Replace(Story.ParagraphMark.ToString(), "");
            string titles = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Story.GetText(start, end).ToLower()).Replace(Story.ParagraphMark.ToString(), "");
            int done = 0;
            Change("Change case", () =>
            {
                foreach (Run run in Story.RunsIn(start, end, true))
                {
                    if (kind.Contains("upper"))
                    {
                        run.Text = run.Text.ToUpper();
                    }
                    else if (kind.Contains("lower"))
                    {
                        run.Text = run.Text.ToLower();
                    }
                    else if (kind.Contains("toggle"))
                    {
                        run.Text = new string(run.Text.Select(c => char.IsUpper(c) ? char.ToLower(c) : char.ToUpper(c)).ToArray());
                    }
                    else if (kind.Contains("sentence"))
                    {
                        run.Text = sentences.Substring(done, run.Text.Length);
                    }
                    else
                    {
                        run.Text = titles.Substring(done, run.Text.Length);
                    }
                    done += run.Text.Length;
                }
                Select(start, end);
            });
        }

        /// <summary>
        /// The text of a range in lower case but for the first letter of each sentence: a
        /// sentence starts a paragraph, or follows a full stop, question or exclamation mark and
        /// a space.
        /// </summary>
        private string SentenceCase(int start, int end)
        {
            string text = Story.Text;
            char[] result = text.Substring(start, end - start).ToLower().ToCharArray();
            bool sentenceStart = true;
            for (int i = Story.ParagraphStart(Story.ParagraphIndexAt(start)); i < end; i++)
            {
                if (char.IsLetterOrDigit(text[i]))
                {
                    if (sentenceStart && i >= start)
                    {
                        result[i - start] = char.ToUpper(text[i]);
                    }
                    sentenceStart = false;
                }
                else if (text[i] == Story.ParagraphMark || (i > 0 && char.IsWhiteSpace(text[i]) && ".!?".IndexOf(text[i - 1]) >= 0))
                {
                    sentenceStart = true;
                }
            }
            return new string(result);
        }
    }
}
