// Stands in for the native document engine: where the engine sends its telemetry.
namespace quarefen.wordbe
{
    /// <summary>
    /// Holds the program's telemetry service; the engine reports its problems through it.
    /// </summary>
    public static class MSTelemetry
    {
        internal static ITelemetry Current { get; private set; }

        public static void setTelemetry(ITelemetry telemetry)
        {
            Current = telemetry;
        }

        public static void resetTelemetry()
        {
            Current = null;
        }

        internal static void Message(string message, SeverityLevel level)
        {
            Current?.sendMessage(message, level);
        }
    }
}
