// Stands in for the native document engine: the columns dialog's working copy of a section's columns.
using System;
using System.Linq;

namespace quarefen.wordbe
{
    /// <summary>
    /// Columns of a section, loaded from a section editor and written back into one (or applied
    /// by the EditorView). Widths and spaces are in twips; the columns share the width between the
    /// section's margins.
    /// </summary>
    public class ColumnsEditor
    {
        private SectionPropertiesPredefinedColumns _type = SectionPropertiesPredefinedColumns.One;
        private bool _equalWidth = true;
        private bool _lineBetween;
        private int _space = SectionPropertiesEditor.DefaultColumnSpace;
        private int _textWidth = (int)Model.TextDocument.PageWidth - 2 * 1440;
        private Columns _columns = new Columns();

        public ColumnsEditor()
        {
            SetCount(1);
        }

        public class Columns : EngineVector<SectionPropertiesEditor.Column>
        {
        }

        public void loadFromEditor(SectionPropertiesEditor editor)
        {
            _textWidth = Math.Max(editor.TextWidth, 1);
            _equalWidth = editor.equalColumWidths.value(true);
            _lineBetween = editor.lineBetween.value(false);
            _space = editor.columnSpace.value(SectionPropertiesEditor.DefaultColumnSpace);
            if (!_equalWidth && editor.columns.hasValue() && editor.columns.value().Count > 0)
            {
                _columns = new Columns();
                _columns.AddRange(editor.columns.value().Select(c => new SectionPropertiesEditor.Column(c._width, c._space)));
            }
            else
            {
                SetCount(Math.Max(editor.columnCount.value(1), 1));
            }
            _type = TypeOf(_columns);
        }

        /// <summary>
        /// Writes the columns into a section editor, for its apply.
        /// </summary>
        public void updateEditor(SectionPropertiesEditor editor)
        {
            editor.columnCount.setValue(_columns.Count);
            editor.columnSpace.setValue(_space);
            editor.equalColumWidths.setValue(_equalWidth);
            editor.lineBetween.setValue(_lineBetween);
            SectionPropertiesEditor.Columns columns = new SectionPropertiesEditor.Columns();
            columns.AddRange(getColumns());
            editor.columns.setValue(columns);
        }

        public SectionPropertiesPredefinedColumns getColumnsType()
        {
            return _type;
        }

        /// <summary>
        /// One, two or three equal columns, or two unequal ones (the narrow one left or right).
        /// </summary>
        public void setColumnsType(SectionPropertiesPredefinedColumns type)
        {
            _type = type;
            switch (type)
            {
                case SectionPropertiesPredefinedColumns.One:
                    _equalWidth = true;
                    SetCount(1);
                    break;
                case SectionPropertiesPredefinedColumns.Two:
                    _equalWidth = true;
                    SetCount(2);
                    break;
                case SectionPropertiesPredefinedColumns.Three:
                    _equalWidth = true;
                    SetCount(3);
                    break;
                case SectionPropertiesPredefinedColumns.Left:
                case SectionPropertiesPredefinedColumns.Right:
                    _equalWidth = false;
                    int narrow = (_textWidth - _space) / 3;
                    int wide = _textWidth - _space - narrow;
                    _columns = new Columns();
                    _columns.Add(new SectionPropertiesEditor.Column(type == SectionPropertiesPredefinedColumns.Left ? narrow : wide, _space));
                    _columns.Add(new SectionPropertiesEditor.Column(type == SectionPropertiesPredefinedColumns.Left ? wide : narrow, 0));
                    break;
            }
        }

        public bool isEqualColumnWidth()
        {
            return _equalWidth;
        }

        public void setEqualColumnWidths(bool equal)
        {
            _equalWidth = equal;
            if (equal)
            {
                SetCount(_columns.Count);
            }
            _type = TypeOf(_columns);
        }

        public bool isLineBetween()
        {
            return _lineBetween;
        }

        public void setLineBetween(bool lineBetween)
        {
            _lineBetween = lineBetween;
        }

        public uint getColumnsCount()
        {
            return (uint)_columns.Count;
        }

        public void setColumnsCount(int count)
        {
            SetCount(Math.Max(count, 1));
            _type = TypeOf(_columns);
        }

        public Columns getColumns()
        {
            Columns copy = new Columns();
            copy.AddRange(_columns.Select(c => new SectionPropertiesEditor.Column(c._width, c._space)));
            return copy;
        }

        public int getColumnsSpace()
        {
            return _space;
        }

        /// <summary>
        /// The width each of the columns gets when they are equal, with the current space.
        /// </summary>
        public uint getEqualColumnWidthForCurrentSpace()
        {
            int count = Math.Max(_columns.Count, 1);
            return (uint)Math.Max((_textWidth - (count - 1) * _space) / count, 0);
        }

        public void updateColumn(uint index, int width, int space)
        {
            if (index >= _columns.Count)
            {
                return;
            }
            if (_equalWidth)
            {
                _space = Math.Max(space, 0);
                SetCount(_columns.Count);
            }
            else
            {
                _columns[(int)index] = new SectionPropertiesEditor.Column(Math.Max(width, 0), Math.Max(space, 0));
            }
        }

        private void SetCount(int count)
        {
            _columns = new Columns();
            int width = Math.Max((_textWidth - (count - 1) * _space) / count, 0);
            for (int i = 0; i < count; i++)
            {
                _columns.Add(new SectionPropertiesEditor.Column(width, i == count - 1 ? 0 : _space));
            }
        }

        private SectionPropertiesPredefinedColumns TypeOf(Columns columns)
        {
            if (_equalWidth)
            {
                switch (columns.Count)
                {
                    case 1:
                        return SectionPropertiesPredefinedColumns.One;
                    case 2:
                        return SectionPropertiesPredefinedColumns.Two;
                    case 3:
                        return SectionPropertiesPredefinedColumns.Three;
                }
            }
            else if (columns.Count == 2)
            {
                return columns[0]._width < columns[1]._width ? SectionPropertiesPredefinedColumns.Left : SectionPropertiesPredefinedColumns.Right;
            }
            return SectionPropertiesPredefinedColumns.Custom;
        }
    }
}
