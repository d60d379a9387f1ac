// Stands in for the native document engine: an optional float property of an editor.
using System;

namespace quarefen.wordbe
{
    public class FloatOptionalProperty : OptionalPropertyWrapper<float>
    {
        internal FloatOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public FloatOptionalProperty()
        {
        }

        public bool hasMinValue()
        {
            return HasMin;
        }

        public float minValue()
        {
            return HasMin ? Convert.ToSingle(Min) : float.MinValue;
        }

        public bool hasMaxValue()
        {
            return HasMax;
        }

        public float maxValue()
        {
            return HasMax ? Convert.ToSingle(Max) : float.MaxValue;
        }
    }
}
