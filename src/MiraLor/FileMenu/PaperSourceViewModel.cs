namespace MiraLor
{
    public class PaperSourceViewModel
    {
    }
}
