namespace QuareFen.Office.OfficeSuiteUrl
{
    /// <summary>
    /// Builds the addresses of the product's web pages that the file menu links to.
    /// </summary>
    public class OfficeSuiteUrlBuilder : IOfficeSuiteUrlBuilder
    {
    }
}
