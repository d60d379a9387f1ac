namespace MiraLor
{
    /// <summary>
    /// The suite's applications.
    /// </summary>
    public enum ApplicationID
    {
        Unknown = 0,
        Documents,
        Sheets,
        Slides,
        Pdf
    }
}
