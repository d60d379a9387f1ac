// Stands in for the native document engine: the EditorView members that put paragraphs into lists and edit their numbering.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// The kinds of lists.
        /// </summary>
        public enum NumberingType
        {
            NoNumbering,
            Bullet,
            Numbering,
            MultiLevel,
        }

        /// <summary>
        /// The list id of the paragraph at the cursor, or -1 outside a list.
        /// </summary>
        public int getCurrentListId()
        {
            return CursorParagraph.Props.Get("listId", -1);
        }

        public int getCursorListId()
        {
            return getCurrentListId();
        }

        /// <summary>
        /// The list level of the paragraph at the cursor, or -1 outside a list.
        /// </summary>
        public int getCurrentListLevel()
        {
            return getCurrentListId() < 0 ? -1 : CursorParagraph.Props.Get("listLevel", 0);
        }

        public NumberingType getCurrentNumberingType()
        {
            return Document.ListById(getCurrentListId())?.Type ?? NumberingType.NoNumbering;
        }

        /// <summary>
        /// An editor of a copy of a list of the document, or null for an unknown id.
        /// </summary>
        public NumberDefinitionEditor getNumberDefinitionEditorForListID(int listId)
        {
            NumberDefinitionRecord record = Document.ListById(listId);
            return record == null ? null : new NumberDefinitionEditor(record);
        }

        public NumberDefinitionEditor getDefaultBulletListEditor()
        {
            return new NumberDefinitionEditor(NumberDefinitionRecord.Bullet("\u2022", "Symbol"));
        }

        public NumberDefinitionEditor getDefaultSingleLevelListEditor()
        {
            return new NumberDefinitionEditor(NumberDefinitionRecord.Numbering(NumberFormatProperty.DECIMAL, "."));
        }

        public NumberDefinitionEditor getDefaultMultiLevelListEditor()
        {
            return new NumberDefinitionEditor(NumberDefinitionRecord.MultiLevel(false));
        }

        public NumberDefinitionEditor getDefaultNumberDefinitionEditor(NumberingType numberingType)
        {
            switch (numberingType)
            {
                case NumberingType.Numbering:
                    return getDefaultSingleLevelListEditor();
                case NumberingType.MultiLevel:
                    return getDefaultMultiLevelListEditor();
                default:
                    return getDefaultBulletListEditor();
            }
        }

        /// <summary>
        /// Puts the selected paragraphs into a list of the definition, at the level they have (0
        /// outside a list).
        /// </summary>
        public void insertList(NumberDefinitionEditor editor)
        {
            insertList(editor, Math.Max(0, getCurrentListLevel()));
        }

        /// <summary>
        /// Puts the selected paragraphs into a list of the definition at a level. The document
        /// takes the definition as a list of its own (or uses its list with the same levels).
        /// </summary>
        public void insertList(NumberDefinitionEditor editor, int level)
        {
            Document.BeginChange("List");
            int listId = AddListDefinition(editor);
            SetList(listId, level);
            Document.EndChange();
            DocumentOwner?.RecordRepeat(view => view.insertListByIDAndLevel(listId, level));
        }

        /// <summary>
        /// Adds a definition to the document's lists (or finds the one with the same levels), for
        /// a style to use; answers its list id.
        /// </summary>
        public int createListDefinition(NumberDefinitionEditor editor)
        {
            Document.BeginChange("List");
            int listId = AddListDefinition(editor);
            Document.EndChange();
            return listId;
        }

        public void insertListByIDAndLevel(int listId, int level)
        {
            if (Document.ListById(listId) == null)
            {
                return;
            }
            Document.BeginChange("List");
            SetList(listId, level);
            Document.EndChange();
            DocumentOwner?.RecordRepeat(view => view.insertListByIDAndLevel(listId, level));
        }

        /// <summary>
        /// Takes the selected paragraphs out of their lists.
        /// </summary>
        public void removeList()
        {
            Document.BeginChange("List");
            foreach (string name in new[] { "listId", "listLevel", "bulletsAndNumbering", "listStart", "listAdvance" })
            {
                Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, name, null);
            }
            Document.EndChange();
            DocumentOwner?.RecordRepeat(view => view.removeList());
        }

        /// <summary>
        /// True when the cursor is in a numbered (not bulleted) list.
        /// </summary>
        public bool canSetNumberingValue()
        {
            NumberingType type = getCurrentNumberingType();
            return type == NumberingType.Numbering || type == NumberingType.MultiLevel;
        }

        /// <summary>
        /// The number of the list item at the cursor: the level's start, one more for each
        /// paragraph of the list at that level before it, and any advance set on the way.
        /// </summary>
        public int getListItemValueAtCursor()
        {
            return ItemValue(Story.ParagraphIndexAt(Active));
        }

        /// <summary>
        /// The list item at the cursor starts its list again at <paramref name="startValue"/>.
        /// </summary>
        public void startNewList(int startValue)
        {
            Document.BeginChange("List");
            CursorParagraph.Props.Set("listAdvance", null);
            CursorParagraph.Props.Set("listStart", startValue);
            Document.EndChange();
        }

        /// <summary>
        /// Moves the numbering on from the list item at the cursor by <paramref name="advance"/>.
        /// </summary>
        public void advanceListValues(int advance)
        {
            Document.BeginChange("List");
            CursorParagraph.Props.Set("listAdvance", CursorParagraph.Props.Get("listAdvance", 0) + advance);
            Document.EndChange();
        }

        /// <summary>
        /// Drops a restart at the cursor, so the item continues the numbering before it.
        /// </summary>
        public void continueFromPreviousList()
        {
            Document.BeginChange("List");
            CursorParagraph.Props.Set("listStart", null);
            CursorParagraph.Props.Set("listAdvance", null);
            Document.EndChange();
        }

        /// <summary>
        /// True when the numbering was advanced at the cursor's list item.
        /// </summary>
        public bool isCursorOnAdvancedListValue()
        {
            return CursorParagraph.Props.Get("listAdvance", 0) != 0;
        }

        /// <summary>
        /// The number the cursor's item would get continuing the list before it (a list restart
        /// dropped), or -1 when no item of the list comes before it.
        /// </summary>
        public int findNextListItemForPreviousList()
        {
            int index = Story.ParagraphIndexAt(Active);
            int listId = getCurrentListId();
            int level = getCurrentListLevel();
            for (int i = index - 1; i >= 0; i--)
            {
                PropertyStore props = Story.Paragraphs[i].Props;
                if (props.Get("listId", -1) == listId && props.Get("listLevel", 0) == level)
                {
                    return ItemValue(i) + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// The number of the cursor's item without the advance set at it.
        /// </summary>
        public int findFirstAdvancedItemListValue()
        {
            return getListItemValueAtCursor() - CursorParagraph.Props.Get("listAdvance", 0);
        }

        private int AddListDefinition(NumberDefinitionEditor editor)
        {
            NumberDefinitionRecord record = editor.Commit();
            NumberDefinitionRecord existing = Document.Lists.FirstOrDefault(l => l.SameLevels(record));
            if (existing != null)
            {
                return existing.Id;
            }
            record.Id = Document.Lists.Count == 0 ? 1 : Document.Lists.Max(l => l.Id) + 1;
            Document.Lists.Add(record);
            return record.Id;
        }

        private Paragraph CursorParagraph => Story.Paragraphs[Story.ParagraphIndexAt(Active)];

        private void SetList(int listId, int level)
        {
            NumberDefinitionRecord record = Document.ListById(listId);
            Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "listId", listId);
            Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "listLevel", level);
            Document.ApplyParagraph(Story, SelectionStart, SelectionEnd, "bulletsAndNumbering", (int)record.Type);
        }

        private int ItemValue(int paragraphIndex)
        {
            PropertyStore props = Story.Paragraphs[paragraphIndex].Props;
            int listId = props.Get("listId", -1);
            NumberDefinitionRecord record = Document.ListById(listId);
            if (record == null)
            {
                return 0;
            }
            int level = props.Get("listLevel", 0);
            int value = record.Levels[Math.Max(0, Math.Min(level, NumberDefinitionRecord.LevelCount - 1))].Get("start", 1) - 1;
            for (int i = 0; i <= paragraphIndex; i++)
            {
                PropertyStore item = Story.Paragraphs[i].Props;
                if (item.Get("listId", -1) != listId)
                {
                    continue;
                }
                int itemLevel = item.Get("listLevel", 0);
                if (itemLevel < level)
                {
                    value = record.Levels[Math.Max(0, Math.Min(level, NumberDefinitionRecord.LevelCount - 1))].Get("start", 1) - 1;
                }
                else if (itemLevel == level)
                {
                    value = item.ContainsKey("listStart") ? item.Get("listStart", 1) : value + 1;
                    value += item.Get("listAdvance", 0);
                }
            }
            return value;
        }
    }
}
