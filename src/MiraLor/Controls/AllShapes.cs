namespace MiraLor.Controls
{
    /// <summary>
    /// The shapes the insert-shape galleries offer: the preset shapes of the active document,
    /// replaced whenever another document or view becomes active.
    /// </summary>
    public static class AllShapes
    {
        /// <summary>
        /// The active document's preset shapes; null when no document is active.
        /// </summary>
        public static DocumentLibrary.AutoShapes AutoShapes { get; set; }
    }
}
