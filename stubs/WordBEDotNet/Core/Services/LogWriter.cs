// Stands in for the native document engine: the engine's log output.
namespace quarefen.wordbe
{
    public partial class LogWriter : EngineObject
    {
        public virtual void WriteLog(string message)
        {
        }
    }
}
