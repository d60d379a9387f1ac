using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// Loads the application's cursors from its resources.
    /// </summary>
    public static class CursorUtils
    {
        /// <summary>
        /// Loads the cursor Cursors/&lt;fileName&gt; of the application's resources into the field
        /// when the field is still empty, and returns the field. The field stays null, meaning the
        /// default cursor, when the application has no such cursor.
        /// </summary>
        public static Cursor EnsureCursor(ref Cursor cursor, string fileName)
        {
            if (cursor == null && !string.IsNullOrEmpty(fileName) && Application.Current != null)
            {
                cursor = Load(fileName);
            }

            return cursor;
        }

        private static Cursor Load(string fileName)
        {
            try
            {
                var info = Application.GetResourceStream(new Uri("pack://application:,,,/Cursors/" + fileName, UriKind.Absolute));
                return info == null ? null : new Cursor(info.Stream);
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
