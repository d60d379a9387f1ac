// Stands in for the native document engine: the alignment of the selected paragraphs (or of the graphic's paragraph).
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// Only the alignment of the selected paragraphs, for the ribbon's alignment buttons; applied
    /// through EditorView.applyAlignmentProperties.
    /// </summary>
    public class AlignmentEditor : ModelPropertiesEditor
    {
        internal AlignmentEditor(Func<string, object> source, object context) : base(source, context)
        {
        }

        public IntOptionalProperty alignment => IntProperty("alignment");
    }
}
