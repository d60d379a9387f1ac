// Stands in for the native document engine: the engine's string class.
namespace quarefen.wordbe
{
    /// <summary>
    /// The engine's string: a CharSequence made from a .NET string.
    /// </summary>
    public class String : CharSequence
    {
        public String(string text) : base(text)
        {
        }

        public static explicit operator String(string text)
        {
            return new String(text);
        }
    }
}
