using System.Text;
using System.Windows.Input;

namespace QuareFen.Wpf.AccentMarks.SequenceKeyGesture
{
    /// <summary>
    /// A two-step gesture: Modifiers + StartKey, then a character, which the sequence turns into
    /// that character with its accent mark.
    /// </summary>
    public class Sequence
    {
        private readonly char _combiningMark;

        public Sequence(ModifierKeys modifiers, Key startKey, char combiningMark)
        {
            Modifiers = modifiers;
            StartKey = startKey;
            _combiningMark = combiningMark;
        }

        public ModifierKeys Modifiers { get; }

        public Key StartKey { get; }

        public bool Starts(Key key, ModifierKeys modifiers)
        {
            return key == StartKey && modifiers == Modifiers;
        }

        /// <summary>
        /// The character with the accent, or null when there is no such single character (the
        /// accent does not go on it).
        /// </summary>
        public string Complete(string character)
        {
            if (string.IsNullOrEmpty(character) || character.Length != 1 || !char.IsLetter(character[0]))
            {
                return null;
            }

            string composed = (character + _combiningMark).Normalize(NormalizationForm.FormC);
            return composed.Length == 1 ? composed : null;
        }
    }
}
