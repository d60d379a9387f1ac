// Stands in for the native document engine: a piece of text handed between the engine and the program.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// Text in the engine's form; its native object is the string itself.
    /// </summary>
    public class CharSequence : NativeWrapper
    {
        private readonly string _text;

        internal CharSequence(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            _text = HandleTable.Get(cPtr) as string;
        }

        internal CharSequence(string text) : base(HandleTable.Add(text ?? ""), true)
        {
            _text = text ?? "";
        }

        public virtual int length()
        {
            return toString().Length;
        }

        public override string ToString()
        {
            return toString();
        }

        public virtual string toString()
        {
            return _text ?? "";
        }
    }
}
