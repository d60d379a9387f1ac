// Stands in for the native document engine: an optional int property of an editor.
using System;

namespace quarefen.wordbe
{
    public class IntOptionalProperty : IntOptionalPropertyBase
    {
        internal IntOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public IntOptionalProperty()
        {
        }

        public bool hasMinValue()
        {
            return HasMin;
        }

        public int minValue()
        {
            return HasMin ? Convert.ToInt32(Min) : int.MinValue;
        }

        public bool hasMaxValue()
        {
            return HasMax;
        }

        public int maxValue()
        {
            return HasMax ? Convert.ToInt32(Max) : int.MaxValue;
        }

        public void setMaxValue(int max)
        {
            SetMax(max);
        }
    }
}
