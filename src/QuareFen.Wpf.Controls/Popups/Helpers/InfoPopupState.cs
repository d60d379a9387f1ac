namespace QuareFen.Wpf.Controls.Popups.Helpers
{
    /// <summary>
    /// How far the user got with an information popup; kept per popup in the settings.
    /// </summary>
    public enum InfoPopupState
    {
        NotShown = 0,
        Shown = 1,
        Dismissed = 2
    }
}
