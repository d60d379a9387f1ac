using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using QuareFen.Logging;

namespace QuareFen.Configuration.LocalStorageSettings
{
    /// <summary>
    /// Settings repository over one JSON file: each settings type is an object of the file's root,
    /// named by its section, holding one member per property. The file is read on every access, so
    /// several repositories over the same file see each other's writes.
    /// </summary>
    public class JsonSettingsRepository : ISettingsRepository
    {
        private static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>
        /// One lock per file, shared by every repository over it.
        /// </summary>
        private static readonly Dictionary<string, object> FileLocks = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        private readonly object syncRoot;

        public JsonSettingsRepository(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // The full path is used so that different spellings of one file share one lock; the
            // lock table also ignores case.
            FilePath = Path.GetFullPath(filePath);
            // Get or add under the table's own lock, so two repositories made at the same time
            // over one file still get the same lock object.
            lock (FileLocks)
            {
                if (!FileLocks.TryGetValue(FilePath, out syncRoot))
                {
                    syncRoot = new object();
                    FileLocks.Add(FilePath, syncRoot);
                }
            }
        }

        public event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        public string FilePath { get; }

        public T Read<T>() where T : class
        {
            lock (syncRoot)
            {
                return ReadSection<T>(LoadRoot());
            }
        }

        public void Write<T>(T settings) where T : class
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The event is raised only after the lock is released, so handlers may read or write
            // through this repository again.
            SettingsChangedEventArgs change;
            lock (syncRoot)
            {
                change = WriteSection(settings);
            }

            OnSettingsChanged(change);
        }

        public void Write<T>(Action<T> update) where T : class
        {
            ReadWriteAtomic(update);
        }

        /// <summary>
        /// Read, change and write happen under one lock, so no other write to the file from this
        /// process comes between them.
        /// </summary>
        public void ReadWriteAtomic<T>(Action<T> action) where T : class
        {
            SettingsChangedEventArgs change;
            lock (syncRoot)
            {
                T settings = ReadSection<T>(LoadRoot());
                action(settings);
                change = WriteSection(settings);
            }

            OnSettingsChanged(change);
        }

        protected virtual void OnSettingsChanged(SettingsChangedEventArgs change)
        {
            // A null change means no value changed, and then no event is raised.
            if (change != null)
            {
                SettingsChanged?.Invoke(this, change);
            }
        }

        private static T ReadSection<T>(JsonObject root) where T : class
        {
            // A missing section, or one that is not an object, is handed to the factory as null.
            return (T)SettingsObjectFactory.FromJson(typeof(T), root[SettingsObjectFactory.GetSectionName(typeof(T))] as JsonObject);
        }

        /// <summary>
        /// Stores the settings' values and saves the file when one of them changed; returns the
        /// change, or null when nothing changed.
        /// </summary>
        private SettingsChangedEventArgs WriteSection<T>(T settings) where T : class
        {
            JsonObject root = LoadRoot();
            string sectionName = SettingsObjectFactory.GetSectionName(typeof(T));
            if (!(root[sectionName] is JsonObject section))
            {
                section = new JsonObject();
                root[sectionName] = section;
            }

            var changed = new List<string>();
            bool dirty = false;
            foreach (PropertyInfo property in SettingsObjectFactory.GetProperties(typeof(T)))
            {
                JsonNode newNode = SettingsObjectFactory.ToJson(property, property.GetValue(settings));
                // Values are compared by their JSON text; a null value compares as the text null.
                string newText = newNode?.ToJsonString() ?? "null";
                bool stored = section.TryGetPropertyValue(property.Name, out JsonNode oldNode);
                // A property not yet in the file is compared against its default, so storing the
                // default reports no change.
                string oldText = stored
                    ? oldNode?.ToJsonString() ?? "null"
                    : SettingsObjectFactory.ToJson(property, SettingsObjectFactory.GetDefaultValue(property))?.ToJsonString() ?? "null";

                // A property not yet in the file is always written, even when it equals its
                // default.
                if (!stored || newText != oldText)
                {
                    section[property.Name] = newNode;
                    dirty = true;
                }

                // Only real value changes are reported; filling in a missing default saves the
                // file but reports nothing.
                if (newText != oldText)
                {
                    changed.Add(property.Name);
                }
            }

            if (dirty)
            {
                SaveRoot(root);
            }

            return changed.Count == 0 ? null : new SettingsChangedEventArgs(typeof(T), sectionName, changed);
        }

        private JsonObject LoadRoot()
        {
            // A missing or blank file, or one whose root is not an object, reads as empty
            // settings.
            if (!File.Exists(FilePath))
            {
                return new JsonObject();
            }

            try
            {
                string text = File.ReadAllText(FilePath);
                return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject ?? new JsonObject();
            }
            catch (JsonException ex)
            {
                Log.WriteRelease("Settings", "Settings file {0} is not valid JSON and is read as empty: {1}", FilePath, ex.Message);
                return new JsonObject();
            }
        }

        /// <summary>
        /// Writes to a temporary file first, so an interrupted save leaves the old file whole.
        /// </summary>
        private void SaveRoot(JsonObject root)
        {
            string directory = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // The temporary file sits beside the target, in the same folder.
            string temporaryPath = FilePath + ".tmp";
            File.WriteAllText(temporaryPath, root.ToJsonString(FileOptions));
            // File.Move does not overwrite, so the old file is deleted first. Between the delete
            // and the move, only the temporary file holds the settings.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            File.Move(temporaryPath, FilePath);
        }
    }
}
