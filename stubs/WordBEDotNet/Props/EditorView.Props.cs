// Stands in for the native document engine: the EditorView members that hand out and apply the paragraph, section, alignment and column editors.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// One indentation step of increase/decreaseIndentation: half an inch.
        /// </summary>
        private const float IndentationStep = 720f;

        public ParagraphPropertiesEditor createParagraphPropertiesEditor(bool readOnlyStartPosProperties)
        {
            return new ParagraphPropertiesEditor(ReadParagraphValue, this);
        }

        public void refreshParagraphPropertiesEditor(ParagraphPropertiesEditor editor)
        {
            editor.Reload();
        }

        public void applyParagraphProperties(ParagraphPropertiesEditor editor)
        {
            ApplyParagraphChanges(editor, "Paragraph");
        }

        public AlignmentEditor createAlignmentEditor(bool readOnlyStartPosProperties)
        {
            return new AlignmentEditor(ReadParagraphValue, this);
        }

        public void refreshAlignmentEditor(AlignmentEditor editor)
        {
            editor.Reload();
        }

        public void applyAlignmentProperties(AlignmentEditor editor)
        {
            ApplyParagraphChanges(editor, "Alignment");
        }

        public SectionPropertiesEditor createSectionPropertiesEditor(bool forNew)
        {
            return new SectionPropertiesEditor(ReadSectionValue, this);
        }

        public void refreshSectionPropertiesEditor(SectionPropertiesEditor editor)
        {
            editor.Reload();
        }

        public void applySectionProperties(SectionPropertiesEditor editor)
        {
            ApplySectionChanges(editor.TakeChanges(), SelectedSections());
        }

        /// <summary>
        /// Sets the columns of the selected sections.
        /// </summary>
        public void applyColumnsEditor(ColumnsEditor editor)
        {
            ApplyColumns(editor, SelectedSections());
        }

        public void applyColumnsEditorOnWholeDocument(ColumnsEditor editor)
        {
            ApplyColumns(editor, Document.Sections);
        }

        /// <summary>
        /// Sets the columns of the section at the selection and of every section after it.
        /// </summary>
        public void applyColumnsEditorTillTheEndOfDocument(ColumnsEditor editor)
        {
            int first = Document.Sections.IndexOf(Document.SectionOf(SelectionStart));
            ApplyColumns(editor, Document.Sections.Skip(first).ToList());
        }

        /// <summary>
        /// The tab stops of the paragraph at the cursor.
        /// </summary>
        public TabElementVector getTabsAtCursor()
        {
            return createParagraphPropertiesEditor(false).getTabs();
        }

        public void setTabs(TabElementVector tabs)
        {
            ParagraphPropertiesEditor editor = createParagraphPropertiesEditor(false);
            editor.applyTabChanges(tabs);
            applyParagraphProperties(editor);
        }

        public void setTextDirection(TextDirectionProperty direction)
        {
            Document.BeginChange("TextDirection");
            Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "textDirection", (int)direction);
            Document.EndChange();
        }

        public void increaseIndentation()
        {
            Indent(IndentationStep);
        }

        public void decreaseIndentation()
        {
            Indent(-IndentationStep);
        }

        /// <summary>
        /// Moves the left indent of each selected paragraph by a step, to the step before or after
        /// (never below zero).
        /// </summary>
        private void Indent(float step)
        {
            Document.BeginChange("Indentation");
            foreach (int index in Story.ParagraphsIn(SelectionStart, SelectionEnd).ToList())
            {
                Paragraph paragraph = Story.Paragraphs[index];
                float left = Convert.ToSingle(paragraph.Props.Get<object>("leftIndent", 0f));
                float steps = step > 0 ? (float)Math.Floor(left / IndentationStep) + 1 : (float)Math.Ceiling(left / IndentationStep) - 1;
                paragraph.Props.Set("leftIndent", Math.Max(0f, steps * IndentationStep));
            }
            Document.EndChange();
            DocumentOwner?.RecordRepeat(editor => editor.Indent(step));
        }

        /// <summary>
        /// The common value of a paragraph property over the selected paragraphs, or null.
        /// </summary>
        internal object ReadParagraphValue(string name)
        {
            return Story.ParagraphValue(SelectionStart, SelectionEnd, name, Defaults.ParagraphValue(name));
        }

        /// <summary>
        /// Writes the changed values of an editor into the selected paragraphs, as one undo step.
        /// </summary>
        internal void ApplyParagraphChanges(ModelPropertiesEditor editor, string changeName)
        {
            ApplyParagraphChanges(editor.TakeChanges(), changeName);
        }

        /// <summary>
        /// Writes paragraph values into the selected paragraphs, as one undo step that Repeat does
        /// again.
        /// </summary>
        private void ApplyParagraphChanges(List<KeyValuePair<string, object>> changes, string changeName)
        {
            if (changes.Count == 0)
            {
                return;
            }
            Document.BeginChange(changeName);
            foreach (KeyValuePair<string, object> change in changes)
            {
                if (change.Key == "tabs" && change.Value is TabElementVector tabs)
                {
                    // Tab stops change one by one: each paragraph keeps its other stops.
                    foreach (int pi in Story.ParagraphsIn(SelectionStart, SelectionEnd))
                    {
                        int at = Story.ParagraphStart(pi);
                        TabElementVector stops = Story.ParagraphValue(at, at, "tabs", Defaults.ParagraphValue("tabs")) as TabElementVector;
                        Story.Paragraphs[pi].Props.Set("tabs", ParagraphPropertiesEditor.WithChanges(stops ?? new TabElementVector(), tabs, false));
                    }
                    continue;
                }
                Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, change.Key, change.Value);
            }
            Document.EndChange();
            DocumentOwner?.RecordRepeat(editor => editor.ApplyParagraphChanges(changes, changeName));
        }

        /// <summary>
        /// The sections the selection touches (the first one for a story outside the main text).
        /// </summary>
        internal List<Section> SelectedSections()
        {
            if (!IsMain)
            {
                return new List<Section> { Document.Sections[0] };
            }
            int first = Document.Sections.IndexOf(Document.SectionOf(SelectionStart));
            int last = Document.Sections.IndexOf(Document.SectionOf(SelectionEnd));
            return Document.Sections.Skip(first).Take(Math.Max(last - first, 0) + 1).ToList();
        }

        /// <summary>
        /// The common value of a section property over the selected sections, or null.
        /// </summary>
        private object ReadSectionValue(string name)
        {
            object result = null;
            bool first = true;
            foreach (Section section in SelectedSections())
            {
                object value = SectionValue(section, name);
                if (first)
                {
                    result = value;
                    first = false;
                }
                else if (!Equals(ToComparable(result), ToComparable(value)))
                {
                    return null;
                }
            }
            return result;
        }

        private static object ToComparable(object value)
        {
            return value is IConvertible && !(value is string) && !(value is bool) ? (object)Convert.ToDouble(value) : value;
        }

        private static object SectionValue(Section section, string name)
        {
            if (name == "pageOrientation")
            {
                float width = Convert.ToSingle(section.Props.Get<object>("pageWidth", TextDocument.PageWidth));
                float height = Convert.ToSingle(section.Props.Get<object>("pageHeight", TextDocument.PageHeight));
                return width > height ? 1 : 0;
            }
            object value;
            if (section.Props.TryGetValue(name, out value))
            {
                return value;
            }
            SectionPropertiesEditor.Defaults.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Writes changed section values; a changed orientation turns the page (swaps its width and
        /// height) where it has the other one.
        /// </summary>
        private void ApplySectionChanges(List<KeyValuePair<string, object>> changes, IList<Section> sections)
        {
            if (changes.Count == 0)
            {
                return;
            }
            Document.BeginChange("Section");
            foreach (Section section in sections)
            {
                foreach (KeyValuePair<string, object> change in changes)
                {
                    if (change.Key == "pageOrientation")
                    {
                        if (change.Value != null && !Equals(SectionValue(section, "pageOrientation"), Convert.ToInt32(change.Value)))
                        {
                            object width = SectionValue(section, "pageWidth");
                            section.Props.Set("pageWidth", SectionValue(section, "pageHeight"));
                            section.Props.Set("pageHeight", width);
                        }
                    }
                    else
                    {
                        section.Props.Set(change.Key, change.Value);
                    }
                }
            }
            Document.EndChange();
        }

        private void ApplyColumns(ColumnsEditor editor, IList<Section> sections)
        {
            SectionPropertiesEditor sectionEditor = createSectionPropertiesEditor(false);
            editor.updateEditor(sectionEditor);
            ApplySectionChanges(sectionEditor.TakeChanges(), sections);
        }
    }
}
