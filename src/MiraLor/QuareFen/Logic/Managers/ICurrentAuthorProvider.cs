namespace QuareFen.Logic.Managers
{
    /// <summary>
    /// Names the author of the comments and changes the user makes now.
    /// </summary>
    public interface ICurrentAuthorProvider
    {
        string CurrentAuthor { get; }
    }
}
