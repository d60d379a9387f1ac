/*
 * Registers the Word app's premium features by calling AddFeature from the RegisterFeatures
 * override. Each feature gets an identifier, title and message resource keys, an image name, a
 * related-features list and two flags. The related lists come from the IRelatedFeatures given to
 * the constructor, looked up by the same identifier string, except for the Apple iWork entry,
 * which uses an inherited helper. Title and message keys are either the constants below or string
 * literals passed inline. Some public constants are also read by WordTipsOfTheDay.
 */
using MiraLor.LockedFeatures;
using MiraLor.LockedFeatures.RelatedFeatures;

namespace WordApp
{
    public class WordLockedFeatures : LockedFeaturesBase
    {
        /// <summary>
        /// Each feature's constants come as a group: a title resource key, a message resource key
        /// and an image source name. The feature identifier itself is written inline in
        /// RegisterFeatures.
        /// </summary>
        private const string ChangeTrackingTitleKey = "TrackChangesPremiumFeatureDialogTitle";
        private const string ChangeTrackingMsgKey = "TrackChangesPremiumFeatureDialogMessage";
        private const string ChangeTrackingIconSource = "DocsTrackChanges";

        private const string FormatPainterTitleKey = "FormatPainterDocumentsPremiumFeatureDialogTitle";
        private const string FormatPainterMsgKey = "FormatPainterDocumentsPremiumFeatureDialogMessage";
        private const string FormatPainterImageSource = "DocsFormatPainter";

        private const string ThreadedCommentsTitleKey = "ThreadedCommentsPremiumFeatureDialogTitle";
        private const string ThreadedCommentsMsgKey = "ThreadedCommentsPremiumFeatureDialogMessage";
        private const string ThreadedCommentsImageSource = "DocsComments";

        private const string ChangeThemeTitleKey = "ChangeThemeDocumentsPremiumFeatureDialogTitle";
        private const string ChangeThemeMsgKey = "ChangeThemeDocumentsFeatureDialogMessage";
        private const string ChangeThemeImageSource = "DocsThemes";

        private const string AddWatermarkTitleKey = "AddWatermarkPremiumFeatureDialogTitle";
        private const string AddWatermarkMsgKey = "AddWatermarkPremiumFeatureDialogMessage";
        private const string AddWatermarkImageSource = "DocsInsertWatermark";

        private const string ColumnActionsTitleKey = "ColumnsPremiumFeatureDialogTitle";
        private const string ColumnActionsMsgKey = "ColumnsPremiumFeatureDialogMessage";
        private const string ColumnActionsImageSource = "DocsColumns";

        private const string TableStylingTitleKey = "TableStylingPremiumFeatureDialogTitle";
        private const string TableStylingMsgKey = "TableStylingPremiumFeatureDialogMessage";
        private const string TableStylingImageSource = "DocsTableStyle";

        /// <summary>
        /// The features from here down to ChangeAuthorImageSource have only an image constant;
        /// their title and message keys are literals in RegisterFeatures.
        /// </summary>
        private const string ExportDocToPdfImageSource = "DocsXporttoPDF";

        private const string InsertOnlinePictureImageSource = "DocsOnlinePicture";

        private const string ProtectDocumentImageSource = "DocsProtect";

        /// <summary>
        /// Shared by the Print and RemoveWatermark registrations.
        /// </summary>
        private const string PrintDocImageSource = "DocsWatermark";

        private const string ChangeAuthorImageSource = "DocsChangeAuthor";

        private const string ConvertFromPdfTitleKey = "ConvertPdfToWordDialogTitle";
        private const string ConvertFromPdfMsgKey = "ConvertPdfToWordDialogMessage";
        /// <summary>
        /// Same image name as ExportDocToPdfImageSource, so Export To PDF and Convert From PDF show
        /// the same image.
        /// </summary>
        private const string ConvertFromPdfImageSource = "DocsXporttoPDF";

        private const string ConvertFromAppleiWorkFileImageSource = "DocsiWork";

        private const string InsertCaptionTitleKey = "InsertCaptionPremiumFeatureDialogTitle";
        private const string InsertCaptionMsgKey = "InsertCaptionPremiumFeatureDialogMessage";
        private const string InsertCaptionImageSource = "DocsInsertCaption";

        /// <summary>
        /// Public so other classes can reuse them. WordTipsOfTheDay reads
        /// AIAssistantDocumentsTipOfTheDay directly and writes the translate tip key's value as a
        /// literal.
        /// </summary>
        public const string TranslateDocumentsFeatureDialogTitleKey = "TranslateDocumentsFeatureDialogTitle";
        public const string TranslateDocumentsFeatureDialogMsgKey = "TranslateDocumentsFeatureDialogMessage";
        public const string TranslateDocumentTipOfTheDayDialogKey = "TranslateDocumentsTipOfTheDayDialogMessage";
        public const string TranslateDocumentsFeatureImageSource = "TranslateDocuments";

        public const string AIAssistantDocumentsTitleKey = "AIAssistantDocumentsPremiumFeatureDialogTitle";
        public const string AIAssistantDocumentsMsgKey = "AIAssitantDocumentsPremiumFeatureDialogMessage";
        public const string AIAssistantDocumentsTipOfTheDay = "AIAssistantDocumentsTipOfTheDay";
        public const string AIAssistantDocumentsImageSource = "DocsAIAssistant";

        /// <summary>
        /// Source of every related-features list except the Apple iWork one. It is stored as given
        /// and first called when RegisterFeatures runs.
        /// </summary>
        private readonly IRelatedFeatures relatedFeatures;

