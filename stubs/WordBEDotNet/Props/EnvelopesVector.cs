// Stands in for the native document engine: a vector of envelope sizes.
namespace quarefen.wordbe
{
    public class EnvelopesVector : EngineVector<Envelope>
    {
    }
}
