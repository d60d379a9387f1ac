// Stands in for the native document engine: a piece of work the engine hands to the program to run.
namespace quarefen.wordbe
{
    public partial class WBERunnable : EngineObject
    {
    }
}
