namespace QuareFen.Office.OfficeSuiteUrl
{
    public interface IOfficeSuiteUrlBuilder
    {
    }
}
