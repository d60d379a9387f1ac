// Replaces Fluent.MenuItem of the Fluent.Ribbon library, which no package registry here serves.
namespace Fluent
{
    /// <summary>
    /// An item of a ribbon drop-down: its Header and Icon, raising Click and running its Command,
    /// drawn as a menu item.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }
}
