using QuareFen.Configuration.LocalStorageSettings;

namespace QuareFen.Configuration
{
    /// <summary>
    /// Makes settings objects with every property at its default.
    /// </summary>
    public class SettingsFactory : ISettingsFactory
    {
        public T Create<T>() where T : class
        {
            return SettingsObjectFactory.Create<T>();
        }
    }
}
