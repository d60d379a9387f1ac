namespace MiraLor
{
    /// <summary>
    /// What the window's view model hands to each document view model it creates.
    /// </summary>
    public class DocumentViewModelDependencies
    {
    }
}
