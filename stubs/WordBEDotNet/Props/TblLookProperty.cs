// Stands in for the native document engine: the bits of a table's look (which parts of the table style apply).
namespace quarefen.wordbe
{
    public static class TblLookProperty
    {
        public const int APPLY_FIRST_ROW_FORMATING = 0x0020;
        public const int APPLY_LAST_ROW_FORMATING = 0x0040;
        public const int APPLY_FIRST_COLUMN_FORMATING = 0x0080;
        public const int APPLY_LAST_COLUMN_FORMATING = 0x0100;
        public const int DO_NOT_APPLY_ROW_BANDING_FORMATTING = 0x0200;
        public const int DO_NOT_APPLY_COLUMN_BANDING_FORMATING = 0x0400;
    }
}
