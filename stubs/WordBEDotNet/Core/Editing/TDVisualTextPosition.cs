// Stands in for the native document engine: a text position as a tracked-changes view shows it.
namespace quarefen.wordbe
{
    /// <summary>
    /// A position in the text as shown in a tracked-changes mode. The stand-in shows deleted
    /// text nowhere, so visible and absolute positions are the same.
    /// </summary>
    public class TDVisualTextPosition
    {
        private readonly int _position;

        public TDVisualTextPosition(int position, TrackingVisualMode mode)
        {
            _position = position;
            Mode = mode;
        }

        internal TrackingVisualMode Mode { get; }

        public int Value()
        {
            return _position;
        }
    }
}
