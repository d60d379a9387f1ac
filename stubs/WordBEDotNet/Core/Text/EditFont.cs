// Stands in for the native document engine: a font as the editors hold it.
namespace quarefen.wordbe
{
    public partial class EditFont
    {
        public EditFont()
        {
        }
    }
}
