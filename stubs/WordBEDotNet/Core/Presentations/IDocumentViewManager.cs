// Stands in for the native document engine: the program's side that switches the edited text.
namespace quarefen.wordbe
{
    /// <summary>
    /// The engine asks it to edit another text (a header, note, text box or the main text) and
    /// select a range there, e.g. to show a bookmark or a caption it inserted.
    /// </summary>
    public partial class IDocumentViewManager : EngineObject
    {
        public virtual void startEditOfSubDocument(SubDocumentInfo subDocInfo, TDTextRange selection)
        {
        }

        public virtual void startEditOfMainText(TDTextRange selection)
        {
        }
    }
}
