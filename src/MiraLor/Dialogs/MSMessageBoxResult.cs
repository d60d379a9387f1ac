namespace MiraLor
{
    /// <summary>
    /// The button the user closed an <see cref="MSMessageBox"/> with.
    /// </summary>
    public enum MSMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
        YesToAll,
    }
}
