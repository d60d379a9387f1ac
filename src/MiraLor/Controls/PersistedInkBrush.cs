namespace MiraLor.Controls
{
    /// <summary>
    /// An ink brush as the settings keep it: its colour (0xAARRGGBB), its width and whether the user
    /// saved it.
    /// </summary>
    public class PersistedInkBrush
    {
        public uint Color { get; set; }

        public bool Saved { get; set; }

        public double Width { get; set; }
    }
}
