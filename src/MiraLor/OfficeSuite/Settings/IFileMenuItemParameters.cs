/*
 * An empty marker interface that declares no members to implement.
 */
namespace OfficeSuite.Settings
{
    public interface IFileMenuItemParameters
    {
    }
}
