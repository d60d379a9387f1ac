namespace MiraLor
{
    public static class XpsPrinterUtils
    {
    }
}
