// Stands in for the native document engine: the engine's telemetry service.
namespace quarefen.wordbe
{
    public partial class ITelemetry : EngineObject
    {
    }
}
