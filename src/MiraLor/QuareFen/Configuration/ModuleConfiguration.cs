using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MiraLor.Settings;
using QuareFen.Logging;

namespace QuareFen.Configuration
{
    /// <summary>
    /// The module settings kept in a JSON file: ReadOnly gives the stored values, Open lets a
    /// callback change them and saves them.
    /// </summary>
    public class ModuleConfiguration
    {
        private static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions { WriteIndented = true };

        private readonly object syncRoot = new object();
        private readonly ISettingsFactory factory = new SettingsFactory();

        public ModuleConfiguration(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        /// <summary>
        /// The stored settings, read from the file at each access; changes to them are not saved.
        /// </summary>
        public IModuleSettings ReadOnly
        {
            get
            {
                lock (syncRoot)
                {
                    return new ModuleSettings(Load());
                }
            }
        }

        /// <summary>
        /// Reads the settings, lets the callback change them and saves them.
        /// </summary>
        public void Open(Action<ISettingsFactory, IModuleSettings> edit)
        {
            lock (syncRoot)
            {
                var settings = new ModuleSettings(Load());
                edit(factory, settings);
                Save(settings.ToJson());
            }
        }

        /// <summary>
        /// Like Open, but the callback runs later, after the caller goes on (on the caller's
        /// synchronization context when it has one).
        /// </summary>
        public async Task OpenAsync(Action<ISettingsFactory, IModuleSettings> edit)
        {
            await Task.Yield();
            Open(edit);
        }

        private JsonObject Load()
        {
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
            {
                return new JsonObject();
            }

            try
            {
                return JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject();
            }
            catch (JsonException ex)
            {
                Log.WriteRelease("ModuleSettings", "Module settings file {0} is not valid JSON and is read as empty: {1}", FilePath, ex.Message);
                return new JsonObject();
            }
        }

        private void Save(JsonObject json)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(directory);
            File.WriteAllText(FilePath, json.ToJsonString(FileOptions));
        }
    }
}
