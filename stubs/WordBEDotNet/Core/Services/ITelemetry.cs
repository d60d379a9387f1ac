// Stands in for the native document engine: the engine's telemetry service.
namespace quarefen.wordbe
{
    public partial class ITelemetry : EngineObject
    {
        public virtual void sendEvent(string message, MapStringString data, MapStringString tags, SeverityLevel severityLevel)
        {
        }

        public virtual void sendMessage(string message, SeverityLevel severityLevel)
        {
        }
    }
}
