// Stands in for the native document engine: the engine's bitmap allocation service.
namespace quarefen.wordbe
{
    public partial class IOSBitmapAllocator : EngineObject
    {
    }
}
