namespace MiraLor
{
    public static class PrinterPropertiesDialog
    {
    }
}
