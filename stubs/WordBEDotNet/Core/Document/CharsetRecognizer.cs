// Stands in for the native document engine: recognising the charset of a text file.
namespace quarefen.wordbe
{
    public partial class CharsetRecognizer
    {
        /// <summary>
        /// A charset's name and how sure the recognition is (0 to 100).
        /// </summary>
        public class CharsetInfo
        {
            public CharsetInfo(string canonicalName, int confidence)
            {
                _canonicalName = canonicalName;
                _confidence = confidence;
            }

            public string _canonicalName;
            public int _confidence;
        }
    }
}
