namespace WordApp.Settings
{
    /// <summary>
    /// The object that holds the word processor's own settings while they are read or written;
    /// the settings repository makes it for IApplicationSettings (the class its attribute names)
    /// and fills it from the stored section "DocumentsApplicationSettings".
    /// </summary>
    internal class DocumentsApplicationSettings : IApplicationSettings
    {
        public bool ShowRuler { get; set; } = true;

        public bool ShowTableGridLines { get; set; }

        public string LastCustomMarginInvariant { get; set; }

        public string LastCustomMargin { get; set; }

        public string LastCustomPageSize { get; set; }

        public byte[] DialogProofOptionsSettings { get; set; }
    }
}
