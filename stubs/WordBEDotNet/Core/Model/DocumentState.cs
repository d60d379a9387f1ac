// Stands in for the native document engine: a snapshot of a document for undo.
using System.Collections.Generic;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// Everything an undo puts back: the stories, sections, tables, records, document properties
    /// and the selection. <see cref="Extra"/> holds what partial parts of the model add (styles,
    /// lists ...), filled by TextDocument.OnSnapshot and read back by OnRestore.
    /// </summary>
    internal sealed class DocumentState
    {
        public string Name;
        public Story Main;
        public List<Section> Sections;
        public Dictionary<int, TableRecord> Tables;
        public List<CommentRecord> Comments;
        public Dictionary<int, Story> CommentStories;
        public List<BookmarkRecord> Bookmarks;
        public List<RevisionRecord> Revisions;
        public List<GraphicRecord> Graphics;
        public PropertyStore Props;
        public int SelectionStart;
        public int SelectionEnd;
        public readonly Dictionary<string, object> Extra = new Dictionary<string, object>();
    }
}
