namespace OfficeSuite.Settings.Migrations
{
    /// <summary>
    /// A migration and the settings version it brings the repository to.
    /// </summary>
    public interface IMigrationDefinition
    {
        int Version { get; }

        ISettingsMigration CreateMigration();
    }
}
