// Stands in for the native document engine: the EditorView members for page borders and for the borders and shading of tables.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        private static readonly string[] TableBorderNames = { "tableTopBorder", "tableBottomBorder", "tableLeftBorder", "tableRightBorder", "tableInsideHBorder", "tableInsideVBorder" };

        public PageBorderEditor createPageBorderEditor(bool readOnlyStartPosProperties)
        {
            return new PageBorderEditor(ReadSectionValue, this);
        }

        public void refreshPageBorderEditor(PageBorderEditor editor)
        {
            editor.Reload();
        }

        /// <summary>
        /// Sets the page borders of the section at the cursor, of the selected sections or of the
        /// whole document.
        /// </summary>
        public void applyPageBorders(PageBorderEditor editor, ApplyRange range)
        {
            IList<Section> sections;
            switch (range)
            {
                case ApplyRange.Document:
                    sections = Document.Sections;
                    break;
                case ApplyRange.StartCursorOnly:
                    sections = new List<Section> { IsMain ? Document.SectionOf(Active) : Document.Sections[0] };
                    break;
                default:
                    sections = SelectedSections();
                    break;
            }
            ApplySectionChanges(editor.TakeChanges(), sections);
        }

        /// <summary>
        /// The borders and shading of the table at the cursor, or an empty editor outside a table.
        /// </summary>
        public TableBorderEditor getSelectedTableBorderEditor()
        {
            TableBorderEditor editor = new TableBorderEditor();
            TableRecord table = SelectedTables().FirstOrDefault();
            if (table == null)
            {
                return editor;
            }
            editor.canHaveHorInside = table.Rows > 1;
            editor.canHaveVertInside = table.Columns > 1;
            BorderOptionalProperty[] borders = TableBorders(editor);
            for (int i = 0; i < borders.Length; i++)
            {
                Border border = table.Props.Get<Border>(TableBorderNames[i]);
                if (border != null)
                {
                    borders[i].setValue(border.clone());
                }
            }
            EditColor shading = table.Props.Get<EditColor>("tableShading");
            if (shading != null)
            {
                editor.shadeColor2.setValue(shading);
            }
            return editor;
        }

        /// <summary>
        /// Writes the borders and shading that have a value into the selected tables.
        /// </summary>
        public void applyTableBorders(TableBorderEditor editor)
        {
            List<TableRecord> tables = SelectedTables();
            if (tables.Count == 0)
            {
                return;
            }
            Document.BeginChange("TableBorders");
            BorderOptionalProperty[] borders = TableBorders(editor);
            foreach (TableRecord table in tables)
            {
                for (int i = 0; i < borders.Length; i++)
                {
                    if (borders[i].hasValue())
                    {
                        table.Props.Set(TableBorderNames[i], borders[i].value()?.clone());
                    }
                }
                if (editor.shadeColor2.hasValue())
                {
                    table.Props.Set("tableShading", editor.shadeColor2.value());
                }
            }
            Document.EndChange();
        }

        /// <summary>
        /// Sets the borders of a <see cref="TableBorderType"/> (its int value) on the selected
        /// tables.
        /// </summary>
        public void applyBorderTransaction(int type, Border border, bool continuous)
        {
            SetTableBorders(type, border);
        }

        /// <summary>
        /// Removes the borders of a <see cref="TableBorderType"/>; the type comes negated.
        /// </summary>
        public void applyBorderTransaction(int type, bool continuous)
        {
            SetTableBorders(Math.Abs(type), new Border());
        }

        private void SetTableBorders(int type, Border border)
        {
            List<TableRecord> tables = SelectedTables();
            if (tables.Count == 0)
            {
                return;
            }
            Document.BeginChange("TableBorders");
            foreach (TableRecord table in tables)
            {
                foreach (int index in BorderIndexes((TableBorderType)type))
                {
                    table.Props.Set(TableBorderNames[index], border.clone());
                }
            }
            Document.EndChange();
        }

        private static IEnumerable<int> BorderIndexes(TableBorderType type)
        {
            switch (type)
            {
                case TableBorderType.BorderTop:
                    return new[] { 0 };
                case TableBorderType.BorderBottom:
                    return new[] { 1 };
                case TableBorderType.BorderLeft:
                    return new[] { 2 };
                case TableBorderType.BorderRight:
                    return new[] { 3 };
                case TableBorderType.BorderOutside:
                    return new[] { 0, 1, 2, 3 };
                case TableBorderType.BorderInside:
                    return new[] { 4, 5 };
                default:
                    return new[] { 0, 1, 2, 3, 4, 5 };
            }
        }

        private static BorderOptionalProperty[] TableBorders(TableBorderEditor editor)
        {
            return new[] { editor.topBorder, editor.bottomBorder, editor.leftBorder, editor.rightBorder, editor.innerHorizontalBorder, editor.innerVerticalBorder };
        }

        /// <summary>
        /// The tables that the selected paragraphs sit in.
        /// </summary>
        internal List<TableRecord> SelectedTables()
        {
            List<TableRecord> tables = new List<TableRecord>();
            foreach (int index in Story.ParagraphsIn(SelectionStart, SelectionEnd))
            {
                TableCellRef cell = Story.Paragraphs[index].Cell;
                TableRecord table;
                if (cell != null && Document.Tables.TryGetValue(cell.TableId, out table) && !tables.Contains(table))
                {
                    tables.Add(table);
                }
            }
            return tables;
        }
    }
}
