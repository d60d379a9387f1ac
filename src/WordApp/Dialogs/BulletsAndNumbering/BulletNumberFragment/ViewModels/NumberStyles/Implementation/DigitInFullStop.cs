/*
 * Number style that passes DigitInFullStop to its base, naming the nested sequence-style enum
 * through a local alias.
 */
using quarefen.wordbe;

using NumberSequenceStyles = quarefen.wordbe.NumberDefinitionEditor.NumberSequenceStyles;

namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class DigitInFullStop : NumberStyle
{
    public DigitInFullStop() : base(NumberSequenceStyles.DigitInFullStop)
    {
    }
}
