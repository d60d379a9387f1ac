namespace MiraLor
{
    /// <summary>
    /// A side of a page or of a paragraph.
    /// </summary>
    public enum MarginSide
    {
        Left,
        Right,
        Top,
        Bottom,
    }
}
