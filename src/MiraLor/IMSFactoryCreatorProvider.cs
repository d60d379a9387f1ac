namespace MiraLor
{
    /// <summary>
    /// Gives the file menu the application's maker of its print and export panels.
    /// </summary>
    public interface IMSFactoryCreatorProvider
    {
        MSFactoryCreator FactoryCreator { get; }
    }
}
