// Stands in for the native document engine: the page setup of the selected sections.
using System;
using System.Collections.Generic;

namespace quarefen.wordbe
{
    /// <summary>
    /// The section properties over the selection (no value where the sections differ): page size
    /// and margins in twips, orientation, gutter, paper sources and columns. What is set here
    /// reaches the sections through EditorView.applySectionProperties.
    /// </summary>
    public class SectionPropertiesEditor : ModelPropertiesEditor
    {
        /// <summary>
        /// The default space between columns: half an inch.
        /// </summary>
        internal const int DefaultColumnSpace = 720;

        internal SectionPropertiesEditor(Func<string, object> source, object context) : base(source, context)
        {
        }

        /// <summary>
        /// One column: its width and the space after it, in twips.
        /// </summary>
        public class Column
        {
            public Column(int width, int space)
            {
                _width = width;
                _space = space;
            }

            public int _width { get; set; }

            public int _space { get; set; }
        }

        public class Columns : EngineVector<Column>
        {
        }

        /// <summary>
        /// The values a section has where nothing sets them.
        /// </summary>
        internal static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>
        {
            { "gutterSize", 0 }, { "mirrorMargins", false }, { "firstPagePaperSource", 0 }, { "otherPagesPaperSource", 0 },
            { "columnCount", 1 }, { "columnSpace", DefaultColumnSpace }, { "equalColumWidths", true }, { "lineBetween", false }
        };

        /// <summary>
        /// 0 portrait, 1 landscape (the page is wider than high).
        /// </summary>
        public IntOptionalProperty pageOrientation => IntProperty("pageOrientation");

        public IntOptionalProperty pageWidth => IntProperty("pageWidth");

        public IntOptionalProperty pageHeight => IntProperty("pageHeight");

        public IntOptionalProperty topMargin => IntProperty("topMargin");

        public IntOptionalProperty bottomMargin => IntProperty("bottomMargin");

        public IntOptionalProperty leftMargin => IntProperty("leftMargin");

        public IntOptionalProperty rightMargin => IntProperty("rightMargin");

        /// <summary>
        /// The left margin of the current page: the inside margin with mirrored margins.
        /// </summary>
        public IntOptionalProperty currentPageLeftMargin => IntProperty("leftMargin");

        public IntOptionalProperty currentPageRightMargin => IntProperty("rightMargin");

        public IntOptionalProperty gutterSize => IntProperty("gutterSize");

        public BoolOptionalProperty mirrorMargins => BoolProperty("mirrorMargins");

        public IntOptionalProperty firstPagePaperSource => IntProperty("firstPagePaperSource");

        public IntOptionalProperty otherPagesPaperSource => IntProperty("otherPagesPaperSource");

        public IntOptionalProperty columnCount => IntProperty("columnCount");

        public IntOptionalProperty columnSpace => IntProperty("columnSpace");

        public BoolOptionalProperty equalColumWidths => BoolProperty("equalColumWidths");

        public BoolOptionalProperty lineBetween => BoolProperty("lineBetween");

        /// <summary>
        /// The columns one by one; set only for columns of different widths.
        /// </summary>
        public OptionalPropertyWrapper<Columns> columns => new OptionalPropertyWrapper<Columns>(NativeEditor.Handle("columns"), false);

        /// <summary>
        /// The gutter sits at the left edge of the page (inside with mirrored margins).
        /// </summary>
        public int? getLeftGutterSize()
        {
            return gutterSize.hasValue() ? gutterSize.value() : (int?)null;
        }

        public int? getRightGutterSize()
        {
            return gutterSize.hasValue() ? 0 : (int?)null;
        }

        public int? getTopGutterSize()
        {
            return gutterSize.hasValue() ? 0 : (int?)null;
        }

        /// <summary>
        /// Checks that the margins leave room for text on the page.
        /// </summary>
        public InputValidation validate()
        {
            int left = leftMargin.value(0);
            int right = rightMargin.value(0);
            int top = topMargin.value(0);
            int bottom = bottomMargin.value(0);
            if (left < 0)
            {
                return InputValidation.LeftMarginNotFit;
            }
            if (right < 0)
            {
                return InputValidation.RightMarginNotFit;
            }
            if (left + right + gutterSize.value(0) >= pageWidth.value(int.MaxValue))
            {
                return InputValidation.HorizontalNotFit;
            }
            if (top < 0)
            {
                return InputValidation.TopMarginNotFit;
            }
            if (bottom < 0)
            {
                return InputValidation.BottomMarginNotFit;
            }
            if (Math.Abs(top) + Math.Abs(bottom) >= pageHeight.value(int.MaxValue))
            {
                return InputValidation.VerticalNotFit;
            }
            return InputValidation.Valid;
        }

        /// <summary>
        /// The width between the margins, in twips.
        /// </summary>
        internal int TextWidth => pageWidth.value((int)Model.TextDocument.PageWidth) - leftMargin.value(1440) - rightMargin.value(1440) - gutterSize.value(0);

        internal int TextHeight => pageHeight.value((int)Model.TextDocument.PageHeight) - topMargin.value(1440) - bottomMargin.value(1440);

        public static int getPageMarginLeft(SectionPropertiesMargin margin)
        {
            return Margins(margin)[0];
        }

        public static int getPageMarginRight(SectionPropertiesMargin margin)
        {
            return Margins(margin)[1];
        }

        public static int getPageMarginTop(SectionPropertiesMargin margin)
        {
            return Margins(margin)[2];
        }

        public static int getPageMarginBottom(SectionPropertiesMargin margin)
        {
            return Margins(margin)[3];
        }

        /// <summary>
        /// The predefined margins, left (inside), right (outside), top and bottom in twips.
        /// </summary>
        private static int[] Margins(SectionPropertiesMargin margin)
        {
            switch (margin)
            {
                case SectionPropertiesMargin.Narrow:
                    return new[] { 720, 720, 720, 720 };
                case SectionPropertiesMargin.Moderate:
                    return new[] { 1080, 1080, 1440, 1440 };
                case SectionPropertiesMargin.Wide:
                    return new[] { 2880, 2880, 1440, 1440 };
                case SectionPropertiesMargin.Mirror:
                    return new[] { 1800, 1440, 1440, 1440 };
                default:
                    return new[] { 1440, 1440, 1440, 1440 };
            }
        }
    }
}
