namespace MiraLor.Controls.FileMenuWindow.ViewModels
{
    public class PrintWhatItemViewModel
    {
    }
}
