/*
 * Touch zoom detection flags plus a cumulative scale threshold.
 */
namespace WordApp.Views;

internal struct TouchPredictionParameters
{
    public bool ZoomDirectionDetected;
    public bool ZoomIncreaseDetected;
    public double ScaleCumulativeThreshold;
}
