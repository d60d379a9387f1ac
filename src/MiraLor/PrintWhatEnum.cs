namespace MiraLor
{
    /// <summary>
    /// Which pages a print or an export covers.
    /// </summary>
    public enum PrintWhatEnum
    {
        /// <summary>
        /// The whole document, or only its odd or even pages.
        /// </summary>
        EntireDoc,

        /// <summary>
        /// All pages (the export's name for the whole document).
        /// </summary>
        Pages,

        CurrentPage,

        /// <summary>
        /// The pages and ranges typed by the user, such as "1-3, 5".
        /// </summary>
        CustomPrint,
    }
}
