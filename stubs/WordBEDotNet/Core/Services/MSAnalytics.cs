// Stands in for the native document engine: where the engine sends its analytics events.
namespace quarefen.wordbe
{
    /// <summary>
    /// Holds the program's analytics service; the engine tells it of documents that use fonts
    /// the system lacks.
    /// </summary>
    public static class MSAnalytics
    {
        internal static IAnalytics Current { get; private set; }

        public static void SetAnalytics(IAnalytics analytics)
        {
            Current = analytics;
        }

        public static void ResetAnalytics()
        {
            Current = null;
        }
    }
}
