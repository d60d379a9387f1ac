namespace WordApp;

/// <summary>
/// The "correct spelling" settings of the proofing options dialog. The engine has no rule for
/// this group, so it has no setting and the dialog hides it.
/// </summary>
public enum ProofingOptionsCorrectSpellingSettingEnum
{
}
