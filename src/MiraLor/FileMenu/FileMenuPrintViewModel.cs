namespace MiraLor
{
    public abstract class FileMenuPrintViewModel : FileMenuPrintViewModelBase
    {
    }
}
