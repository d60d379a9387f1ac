// Stands in for the native document engine: a list of strings (UTF-16 on the engine's side).
using System.Collections.Generic;

namespace quarefen.wordbe
{
    public class String16Vector : List<string>, System.IDisposable
    {
        public String16Vector()
        {
        }

        public String16Vector(IEnumerable<string> items) : base(items ?? new string[0])
        {
        }

        public void Dispose()
        {
        }
    }
}
