namespace MiraLor.FileDialogs
{
    public class OpenFileSelector
    {
    }
}
