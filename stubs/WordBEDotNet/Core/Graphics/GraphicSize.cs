// Stands in for the native document engine: the width or height of a graphic.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// A graphic's width or height: absolute (inches) or relative to a page measure (percent).
    /// Its native side is a part of the graphic editor.
    /// </summary>
    public class GraphicSize : NativeWrapper
    {
        public enum Type
        {
            ABSOLUTE,
            RELATIVE
        }

        internal GraphicSize(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        private NativePropertiesEditor Part => NativeObject as NativePropertiesEditor ?? new NativePropertiesEditor();

        public GraphicSize.Type getType()
        {
            OptionalValue type = Part["type"];
            return type.HasValue && type.Value is GraphicSize.Type ? (GraphicSize.Type)type.Value : GraphicSize.Type.ABSOLUTE;
        }

        public void setType(GraphicSize.Type type)
        {
            Part["type"].Set(type);
        }

        public FloatOptionalProperty getAbsoluteSizeInInchesProperty()
        {
            return new FloatOptionalProperty(Part.Handle("absoluteSizeInInches"), false);
        }

        public FloatOptionalProperty getOriginalSizeInchesProperty()
        {
            return new FloatOptionalProperty(Part.Handle("originalSizeInInches"), false);
        }

        public OptionalPropertyWrapper<MsoSizeRelative> getRelativeToProperty()
        {
            return new OptionalPropertyWrapper<MsoSizeRelative>(Part.Handle("relativeTo"), false);
        }

        public IntOptionalProperty getRelativeSizeInPercentageProperty()
        {
            return new IntOptionalProperty(Part.Handle("relativeSizeInPercentage"), false);
        }

        public void setAbsoluteSizeInches(float inches)
        {
            Part["type"].Set(GraphicSize.Type.ABSOLUTE);
            Part["absoluteSizeInInches"].Set(inches);
        }

        public void setRelativeSize(int percent, MsoSizeRelative relativeTo)
        {
            Part["type"].Set(GraphicSize.Type.RELATIVE);
            Part["relativeSizeInPercentage"].Set(percent);
            Part["relativeTo"].Set(relativeTo);
        }

        /// <summary>
        /// Shapes can be sized relative to the page; pictures cannot.
        /// </summary>
        public bool canBeRelative()
        {
            return !((Part.Context as NativeGraphicEditor)?.AllPictures ?? true);
        }
    }
}
