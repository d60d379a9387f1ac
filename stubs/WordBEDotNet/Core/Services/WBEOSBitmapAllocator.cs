// Stands in for the native document engine: where the engine gets the bitmaps it draws into.
namespace quarefen.wordbe
{
    /// <summary>
    /// Holds the program's bitmap allocator (the stand-in draws no text, so it only keeps it).
    /// </summary>
    public static class WBEOSBitmapAllocator
    {
        internal static IOSBitmapAllocator Current { get; private set; }

        public static void setOSAllocator(IOSBitmapAllocator allocator)
        {
            Current = allocator;
        }
    }
}
