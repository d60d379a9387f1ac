// Stands in for the native document engine: a change of an auto-correct rule.
namespace quarefen.wordbe
{
    public partial class AutoCorrectRuleUpdateInfo
    {
    }
}