        public WordLockedFeatures(IRelatedFeatures relatedFeatures)
        {
            this.relatedFeatures = relatedFeatures;
        }

        /// <summary>
        /// The identifier strings here are also the keys handed to GetRelatedFeatures. When the
        /// injected instance is WordRelatedFeatures, an identifier missing from its switch throws
        /// ArgumentException and registration stops at that feature. Every entry passes false as
        /// the last argument.
        /// </summary>
        protected override void RegisterFeatures()
        {
            AddFeature("Track Changes", ChangeTrackingTitleKey, ChangeTrackingMsgKey, ChangeTrackingIconSource,
                relatedFeatures.GetRelatedFeatures("Track Changes"), false, false);
            AddFeature("Format Painter", FormatPainterTitleKey, FormatPainterMsgKey, FormatPainterImageSource,
                relatedFeatures.GetRelatedFeatures("Format Painter"), false, false);
            AddFeature("Threaded Comment", ThreadedCommentsTitleKey, ThreadedCommentsMsgKey, ThreadedCommentsImageSource,
             relatedFeatures.GetRelatedFeatures("Threaded Comment"), false, false);
            AddFeature("Themes", ChangeThemeTitleKey, ChangeThemeMsgKey, ChangeThemeImageSource,
             relatedFeatures.GetRelatedFeatures("Themes"), false, false);
            AddFeature("Add Watermark", AddWatermarkTitleKey, AddWatermarkMsgKey, AddWatermarkImageSource,
             relatedFeatures.GetRelatedFeatures("Add Watermark"), false, false);
            AddFeature("Column Actions", ColumnActionsTitleKey, ColumnActionsMsgKey, ColumnActionsImageSource,
             relatedFeatures.GetRelatedFeatures("Column Actions"), false, false);
            AddFeature("Table Style", TableStylingTitleKey, TableStylingMsgKey, TableStylingImageSource,
             relatedFeatures.GetRelatedFeatures("Table Style"), false, false);

            AddFeature("Insert Caption", InsertCaptionTitleKey, InsertCaptionMsgKey, InsertCaptionImageSource,
             relatedFeatures.GetRelatedFeatures("Insert Caption"), false, false);

            // One of only two entries, with Print, whose first flag is true.
            AddFeature("Export To PDF", "ExportToPdfPremiumFeatureDialogTitle", "ExportToPdfPremiumFeatureDialogMessage", ExportDocToPdfImageSource,
             relatedFeatures.GetRelatedFeatures("Export To PDF"), true, false);
            AddFeature("Insert Online Picture", "InsertOnlinePicturePremiumFeatureDialogTitle", "InsertOnlinePicturePremiumFeatureDialogMessage", InsertOnlinePictureImageSource,
                 relatedFeatures.GetRelatedFeatures("Insert Online Picture"), false, false);

            AddFeature("Protect Document", "ProtectDocumentPremiumFeatureDialogTitle", "ProtectDocumentFeatureMessage", ProtectDocumentImageSource,
      relatedFeatures.GetRelatedFeatures("Protect Document"), false, false);

            // Print's title key, message key and image are reused unchanged by the RemoveWatermark
            // entry below.
            AddFeature("Print", "PrintDocumentPremiumFeatureDialogTitle", "PrintDocumentPremiumFeatureDialogMessage", PrintDocImageSource,
                relatedFeatures.GetRelatedFeatures("Print"), true, false);

            AddFeature("Change Author", "ChangeAuthorTitle", "ChangeAuthorgMessage", ChangeAuthorImageSource,
            relatedFeatures.GetRelatedFeatures("Change Author"), false, false);

            AddFeature("Convert From PDF", ConvertFromPdfTitleKey, ConvertFromPdfMsgKey, ConvertFromPdfImageSource,
                relatedFeatures.GetRelatedFeatures("Convert From PDF"), false, false);

            // Related features come from the inherited GetConvertAppleiWorkFilesRelatedFeatures
            // rather than the injected instance, so this identifier needs no case in
            // WordRelatedFeatures.
            AddFeature("Convert From Apple iWork File", "ConvertAppleiWorkFilesTitle", "ConvertAppleiWorkFilesMessage", ConvertFromAppleiWorkFileImageSource,
                GetConvertAppleiWorkFilesRelatedFeatures(), false, false);

            // Registered under its own identifier but with Print's dialog keys, image and related
            // list, which is looked up with the "Print" key. Its first flag is false, where
            // Print's is true.
            AddFeature("RemoveWatermark", "PrintDocumentPremiumFeatureDialogTitle", "PrintDocumentPremiumFeatureDialogMessage", PrintDocImageSource,
                relatedFeatures.GetRelatedFeatures("Print"), false, false);

            AddFeature("Translate", TranslateDocumentsFeatureDialogTitleKey, TranslateDocumentsFeatureDialogMsgKey, TranslateDocumentsFeatureImageSource,
            relatedFeatures.GetRelatedFeatures("Translate"), false, false);

            // Uses the public AI assistant constants; the fourth of them,
            // AIAssistantDocumentsTipOfTheDay, is read by WordTipsOfTheDay instead.
            AddFeature("AIparaphrase", AIAssistantDocumentsTitleKey, AIAssistantDocumentsMsgKey, AIAssistantDocumentsImageSource,
                relatedFeatures.GetRelatedFeatures("AIparaphrase"), false, false);
        }
    }
}
