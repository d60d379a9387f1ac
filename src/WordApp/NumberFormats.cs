/*
 * Explicit number format codes; the listed order differs from the numeric order.
 */
namespace WordApp;

public enum NumberFormats
{
    Decimal = 0,
    NumberInDash = 57,
    LowercaseLetter = 4,
    UppercaseLetter = 3,
    LowercaseRoman = 2,
    UppercaseRoman = 1,
}
