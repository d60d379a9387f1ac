// Stands in for the native document engine: the file formats the engine names.
namespace quarefen.wordbe
{
    public enum WBEFileType
    {
        Docx,
        Doc,
        Rtf,
        Txt,
        Odt,
        Pdf,
        Xps,
        Dotx,
        Dot,
        Docm,
        Dotm
    }
}
