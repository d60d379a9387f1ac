// Stands in for the native document engine: the WBEWordDocument members that hand out the document's styles, lists, theme, table styles and preview drawers.
using System.Linq;
using quarefen.MeasureTypes;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class WBEWordDocument
    {
        public WBEDocumentStyles getDocumentStyles()
        {
            return new WBEDocumentStyles(Model);
        }

        public int getNumberOfStyles()
        {
            return Model.Styles.Count;
        }

        public WBEDocumentTheme getDocumentTheme()
        {
            return new WBEDocumentTheme(Model);
        }

        public ThemeInfo getCurrentThemeInfo()
        {
            return Model.Theme.ToInfo(null);
        }

        /// <summary>
        /// The theme of a theme file; the stand-in reads no theme files, so it answers an empty
        /// theme.
        /// </summary>
        public ThemeInfo getThemeInfoFromFile(string path)
        {
            return new ThemeInfo { _path = path ?? string.Empty };
        }

        public WBETableStyles getTableStyles()
        {
            return new WBETableStyles(Model, Enumerable.Empty<string>());
        }

        public IntVector getBulletedListIDs()
        {
            return ListIds(EditorView.NumberingType.Bullet);
        }

        public IntVector getSingleLeveledListIDs()
        {
            return ListIds(EditorView.NumberingType.Numbering);
        }

        public IntVector getMultiLeveledListIDs()
        {
            return ListIds(EditorView.NumberingType.MultiLevel);
        }

        public WBEListPreviewDrawer getListPreviewDrawer()
        {
            return new WBEListPreviewDrawer(Model.ListById);
        }

        public WBESpanPreviewDrawer getSpanPreviewDrawer(SpanPropertiesEditor editor, string text, Twips width, Twips height)
        {
            return new WBESpanPreviewDrawer(width?.Value ?? 0, height?.Value ?? 0);
        }

        public WBEStyleEditorPreviewDrawer getStyleEditorPreviewDrawerForStyleEditor(StylePropertiesEditorBase editor, string text,
            StylePreviewDrawerParameters.PreviewDisplayType displayType, Twips width, Twips height, Twips topMargin, Twips leftMargin)
        {
            return new WBEStyleEditorPreviewDrawer(width?.Value ?? 0, height?.Value ?? 0);
        }

        private IntVector ListIds(EditorView.NumberingType type)
        {
            IntVector ids = new IntVector();
            ids.AddRange(Model.Lists.Where(l => l.Type == type).Select(l => l.Id));
            return ids;
        }
    }
}
