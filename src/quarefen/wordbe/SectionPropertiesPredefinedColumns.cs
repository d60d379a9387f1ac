namespace quarefen.wordbe;

/// <summary>
/// Column presets: One, Two, Three, Left, Right, or Custom.
/// </summary>
public enum SectionPropertiesPredefinedColumns
{
    One,
    Two,
    Three,
    Left,
    Right,
    Custom,
}
