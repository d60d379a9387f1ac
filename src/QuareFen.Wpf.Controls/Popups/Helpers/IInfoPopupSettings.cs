namespace QuareFen.Wpf.Controls.Popups.Helpers
{
    /// <summary>
    /// The stored states of the information popups: a JSON dictionary from popup name to its
    /// InfoPopupState, or null when nothing was stored.
    /// </summary>
    public interface IInfoPopupSettings
    {
        string InfoPopups { get; set; }
    }
}
