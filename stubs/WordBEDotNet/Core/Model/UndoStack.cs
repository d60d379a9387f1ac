// Stands in for the native document engine: undo and redo.
using System.Collections.Generic;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// Undo and redo by whole-document snapshots: <see cref="TextDocument.BeginChange"/> pushes the
    /// state before a change; undo restores it and keeps the state it replaced for redo.
    /// </summary>
    internal sealed class UndoStack
    {
        private readonly List<DocumentState> _undo = new List<DocumentState>();
        private readonly List<DocumentState> _redo = new List<DocumentState>();

        public const int Limit = 100;

        public bool CanUndo => _undo.Count > 0;
        public bool CanRedo => _redo.Count > 0;

        public void Push(DocumentState state)
        {
            _undo.Add(state);
            if (_undo.Count > Limit)
            {
                _undo.RemoveAt(0);
            }
            _redo.Clear();
        }

        public DocumentState PopUndo(DocumentState current)
        {
            if (!CanUndo)
            {
                return null;
            }
            DocumentState state = _undo[_undo.Count - 1];
            _undo.RemoveAt(_undo.Count - 1);
            current.Name = state.Name;
            _redo.Add(current);
            return state;
        }

        public DocumentState PopRedo(DocumentState current)
        {
            if (!CanRedo)
            {
                return null;
            }
            DocumentState state = _redo[_redo.Count - 1];
            _redo.RemoveAt(_redo.Count - 1);
            current.Name = state.Name;
            _undo.Add(current);
            return state;
        }

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
        }
    }
}
