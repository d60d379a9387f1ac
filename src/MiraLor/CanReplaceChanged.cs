namespace MiraLor
{
    /// <summary>
    /// Raised by a replace adapter when the answer of <see cref="IReplaceControlAdapter.CanReplace"/> may have
    /// changed.
    /// </summary>
    public delegate void CanReplaceChanged();
}
