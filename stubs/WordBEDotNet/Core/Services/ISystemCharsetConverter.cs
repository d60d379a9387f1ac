// Stands in for the native document engine: the engine's charset conversion service.
namespace quarefen.wordbe
{
    public partial class ISystemCharsetConverter : EngineObject
    {
    }
}
