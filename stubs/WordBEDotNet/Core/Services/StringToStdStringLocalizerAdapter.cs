// Stands in for the native document engine: the engine's string localization service.
namespace quarefen.wordbe
{
    public partial class StringToStdStringLocalizerAdapter : EngineObject
    {
    }
}
