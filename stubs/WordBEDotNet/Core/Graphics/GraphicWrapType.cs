// Stands in for the native document engine: how text wraps around a graphic.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// One of the seven wrap types (GraphicPropertiesEditor.WrapType...); two wrappers are equal
    /// when they name the same type.
    /// </summary>
    public class GraphicWrapType : NativeWrapper
    {
        internal GraphicWrapType(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Kind = (HandleTable.Get(cPtr) as NativeWrapType)?.Kind ?? 0;
        }

        internal readonly int Kind;

        public bool equals(GraphicWrapType other)
        {
            return other != null && other.Kind == Kind;
        }

        public override bool Equals(object obj)
        {
            return equals(obj as GraphicWrapType);
        }

        public override int GetHashCode()
        {
            return Kind;
        }
    }
}
