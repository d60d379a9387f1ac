namespace QuareFen.Office.Services
{
    public interface IRecoveryFilesManager
    {
    }
}
