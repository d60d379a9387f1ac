namespace DocumentLibrary
{
    /// <summary>
    /// The kinds of ink brush: a pen, a highlighter and a calligraphic pen.
    /// </summary>
    public enum InkBrushType
    {
        Pen,
        Highlighter,
        CalligraphicPen,
    }
}
