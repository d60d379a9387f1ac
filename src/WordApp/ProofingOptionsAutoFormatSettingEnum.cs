/*
 * Autoformat proofing settings numbered from 1, so the default 0 names no member.
 */
namespace WordApp;

public enum ProofingOptionsAutoFormatSettingEnum
{
    AutomaticNumbering = 1,
    AutomaticBullets = 2,
    SmartQuotes = 3,
}
