namespace quarefen.wordbe;

/// <summary>
/// Severity levels ordered from Debug, 0, up to Critical, 4.
/// </summary>
public enum SeverityLevel
{
    Debug,
    Info,
    Warning,
    Error,
    Critical,
}
