namespace MiraLor
{
    public abstract class FileMenuPrintViewModelBase
    {
    }
}
