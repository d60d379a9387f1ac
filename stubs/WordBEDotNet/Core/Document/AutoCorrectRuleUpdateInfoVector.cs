// Stands in for the native document engine: a list of auto-correct rule changes.
namespace quarefen.wordbe
{
    public partial class AutoCorrectRuleUpdateInfoVector : System.Collections.Generic.List<AutoCorrectRuleUpdateInfo>
    {
    }
}
