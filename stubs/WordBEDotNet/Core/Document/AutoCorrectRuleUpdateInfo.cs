// Stands in for the native document engine: a change of an auto-correct rule.
namespace quarefen.wordbe
{
    /// <summary>
    /// An auto-correct rule turned on or off.
    /// </summary>
    public partial class AutoCorrectRuleUpdateInfo
    {
        public AutoCorrectRuleUpdateInfo(AutoCorrectRulesID ruleId, bool enabled)
        {
            RuleId = ruleId;
            Enabled = enabled;
        }

        internal AutoCorrectRulesID RuleId { get; }

        internal bool Enabled { get; }
    }
}
