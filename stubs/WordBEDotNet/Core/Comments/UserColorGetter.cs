// Stands in for the native document engine: the colours that mark each author's changes and comments.
namespace quarefen.wordbe
{
    public static class UserColorGetter
    {
        private static readonly uint[] Colors =
        {
            0xFFB5082E, 0xFF2E97D3, 0xFF84A35B, 0xFF8C5A9C, 0xFFE17A1B, 0xFF1C6A74, 0xFFC2185B, 0xFF5D4037
        };

        /// <summary>
        /// The colour of a user's marks: one of a fixed set, by user id.
        /// </summary>
        public static Color getForegroundColorForUser(int userId)
        {
            int index = userId < 0 ? 0 : userId % Colors.Length;
            return new Color(Colors[index]);
        }
    }
}
