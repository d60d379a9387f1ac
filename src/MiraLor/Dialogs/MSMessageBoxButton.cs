namespace MiraLor
{
    /// <summary>
    /// The buttons an <see cref="MSMessageBox"/> offers.
    /// </summary>
    public enum MSMessageBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,

        /// <summary>
        /// Older name of <see cref="OK"/>.
        /// </summary>
        MSMessageBoxOK = OK,
    }
}
