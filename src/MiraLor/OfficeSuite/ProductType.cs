namespace OfficeSuite
{
    /// <summary>
    /// The suite's applications.
    /// </summary>
    public enum ProductType
    {
        Documents,
        Sheets,
        Slides,
        Pdf
    }
}
