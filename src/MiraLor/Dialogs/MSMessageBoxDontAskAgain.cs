namespace MiraLor
{
    public static class MSMessageBoxDontAskAgain
    {
    }
}
