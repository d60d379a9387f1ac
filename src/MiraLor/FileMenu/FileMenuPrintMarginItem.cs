namespace MiraLor
{
    public class FileMenuPrintMarginItem : FileMenuComboBoxItem
    {
    }
}
