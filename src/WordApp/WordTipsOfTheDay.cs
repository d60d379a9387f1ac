/*
 * Provides the Word app's tips of the day as a dictionary from tip number to a factory for the
 * tip's view model. Each factory passes an image name, a title key, a message key and a feature
 * identifier, then the related features that the injected IRelatedFeatures returns for that
 * identifier, and finally false. Many of the keys match those used by WordLockedFeatures, and the
 * AI assistant tip reads its message key from that class.
 */
using MiraLor.Controls.Dialogs.TipOfTheDay;
using MiraLor.LockedFeatures;
using MiraLor.LockedFeatures.RelatedFeatures;
using System;
using System.Collections.Generic;

namespace WordApp
{
    public class WordTipsOfTheDay : TipsOfTheDayBase
    {
        private readonly IRelatedFeatures relatedFeatures;
        /// <summary>
        /// Null is rejected here, so the failure appears at construction rather than when a tip is
        /// built.
        /// </summary>
        public WordTipsOfTheDay(IRelatedFeatures relatedFeatures)
        {
            this.relatedFeatures = relatedFeatures ?? throw new ArgumentNullException(nameof(relatedFeatures));
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary. The view models, and their
        /// GetRelatedFeatures calls, are created only when a factory is invoked. All fourteen
        /// identifiers have a case in WordRelatedFeatures. Keys run from 1 to 14 without gaps. The
        /// argument order differs from AddFeature in WordLockedFeatures: the image comes first and
        /// the identifier fourth. The Cross-platform and MobiDrive tips have no matching locked
        /// feature.
        /// </summary>
        public override Dictionary<int, Func<TipOfTheDayViewModel>> Tips => new Dictionary<int, Func<TipOfTheDayViewModel>>
                {
                    {1, ()=> new TipOfTheDayViewModel("DocsThemes", "ChangeThemeDocumentsPremiumFeatureDialogTitle", "ChangeThemeTipOfTheDay", "Themes",
                        relatedFeatures.GetRelatedFeatures("Themes"), false)},

                    { 2, ()=> new TipOfTheDayViewModel("DocsFormatPainter", "FormatPainterDocumentsPremiumFeatureDialogTitle", "FormatPainterTipOfTheDay", "Format Painter",
                        relatedFeatures.GetRelatedFeatures("Format Painter"), false)},

                    { 3, ()=> new TipOfTheDayViewModel("DriveStorage", "DriveStorageFeatureDialogTitle", "DriveStorageTipOfTheDay", "MobiDrive",
                        relatedFeatures.GetRelatedFeatures("MobiDrive"), false)},

                    { 4, ()=> new TipOfTheDayViewModel("DocsXporttoPDF", "ConvertPdfToWordDialogTitle", "DocumentsConvertFromPdfTipOfTheDay", "Convert From PDF",
                        relatedFeatures.GetRelatedFeatures("Convert From PDF"), false)},

                    { 5, ()=> new TipOfTheDayViewModel("MobileDevices", "MobileDevicesFeatureDialogTitle", "MobileDevicesTipOfTheDay", "Cross-platform",
                        relatedFeatures.GetRelatedFeatures("Cross-platform"), false)},

                    { 6, ()=> new TipOfTheDayViewModel("DocsTrackChanges", "TrackChangesPremiumFeatureDialogTitle", "TrackChangesTipOfTheDay", "Track Changes",
                        relatedFeatures.GetRelatedFeatures("Track Changes"), false)},

                    { 7, ()=> new TipOfTheDayViewModel("DocsProtect", "ProtectDocumentPremiumFeatureDialogTitle", "ProtectDocumentTipOfTheDay", "Protect Document",
                        relatedFeatures.GetRelatedFeatures("Protect Document"), false)},

                    { 8, ()=> new TipOfTheDayViewModel("DocsComments", "ThreadedCommentsPremiumFeatureDialogTitle", "CommentPremiumFeatureDialogMessage", "Threaded Comment",
                        relatedFeatures.GetRelatedFeatures("Threaded Comment"), false)},

                    { 9, ()=> new TipOfTheDayViewModel("DocsOnlinePicture", "InsertOnlinePicturePremiumFeatureDialogTitle", "InsertOnlinePictureTipOfTheDay", "Insert Online Picture",
                        relatedFeatures.GetRelatedFeatures("Insert Online Picture"), false)},

                    { 10, ()=> new TipOfTheDayViewModel("DocsColumns", "ColumnsPremiumFeatureDialogTitle", "ColumnActionsTipOfTheDay", "Column Actions",
                        relatedFeatures.GetRelatedFeatures("Column Actions"), false)},

                    { 11, ()=> new TipOfTheDayViewModel("DocsInsertWatermark", "AddWatermarkPremiumFeatureDialogTitle", "AddWatermarkTipOfTheDay", "Add Watermark",
                        relatedFeatures.GetRelatedFeatures("Add Watermark"), false)},

                    { 12, ()=> new TipOfTheDayViewModel("DocsInsertCaption", "InsertCaptionPremiumFeatureDialogTitle", "InsertCaptionTipOfTheDay", "Insert Caption",
                        relatedFeatures.GetRelatedFeatures("Insert Caption"), false)},

                    { 13, ()=> new TipOfTheDayViewModel("TranslateDocuments", "TranslateDocumentsFeatureDialogTitle", "TranslateDocumentsTipOfTheDayDialogMessage", "Translate",
                        relatedFeatures.GetRelatedFeatures("Translate"), false)},

                    { 14, ()=> new TipOfTheDayViewModel("DocsAIAssistant", "AIAssistantDocumentsPremiumFeatureDialogTitle", WordLockedFeatures.AIAssistantDocumentsTipOfTheDay, "AIparaphrase",
                        relatedFeatures.GetRelatedFeatures("AIparaphrase"), false)}
                };
    }
}
