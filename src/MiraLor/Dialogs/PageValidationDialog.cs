namespace MiraLor
{
    public static class PageValidationDialog
    {
    }
}
