namespace MiraLor.Preferences
{
    /// <summary>
    /// Remembers the folder a file was last picked from, so the next file dialog of the same kind
    /// opens there.
    /// </summary>
    public interface ILastOpenedLocationStore
    {
        /// <summary>
        /// The folder last picked from; null when nothing was picked yet.
        /// </summary>
        string LastLocation { get; set; }
    }
}
