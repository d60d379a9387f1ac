// Stands in for the native document engine: the callbacks of a document load.
namespace quarefen.wordbe
{
    /// <summary>
    /// A load's callbacks: those of any document operation, and the password questions.
    /// </summary>
    public partial class WBEDocumentLoaderListener : WBEDocumentOperationListener
    {
        public virtual string onProvidePassword()
        {
            return null;
        }

        public virtual void onPasswordInvalid()
        {
        }
    }
}
