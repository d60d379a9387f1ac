namespace MiraLor.Settings
{
    /// <summary>
    /// The settings of the suite's modules, kept in the module settings file.
    /// </summary>
    public interface IModuleSettings
    {
        IDocumentsAppSettings DocumentsApp { get; }
    }
}
