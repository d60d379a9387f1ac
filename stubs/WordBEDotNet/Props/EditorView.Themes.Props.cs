// Stands in for the native document engine: the EditorView members that change the theme, apply styles, turn sections and read the text direction.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// Gives the document the theme of a theme file: its name, colours and fonts. A file that
        /// cannot be read changes nothing.
        /// </summary>
        public void applyCustomTheme(string path)
        {
            ThemeRecord theme = ThemeRecord.FromFile(path);
            if (theme == null)
            {
                return;
            }
            Document.BeginChange("Theme");
            Document.Theme = theme;
            Document.EndChange();
            DocumentOwner?.NotifyChange(ChangeType.ThemeChanged);
        }

        public void applyDefaultTheme()
        {
            Document.BeginChange("Theme");
            Document.Theme = ThemeRecord.Office();
            Document.EndChange();
            DocumentOwner?.NotifyChange(ChangeType.ThemeChanged);
        }

        /// <summary>
        /// Gives the selection a style: a span style to the selected text, a paragraph style to the
        /// selected paragraphs. -1 clears the formatting: the text loses its span properties and
        /// the paragraphs get the Normal style.
        /// </summary>
        public void changeStyle(int styleId)
        {
            StyleRecord style = Document.StyleById(styleId);
            Document.BeginChange("Style");
            if (style == null)
            {
                foreach (Run run in Story.RunsIn(SelectionStart, SelectionEnd, true))
                {
                    run.Props.Clear();
                }
                Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "styleId", 0);
            }
            else if (style.Type == StyleType.SpanStyle)
            {
                Document.ApplySpan(Story, SelectionStart, SelectionEnd, "styleId", style.Id);
            }
            else
            {
                Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "styleId", style.Id);
            }
            Document.EndChange();
            DocumentOwner?.RecordRepeat(editor => editor.changeStyle(styleId));
        }

        /// <summary>
        /// Turns the pages of the selected sections to an orientation (0 portrait, 1 landscape).
        /// </summary>
        public void setSectionOrientation(int orientation)
        {
            SectionPropertiesEditor editor = createSectionPropertiesEditor(false);
            editor.pageOrientation.setValue(orientation);
            applySectionProperties(editor);
        }

        /// <summary>
        /// The text direction of the paragraph at the cursor.
        /// </summary>
        public TextDirectionProperty getTextDirection()
        {
            return (TextDirectionProperty)CursorParagraph.Props.Get("textDirection", (int)TextDirectionProperty.lrTb);
        }
    }
}
