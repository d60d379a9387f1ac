// Stands in for the native document engine: the WBEWordDocument members that hand out the document's styles, lists, theme, table styles and preview drawers.
using System.Collections.Generic;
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
        /// The theme of a theme file; an empty theme when the file cannot be read.
        /// </summary>
        public ThemeInfo getThemeInfoFromFile(string path)
        {
            return ThemeRecord.FromFile(path)?.ToInfo(path) ?? new ThemeInfo { _path = path ?? string.Empty };
        }

        public WBETableStyles getTableStyles()
        {
            return new WBETableStyles(Model, Enumerable.Empty<string>());
        }

        /// <summary>
        /// The bullet lists the document's paragraphs use, each with each level it is used at.
        /// </summary>
        public IntPairVector getBulletedListIDs()
        {
            return ListIdsAndLevels(EditorView.NumberingType.Bullet);
        }

        public IntPairVector getSingleLeveledListIDs()
        {
            return ListIdsAndLevels(EditorView.NumberingType.Numbering);
        }

        public IntVector getMultiLeveledListIDs()
        {
            IntVector ids = new IntVector();
            ids.AddRange(Model.Lists.Where(l => l.Type == EditorView.NumberingType.MultiLevel).Select(l => l.Id));
            return ids;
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

        private IntPairVector ListIdsAndLevels(EditorView.NumberingType type)
        {
            IntPairVector pairs = new IntPairVector();
            foreach (NumberDefinitionRecord list in Model.Lists.Where(l => l.Type == type))
            {
                IEnumerable<int> levels = Model.Main.Paragraphs
                    .Where(p => p.Props.Get("listId", -1) == list.Id)
                    .Select(p => p.Props.Get("listLevel", 0))
                    .Distinct()
                    .OrderBy(level => level)
                    .DefaultIfEmpty(0);
                pairs.AddRange(levels.Select(level => new IntIntPair(list.Id, level)));
            }
            return pairs;
        }
    }
}
