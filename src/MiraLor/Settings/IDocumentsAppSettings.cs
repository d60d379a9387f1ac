using QuareFen.Configuration;

namespace MiraLor.Settings
{
    /// <summary>
    /// The module settings of the documents application.
    /// </summary>
    public interface IDocumentsAppSettings
    {
        /// <summary>
        /// The caption labels the user added to the built-in ones.
        /// </summary>
        IItemCollection<string> CustomCaptionLabels { get; }

        IItemCollection<ICaptionSettings> LastUsedCaptionNumberFormats { get; }
    }
}
