// Stands in for the native document engine: an optional border property of an editor.
namespace quarefen.wordbe
{
    public partial class BorderOptionalProperty : OptionalPropertyWrapper<Border>
    {
        internal BorderOptionalProperty(System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public BorderOptionalProperty()
        {
        }

        /// <summary>
        /// The border itself, to read or change in place; a property without a value gets one
        /// (no border) first.
        /// </summary>
        public Border Border
        {
            get
            {
                Border border = value();
                if (border == null)
                {
                    border = new Border();
                    OptionalValue native = Native;
                    bool changed = native.Changed;
                    native.Set(border);
                    native.Changed = changed;
                }
                return border;
            }
        }
    }
}
