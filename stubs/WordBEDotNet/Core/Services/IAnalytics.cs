// Stands in for the native document engine: the engine's analytics service.
namespace quarefen.wordbe
{
    public partial class IAnalytics : EngineObject
    {
    }
}
