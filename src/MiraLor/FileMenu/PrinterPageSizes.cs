namespace MiraLor
{
    public class PrinterPageSizes
    {
    }
}
