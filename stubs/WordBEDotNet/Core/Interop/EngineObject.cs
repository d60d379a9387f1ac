// Stands in for the native document engine: the base of the engine classes that are their own native object.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Base of the stand-in's engine classes whose managed object is the native object itself
    /// (documents, views, presentations). Its handle is the object's stable entry in
    /// <see cref="HandleTable"/>.
    /// </summary>
    public class EngineObject : IDisposable
    {
        internal static HandleRef getCPtr(EngineObject obj)
        {
            return new HandleRef(obj, HandleTable.HandleOf(obj));
        }

        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
