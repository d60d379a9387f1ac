namespace MiraLor
{
    /// <summary>
    /// The answer to an <see cref="MSMessageBoxDontAskAgain"/> question and whether it should be
    /// asked again.
    /// </summary>
    public enum MSMessageBoxDontAskAgainResult
    {
        YesButAskAgain,
        YesAndDontAsk,
        NoButAskAgain,
        NoAndDontAsk,
    }
}
