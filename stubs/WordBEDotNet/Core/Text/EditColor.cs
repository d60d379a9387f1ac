// Stands in for the native document engine: a colour as the editors hold it.
namespace quarefen.wordbe
{
    public partial class EditColor
    {
        public EditColor()
        {
        }
    }
}
