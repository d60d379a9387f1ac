// Stands in for the native document engine: the page borders of the selected sections.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// The page borders of the sections (no value where they differ): the four borders, the pages
    /// they go on, where their distance is measured from and how they sit with the text. Applied
    /// through EditorView.applyPageBorders.
    /// </summary>
    public class PageBorderEditor : ModelPropertiesEditor
    {
        internal PageBorderEditor(Func<string, object> source, object context) : base(source, context)
        {
        }

        public BorderOptionalProperty topBorder => BorderProperty("pageTopBorder");

        public BorderOptionalProperty bottomBorder => BorderProperty("pageBottomBorder");

        public BorderOptionalProperty leftBorder => BorderProperty("pageLeftBorder");

        public BorderOptionalProperty rightBorder => BorderProperty("pageRightBorder");

        public OptionalPropertyWrapper<DisplayType> displayType => new OptionalPropertyWrapper<DisplayType>(NativeEditor.Handle("pageBorderDisplay"), false);

        public OptionalPropertyWrapper<OffsetFrom> offsetFrom => new OptionalPropertyWrapper<OffsetFrom>(NativeEditor.Handle("pageBorderOffsetFrom"), false);

        public OptionalPropertyWrapper<ZOrder> zOrder => new OptionalPropertyWrapper<ZOrder>(NativeEditor.Handle("pageBorderZOrder"), false);

        public BoolOptionalProperty alignParagraphAndTableBorders => BoolProperty("pageBorderAlignParagraphs");

        public BoolOptionalProperty surroundHeader => BoolProperty("pageBorderSurroundHeader");

        public BoolOptionalProperty surroundFooter => BoolProperty("pageBorderSurroundFooter");
    }
}
