namespace MiraLor
{
    public class FileMenuPrintMirrorMarginItem : FileMenuPrintMarginItem
    {
    }
}
