// Stands in for the native document engine: the predefined watermarks (each straight and diagonal) and a custom one.
namespace quarefen.wordbe
{
    public enum WatermarkDataItemsEnum
    {
        CONFIDENTIAL,
        CONFIDENTIAL_ROTATED,
        DO_NOT_COPY,
        DO_NOT_COPY_ROTATED,
        DRAFT,
        DRAFT_ROTATED,
        SAMPLE,
        SAMPLE_ROTATED,
        ASAP,
        ASAP_ROTATED,
        URGENT,
        URGENT_ROTATED,
        CUSTOM,
    }
}
