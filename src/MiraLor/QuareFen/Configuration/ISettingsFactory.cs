namespace QuareFen.Configuration
{
    /// <summary>
    /// Makes the objects that go into the module settings' lists.
    /// </summary>
    public interface ISettingsFactory
    {
        T Create<T>() where T : class;
    }
}
