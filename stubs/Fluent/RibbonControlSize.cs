// Replaces Fluent.RibbonControlSize of the Fluent.Ribbon library, which no package registry here
// serves.
namespace Fluent
{
    /// <summary>
    /// How a ribbon control shows: Large with its large icon above its header, Middle with its
    /// icon beside the header, Small with its icon only.
    /// </summary>
    public enum RibbonControlSize
    {
        Small,
        Middle,
        Large
    }
}
