// Stands in for the native document engine: the program's side of the repeat command.
namespace quarefen.wordbe
{
    public partial class RepeatCommandUIDelegate : EngineObject
    {
    }
}
