using System.Collections.Generic;

namespace QuareFen.Office.Services
{
    /// <summary>
    /// The file menu's access to the documents recovered after the application stopped
    /// unexpectedly.
    /// </summary>
    public interface IRecoveryFilesManager
    {
        /// <summary>
        /// The documents whose working copy a stopped session left in a folder under tempRoot
        /// (OfficeDocumentViewModel.TempRoot).
        /// </summary>
        IList<RecoveryFile> FindRecoveryFiles(string tempRoot);
    }
}
