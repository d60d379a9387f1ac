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
    }
}
