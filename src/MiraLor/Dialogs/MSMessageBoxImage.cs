namespace MiraLor
{
    /// <summary>
    /// The icon an <see cref="MSMessageBox"/> shows.
    /// </summary>
    public enum MSMessageBoxImage
    {
        None,
        Information,
        Question,
        Warning,
        Error,

        /// <summary>
        /// Same icon as <see cref="Information"/>.
        /// </summary>
        Asterisk = Information,

        /// <summary>
        /// Older name of <see cref="Error"/>.
        /// </summary>
        ERROR = Error,
    }
}
