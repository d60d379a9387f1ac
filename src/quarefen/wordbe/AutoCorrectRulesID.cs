/*
 * Autocorrect rule ids; the trailing rulesCount equals the seven rules before it.
 */
namespace quarefen.wordbe;

public enum AutoCorrectRulesID
{
    recognizeHyperlink,
    capitalizeFirstLetterOfSentence,
    correctTWoINitialCApitals,
    automaticNumbering,
    automaticBullets,
    smartQuotes,
    automaticContinueList,
    rulesCount,
}
