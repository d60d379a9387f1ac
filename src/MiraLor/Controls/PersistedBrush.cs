using System;

namespace MiraLor.Controls
{
    /// <summary>
    /// An ink brush as the module settings of older versions kept it; the settings migration turns it
    /// into a <see cref="PersistedInkBrush"/>.
    /// </summary>
    [Serializable]
    public class PersistedBrush
    {
        public uint Color { get; set; }

        public bool Saved { get; set; }

        public double Width { get; set; }
    }
}
