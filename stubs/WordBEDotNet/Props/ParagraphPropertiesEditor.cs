// Stands in for the native document engine: the properties of the selected paragraphs.
using System;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The paragraph properties over the selection (no value where the paragraphs differ).
    /// Lengths are in twips. What is set here reaches the paragraphs through
    /// EditorView.applyParagraphProperties.
    /// </summary>
    public class ParagraphPropertiesEditor : ModelPropertiesEditor
    {
        /// <summary>
        /// The space that "add space before/after" gives a paragraph: 12 points.
        /// </summary>
        private const int AddedSpace = 240;

        internal ParagraphPropertiesEditor(Func<string, object> source, object context) : base(source, context)
        {
        }

        private ParagraphPropertiesEditor(NativePropertiesEditor native) : base(native)
        {
        }

        public IntOptionalProperty alignment => IntProperty("alignment");

        public FloatOptionalProperty leftIndent => FloatProperty("leftIndent");

        public FloatOptionalProperty rightIndent => FloatProperty("rightIndent");

        /// <summary>
        /// Negative for a hanging indent.
        /// </summary>
        public FloatOptionalProperty firstLineIndent => FloatProperty("firstLineIndent");

        public IntOptionalProperty spaceBefore => IntProperty("spaceBefore");

        public IntOptionalProperty spaceAfter => IntProperty("spaceAfter");

        public IntOptionalProperty lineSpaceRule => IntProperty("lineSpaceRule");

        /// <summary>
        /// Lines (for the auto rule) or points (at least, exactly).
        /// </summary>
        public FloatOptionalProperty lineSpacing => FloatProperty("lineSpacing");

        public IntOptionalProperty shadePattern => IntProperty("shadePattern");

        public IntOptionalProperty bulletsAndNumbering => IntProperty("bulletsAndNumbering");

        public IntOptionalProperty listId => IntProperty("listId");

        public IntOptionalProperty styleId => IntProperty("styleId");

        public BoolOptionalProperty contextualSpacing => BoolProperty("contextualSpacing");

        public BoolOptionalProperty rightToLeft => BoolProperty("rightToLeft");

        public BoolOptionalProperty keepNext => BoolProperty("keepNext");

        public BoolOptionalProperty keepLines => BoolProperty("keepLines");

        public BoolOptionalProperty pageBreakBefore => BoolProperty("pageBreakBefore");

        public BoolOptionalProperty widowAndOrphanControl => BoolProperty("widowAndOrphanControl");

        public BorderOptionalProperty topBorder => BorderProperty("topBorder");

        public BorderOptionalProperty bottomBorder => BorderProperty("bottomBorder");

        public BorderOptionalProperty leftBorder => BorderProperty("leftBorder");

        public BorderOptionalProperty rightBorder => BorderProperty("rightBorder");

        public BorderOptionalProperty betweenBorder => BorderProperty("betweenBorder");

        public BorderOptionalProperty barBorder => BorderProperty("barBorder");

        /// <summary>
        /// The tab stops of the paragraphs (none where they differ); a clear tab stands for a stop
        /// removed here but not yet from the paragraphs.
        /// </summary>
        public TabElementVector getTabs()
        {
            return new TabElementVector(Value("tabs", new TabElementVector()));
        }

        /// <summary>
        /// Sets the tab stops; a clear tab removes the stop at its position. Applied, the changes
        /// reach each paragraph's own stops (EditorView.ApplyParagraphChanges).
        /// </summary>
        public void applyTabChanges(TabElementVector tabs)
        {
            SetValue("tabs", WithChanges(getTabs(), tabs, true));
        }

        /// <summary>
        /// The stops with the changes made: a stop takes the place of the one at its position, and a
        /// clear tab removes it (or is kept, with keepClears, to remove it where the changes go).
        /// </summary>
        internal static TabElementVector WithChanges(TabElementVector stops, TabElementVector tabs, bool keepClears)
        {
            TabElementVector result = new TabElementVector(stops);
            foreach (TabElement tab in tabs)
            {
                result.RemoveAll(t => t.getPosition() == tab.getPosition());
                if (keepClears || tab.getAlignment() != TabElementAlignment.JC_CLEAR)
                {
                    result.Add(tab);
                }
            }
            result.Sort((a, b) => a.getPosition().CompareTo(b.getPosition()));
            return result;
        }

        public void addSpaceBefore(EditorView editorView)
        {
            spaceBefore.setValue(AddedSpace);
        }

        public void addSpaceAfter(EditorView editorView)
        {
            spaceAfter.setValue(AddedSpace);
        }

        public void removeSpaceBefore(EditorView editorView)
        {
            spaceBefore.setValue(0);
        }

        public void removeSpaceAfter(EditorView editorView)
        {
            spaceAfter.setValue(0);
        }

        /// <summary>
        /// Checks that the indents and spacing fit the page of the section.
        /// </summary>
        public InputParagraphValidation validate(SectionPropertiesEditor section)
        {
            float textWidth = section.TextWidth;
            float left = leftIndent.value(0f);
            float right = rightIndent.value(0f);
            if (left < -textWidth || left >= textWidth)
            {
                return InputParagraphValidation.LeftIndentNotFit;
            }
            if (right < -textWidth || left + right >= textWidth)
            {
                return InputParagraphValidation.RightIndentNotFit;
            }
            float first = left + firstLineIndent.value(0f);
            if (first < -textWidth || first + right >= textWidth)
            {
                return InputParagraphValidation.FirstLineNotFit;
            }
            float textHeight = section.TextHeight;
            if (spaceBefore.value(0) < 0 || spaceBefore.value(0) > textHeight)
            {
                return InputParagraphValidation.SpaceBeforeNotFit;
            }
            if (spaceAfter.value(0) < 0 || spaceAfter.value(0) > textHeight)
            {
                return InputParagraphValidation.SpaceAfterNotFit;
            }
            if (lineSpacing.value(1f) < 0)
            {
                return InputParagraphValidation.LineSpacingNotFit;
            }
            return InputParagraphValidation.ValidParagraph;
        }

        /// <summary>
        /// A copy with its own values, loaded from the same paragraphs.
        /// </summary>
        public ParagraphPropertiesEditor clone()
        {
            return new ParagraphPropertiesEditor(NativeEditor.Clone());
        }
    }
}
