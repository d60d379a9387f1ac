/*
 * Autocorrect proofing settings numbered from 1, so the default 0 names no member.
 */
namespace WordApp;

public enum ProofingOptionsAutoCorrectSettingEnum
{
    ShowAutoCorrect = 1,
    CorrectTWoINitialCApitals = 2,
    CapitalizeFirstLetterOfSentences = 3,
    DetectHyperlinks = 4,
}
