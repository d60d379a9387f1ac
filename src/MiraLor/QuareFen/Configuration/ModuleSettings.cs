using System.Text.Json.Nodes;
using MiraLor.Settings;

namespace QuareFen.Configuration
{
    /// <summary>
    /// The module settings read from their file; members of the file that no module here knows are
    /// kept as they were.
    /// </summary>
    internal class ModuleSettings : IModuleSettings
    {
        private readonly JsonObject json;
        private readonly DocumentsAppSettings documentsApp;

        public ModuleSettings(JsonObject json)
        {
            this.json = json ?? new JsonObject();
            documentsApp = new DocumentsAppSettings(this.json["DocumentsApp"] as JsonObject);
        }

        public IDocumentsAppSettings DocumentsApp => documentsApp;

        public JsonObject ToJson()
        {
            var result = (JsonObject)json.DeepClone();
            result["DocumentsApp"] = documentsApp.ToJson();
            return result;
        }
    }
}
