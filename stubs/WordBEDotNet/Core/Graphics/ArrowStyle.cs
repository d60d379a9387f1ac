// Stands in for the native document engine: the arrow at one end of a line.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// The arrow of a line end: type, width and length, each optional. Its native side is a part
    /// of the graphic editor, so the values apply with the editor's other changes.
    /// </summary>
    public class ArrowStyle : NativeWrapper
    {
        internal ArrowStyle(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        private NativePropertiesEditor Part => NativeObject as NativePropertiesEditor ?? new NativePropertiesEditor();

        public OptionalPropertyWrapper<ArrowType> lineArrowTypeProperty => new OptionalPropertyWrapper<ArrowType>(Part.Handle("type"), false);

        public OptionalPropertyWrapper<ArrowWidth> lineArrowWidthProperty => new OptionalPropertyWrapper<ArrowWidth>(Part.Handle("width"), false);

        public OptionalPropertyWrapper<ArrowLength> lineArrowLenghtProperty => new OptionalPropertyWrapper<ArrowLength>(Part.Handle("length"), false);

        /// <summary>
        /// Arrows apply to lines only.
        /// </summary>
        public bool isEnabled()
        {
            return (Part.Context as NativeGraphicEditor)?.IsLine ?? false;
        }
    }
}
