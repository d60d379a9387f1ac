// Stands in for the native document engine: the document-level parts the properties editors keep (styles, list definitions, theme, table style look).
using System.Collections.Generic;
using System.Linq;

namespace quarefen.wordbe.Model
{
    internal sealed partial class TextDocument
    {
        private List<StyleRecord> _styles;
        private List<NumberDefinitionRecord> _lists;

        /// <summary>
        /// The document's styles; a new document has the built-in ones (Normal is id 0).
        /// </summary>
        public List<StyleRecord> Styles => _styles ?? (_styles = BuiltInStyles());

        /// <summary>
        /// The list (numbering) definitions the document's paragraphs use, by their list id.
        /// </summary>
        public List<NumberDefinitionRecord> Lists => _lists ?? (_lists = new List<NumberDefinitionRecord>());

        /// <summary>
        /// The theme: its name, colours (RGB, in ThemeColorType order) and fonts.
        /// </summary>
        public ThemeRecord Theme = ThemeRecord.Office();

        /// <summary>
        /// The table style options (first row, banded rows ...) as the tblLook bits.
        /// </summary>
        public int TableLook = TblLookProperty.APPLY_FIRST_ROW_FORMATING | TblLookProperty.APPLY_FIRST_COLUMN_FORMATING | TblLookProperty.DO_NOT_APPLY_COLUMN_BANDING_FORMATING;

        public StyleRecord StyleById(int id)
        {
            return id < 0 ? null : Styles.FirstOrDefault(s => s.Id == id);
        }

        public NumberDefinitionRecord ListById(int id)
        {
            return Lists.FirstOrDefault(l => l.Id == id);
        }

        partial void OnSnapshot(DocumentState state)
        {
            state.Extra["styles"] = Styles.Select(s => s.Clone()).ToList();
            state.Extra["lists"] = Lists.Select(l => l.Clone()).ToList();
            state.Extra["theme"] = Theme.Clone();
            state.Extra["tableLook"] = TableLook;
            state.Extra["notes"] = Notes.Select(n => n.CloneNote()).ToList();
        }

        partial void OnRestore(DocumentState state)
        {
            object value;
            if (state.Extra.TryGetValue("styles", out value))
            {
                _styles = ((List<StyleRecord>)value).Select(s => s.Clone()).ToList();
            }
            if (state.Extra.TryGetValue("lists", out value))
            {
                _lists = ((List<NumberDefinitionRecord>)value).Select(l => l.Clone()).ToList();
            }
            if (state.Extra.TryGetValue("theme", out value))
            {
                Theme = ((ThemeRecord)value).Clone();
            }
            if (state.Extra.TryGetValue("tableLook", out value))
            {
                TableLook = (int)value;
            }
            if (state.Extra.TryGetValue("notes", out value))
            {
                Notes = ((List<NoteRecord>)value).Select(n => n.CloneNote()).ToList();
            }
        }

        private static List<StyleRecord> BuiltInStyles()
        {
            List<StyleRecord> styles = new List<StyleRecord>
            {
                new StyleRecord { Id = 0, Name = "Normal", QFormat = true },
                new StyleRecord { Id = 1, Name = "Default Paragraph Font", Type = StyleType.SpanStyle, Hidden = true },
                Heading(2, "Heading 1", 16f, 480),
                Heading(3, "Heading 2", 13f, 200),
                Heading(4, "Heading 3", 12f, 200),
                new StyleRecord { Id = 5, Name = "Title", QFormat = true, Linked = true, BaseId = 0, NextId = 0, SpanProps = { { "fontSize", 28f } } },
                new StyleRecord { Id = 6, Name = "Subtitle", QFormat = true, Linked = true, BaseId = 0, NextId = 0, SpanProps = { { "italic", true } } },
                new StyleRecord { Id = 7, Name = "Quote", QFormat = true, Linked = true, BaseId = 0, NextId = 0, SpanProps = { { "italic", true } }, ParagraphProps = { { "alignment", 1 } } },
                new StyleRecord { Id = 8, Name = "Strong", Type = StyleType.SpanStyle, QFormat = true, SpanProps = { { "bold", true } } },
                new StyleRecord { Id = 9, Name = "Emphasis", Type = StyleType.SpanStyle, QFormat = true, SpanProps = { { "italic", true } } },
                new StyleRecord { Id = 10, Name = "List Paragraph", BaseId = 0, ParagraphProps = { { "leftIndent", 720f }, { "contextualSpacing", true } } },
            };
            return styles;
        }

        private static StyleRecord Heading(int id, string name, float fontSize, int spaceBefore)
        {
            return new StyleRecord
            {
                Id = id,
                Name = name,
                QFormat = true,
                Linked = true,
                BaseId = 0,
                NextId = 0,
                SpanProps = { { "fontSize", fontSize }, { "bold", true } },
                ParagraphProps = { { "spaceBefore", spaceBefore }, { "keepNext", true } },
            };
        }
    }
}
