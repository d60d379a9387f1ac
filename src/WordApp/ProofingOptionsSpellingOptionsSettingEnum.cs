/*
 * A single spelling setting valued 1, so the default 0 names no member.
 */
namespace WordApp;

public enum ProofingOptionsSpellingOptionsSettingEnum
{
    CheckSpellingAsYouType = 1,
}
