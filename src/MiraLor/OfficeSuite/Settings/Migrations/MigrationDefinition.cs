namespace OfficeSuite.Settings.Migrations
{
    /// <summary>
    /// Defines the migration of type TMigration as the step to the given version; each run gets a
    /// new instance.
    /// </summary>
    public class MigrationDefinition<TMigration> : IMigrationDefinition
        where TMigration : ISettingsMigration, new()
    {
        public MigrationDefinition(int version)
        {
            Version = version;
        }

        public int Version { get; }

        public ISettingsMigration CreateMigration()
        {
            return new TMigration();
        }
    }
}
