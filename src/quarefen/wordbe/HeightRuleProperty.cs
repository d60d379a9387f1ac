/*
 * Height rules: automatic, at least a value, or exactly a value.
 */
namespace quarefen.wordbe;

public enum HeightRuleProperty
{
    Auto,
    AtLeast,
    Exactly,
}
