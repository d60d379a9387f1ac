/*
 * An immutable pair of text positions that keeps the order it was given, so a selection may run
 * backward with End before Start.
 */
using System;

namespace MiraLor.Input
{
    /// <summary>
    /// A range of text positions, Start to End; a cursor when both are equal.
    /// </summary>
    public struct TextSelection : IEquatable<TextSelection>
    {
        public static readonly TextSelection Empty = new TextSelection(0, 0);

        public TextSelection(int position)
            : this(position, position)
        {
        }

        public TextSelection(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; }

        public int End { get; }

        public int Length
        {
            // The length ignores direction: both [7, 3] and [3, 7] give 4.
            get { return Math.Abs(End - Start); }
        }

        public bool IsCursor()
        {
            return Start == End;
        }

        public bool Equals(TextSelection other)
        {
            // Order counts here, so [3, 7] does not equal [7, 3].
            return Start == other.Start && End == other.End;
        }

        public override bool Equals(object obj)
        {
            return obj is TextSelection other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Equal selections give equal hashes; for example, [1, 2] gives 397 ^ 2 = 399.
            return (Start * 397) ^ End;
        }

        public override string ToString()
        {
            return $"[{Start}, {End}]";
        }
    }
}
