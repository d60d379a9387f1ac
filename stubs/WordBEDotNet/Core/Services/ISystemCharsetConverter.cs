// Stands in for the native document engine: the engine's charset conversion service.
namespace quarefen.wordbe
{
    public partial class ISystemCharsetConverter : EngineObject
    {
        public virtual bool convert(string inCharset, string outCharset, File inFile, File outFile)
        {
            return false;
        }
    }
}
