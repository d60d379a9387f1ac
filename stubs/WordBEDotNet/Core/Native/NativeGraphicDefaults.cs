// Stands in for the native document engine: the default properties of new shapes.
using System.Collections.Generic;

namespace quarefen.wordbe
{
    /// <summary>
    /// Graphic property values saved as defaults (GraphicAutoEditProperties.saveChangesToDefaults);
    /// a new shape starts with them.
    /// </summary>
    internal static class NativeGraphicDefaults
    {
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    }
}
