/*
 * A mutable set of fields describing a text-selection change; Direction defaults to zero and both
 * flags default to false.
 */
using System.Windows;
using MiraLor.Utils;

namespace WordApp
{
    public class TextSelectionChangeArg
    {
        public Point? Original;
        public Vector Direction = new Vector(0, 0);
        public bool IsStaticCursor = false;
        public bool TextSelectionCompleted = false;
    }
}
