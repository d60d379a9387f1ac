/*
 * Shows the wait cursor while the object lives: the constructor overrides the mouse cursor, and
 * Dispose restores the earlier override. Nested instances therefore unwind correctly when disposed
 * in reverse order.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace WordApp
{
    public class WaitCursor : IDisposable
    {
        private Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }

        #endregion
    }
}
