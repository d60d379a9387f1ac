namespace MiraLor
{
    /// <summary>
    /// Raised by a find adapter when the answer of <see cref="IFindControlAdapter.CanFind"/> may have changed.
    /// </summary>
    public delegate void CanFindChanged();
}
