// Stands in for the native document engine: how tracked changes are shown.
namespace quarefen.wordbe
{
    /// <summary>
    /// How tracked changes are shown: the mode and whether simple markup is on.
    /// </summary>
    public class VisualizationMode
    {
        public TrackingVisualMode trackingVisualMode { get; set; }

        public bool simpleMarkup { get; set; }
    }
}
