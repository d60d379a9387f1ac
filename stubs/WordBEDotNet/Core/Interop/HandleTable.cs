// Stands in for the native document engine: the table of native object handles.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Maps the IntPtr handles that the SWIG wrappers pass around to the managed objects that play
    /// the native objects. <see cref="Add"/> keeps the object alive until <see cref="Release"/>
    /// (an owned native object); <see cref="HandleOf"/> gives the one stable handle of an object
    /// that lives on its own (a member inside an editor, an engine class) without keeping it alive.
    /// </summary>
    internal static class HandleTable
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<long, object> _owned = new Dictionary<long, object>();
        private static readonly Dictionary<long, WeakReference> _shared = new Dictionary<long, WeakReference>();
        private static readonly ConditionalWeakTable<object, StrongBox<long>> _handles = new ConditionalWeakTable<object, StrongBox<long>>();
        private static long _next = 0x1000;

        /// <summary>
        /// Registers an object under a new handle that keeps it alive until released.
        /// </summary>
        public static IntPtr Add(object nativeObject)
        {
            if (nativeObject == null)
            {
                return IntPtr.Zero;
            }
            lock (_lock)
            {
                _next += 8;
                _owned[_next] = nativeObject;
                return new IntPtr(_next);
            }
        }

        /// <summary>
        /// The stable handle of an object; the object is not kept alive by the table.
        /// </summary>
        public static IntPtr HandleOf(object nativeObject)
        {
            if (nativeObject == null)
            {
                return IntPtr.Zero;
            }
            lock (_lock)
            {
                StrongBox<long> box;
                if (!_handles.TryGetValue(nativeObject, out box))
                {
                    _next += 8;
                    box = new StrongBox<long>(_next);
                    _handles.Add(nativeObject, box);
                    _shared[_next] = new WeakReference(nativeObject);
                }
                return new IntPtr(box.Value);
            }
        }

        public static object Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            lock (_lock)
            {
                object result;
                if (_owned.TryGetValue(handle.ToInt64(), out result))
                {
                    return result;
                }
                WeakReference weak;
                if (_shared.TryGetValue(handle.ToInt64(), out weak))
                {
                    return weak.Target;
                }
                return null;
            }
        }

        public static T Get<T>(IntPtr handle) where T : class
        {
            return Get(handle) as T;
        }

        public static T Get<T>(HandleRef handle) where T : class
        {
            return Get(handle.Handle) as T;
        }

        /// <summary>
        /// Forgets an owned handle (the native delete). Releasing twice or releasing a shared
        /// handle does nothing.
        /// </summary>
        public static void Release(IntPtr handle)
        {
            lock (_lock)
            {
                _owned.Remove(handle.ToInt64());
            }
        }
    }
}
