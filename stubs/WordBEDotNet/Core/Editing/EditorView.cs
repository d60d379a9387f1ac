// Stands in for the native document engine: the editing interface of a document view.
using System;
using System.Collections.Generic;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Edits one story of a document (the main text, a header or footer, a text box) at its
    /// selection: typing, deleting, moving the cursor, applying properties, graphics.
    /// </summary>
    public partial class EditorView : EngineObject
    {
        internal readonly TextDocument Document;
        private readonly Story _story;
        private readonly bool _main;

        /// <summary>
        /// Finds the edited story again (an undo puts back copies of the stories): set for a
        /// sub-document's editor; the main text's editor always edits the document's main story.
        /// </summary>
        internal Func<Story> StoryResolver;

        /// <summary>
        /// The story this editor edits.
        /// </summary>
        internal Story Story => _main ? Document.Main : (StoryResolver?.Invoke() ?? _story);

        /// <summary>
        /// The graphics selected in this view (none while editing text).
        /// </summary>
        internal readonly List<GraphicRecord> SelectedGraphics = new List<GraphicRecord>();

        private int _subAnchor;
        private int _subActive;

        /// <summary>
        /// The presentation that shows this editor's story; told of every change.
        /// </summary>
        internal WBEDocPresentation Presentation;

        internal EditorView(TextDocument document, Story story = null, WBEDocPresentation presentation = null)
        {
            Document = document;
            _story = story ?? document.Main;
            _main = _story == document.Main;
            Presentation = presentation;
        }

        internal bool IsMain => _main;

        /// <summary>
        /// Where the selection started (the end that stays when it is extended).
        /// </summary>
        internal int Anchor
        {
            get { return IsMain ? Document.SelectionStart : _subAnchor; }
            set { if (IsMain) Document.SelectionStart = value; else _subAnchor = value; }
        }

        /// <summary>
        /// Where the cursor is (the end that moves).
        /// </summary>
        internal int Active
        {
            get { return IsMain ? Document.SelectionEnd : _subActive; }
            set { if (IsMain) Document.SelectionEnd = value; else _subActive = value; }
        }

        internal int SelectionStart => System.Math.Min(Anchor, Active);
        internal int SelectionEnd => System.Math.Max(Anchor, Active);

        internal void Select(int anchor, int active)
        {
            Anchor = Story.Clamp(anchor);
            Active = Story.Clamp(active);
        }

        internal NativeGraphicEditor CreateNativeGraphicEditor()
        {
            NativeGraphicEditor editor = new NativeGraphicEditor(Document, SelectedGraphics);
            editor.Context = editor;
            editor.InMainText = IsMain;
            return editor;
        }
    }
}
