// Stands in for the native document engine: the selection of an editor view.
namespace quarefen.wordbe
{
    public partial class Selection : EngineObject
    {
        public enum SelectionType
        {
            STANDARD_SELECTION
        }
    }
}
