// Stands in for the native document engine: the kind of change a revision balloon shows.
namespace quarefen.wordbe
{
    public enum TrackedChangeType
    {
        none,
        insertion,
        deletion,
        formatting
    }
}
