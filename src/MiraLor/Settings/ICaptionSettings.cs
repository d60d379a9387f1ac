namespace MiraLor.Settings
{
    /// <summary>
    /// The number format last used for the captions of a label.
    /// </summary>
    public interface ICaptionSettings
    {
        string Caption { get; set; }

        int NumberFormat { get; set; }
    }
}
