// Stands in for the native document engine: the selection of an editor view.
namespace quarefen.wordbe
{
    /// <summary>
    /// A copy of an editor's selection: its ends as cursors and positions.
    /// </summary>
    public partial class Selection : EngineObject
    {
        public enum SelectionType
        {
            STANDARD_SELECTION,
            TABLE_SELECTION,
            GRAPHIC_SELECTION
        }

        private readonly Cursor _start;
        private readonly Cursor _end;

        internal Selection(Cursor start, Cursor end)
        {
            _start = start;
            _end = end;
        }

        internal static Selection Of(EditorView editor)
        {
            return new Selection(Cursor.At(editor, editor.SelectionStart), Cursor.At(editor, editor.SelectionEnd));
        }

        public bool isValid()
        {
            return _start.isValid() && _end.isValid();
        }

        public bool isEmpty()
        {
            return getLength() == 0;
        }

        public int getStartPosition()
        {
            return _start.getTextPos();
        }

        public int getEndPosition()
        {
            return _end.getTextPos();
        }

        public int getLength()
        {
            return getEndPosition() - getStartPosition();
        }

        public Cursor getStartCursor()
        {
            return _start;
        }

        public Cursor getEndCursor()
        {
            return _end;
        }

        public TDTextRange getSelectionRange()
        {
            return new TDTextRange(getStartPosition(), getEndPosition());
        }

        public SelectionType getSelectionType()
        {
            return SelectionType.STANDARD_SELECTION;
        }
    }
}
