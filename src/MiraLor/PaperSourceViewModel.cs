namespace MiraLor
{
    /// <summary>
    /// One paper source (tray) of a printer: the id the document stores, the name shown, and the
    /// name of the input bin in the printer's print schema.
    /// </summary>
    public class PaperSourceViewModel
    {
        /// <summary>
        /// The id of the printer's default tray, which every printer offers.
        /// </summary>
        public const int DefaultId = 0;

        private static PaperSourceViewModel _default;

        public PaperSourceViewModel(int id, string name, string inputBinXmlName)
        {
            Id = id;
            Name = name;
            InputBinXmlName = inputBinXmlName;
        }

        /// <summary>
        /// The printer's default tray; its input bin is left to the printer.
        /// </summary>
        public static PaperSourceViewModel Default
        {
            get
            {
                return _default ?? (_default = new PaperSourceViewModel(DefaultId, OfficeSuite.Localization.LocalizersRegistry.Localize("PaperSourceDefault"), null));
            }
        }

        public int Id { get; }

        public string Name { get; }

        /// <summary>
        /// Null for the default tray.
        /// </summary>
        public string InputBinXmlName { get; }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
