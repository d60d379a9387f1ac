// Stand-in for the telemetry service: the severity of a telemetry message or event.
namespace QuareFen.Telemetry
{
    public enum SeverityLevel
    {
        Verbose,
        Information,
        Warning,
        Error,
        Critical
    }
}
