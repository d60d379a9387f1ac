/*
 * Maps a feature identifier to a list of resource keys for other premium features shown alongside
 * it; WordLockedFeatures and WordTipsOfTheDay both use it. GetRelatedFeatures groups identifiers
 * that share a list and dispatches to one private builder per list. Each builder returns a new
 * List on every call. Every list is drawn from the same six keys, taking five or six of them in a
 * fixed order.
 */
using MiraLor.LockedFeatures;
using System;
using System.Collections.Generic;

namespace WordApp
{
    public class WordRelatedFeatures : CommonRelatedFeatures
    {
        /// <summary>
        /// The only key held as a constant; all other entries are literals.
        /// </summary>
        private const string DocumentsTrackChangesRelatedFeatureText = "DocumentsTrackChangesRelatedFeatureText";
        /// <summary>
        /// Matching is exact and case-sensitive. Any identifier not listed, including null, falls
        /// to the default case and throws ArgumentException.
        /// </summary>
        public override IEnumerable<string> GetRelatedFeatures(string featureId)
        {
            switch (featureId)
            {
                case "Format Painter":
                    return GetFormatPainterRelatedFeatures();
                // Four identifiers share the table-styling list.
                case "Column Actions":
                case "Themes":
                case "Add Watermark":
                case "Table Style":
                    return GetTableStylingRelatedFeatures();
                case "Export To PDF":
                case "Convert From PDF":
                    return GetExportToPdfRelatedFeatures();
                case "Insert Online Picture":
                    return GetInsertOnlinePictureRelatedFeatures();
                case "Protect Document":
                    return GetProtectDocumentRelatedFeatures();
                case "Print":
                case "RemoveWatermark":
                    return GetPrintDocumentRelatedFeatures();
                // Cross-platform and MobiDrive are requested by WordTipsOfTheDay, not by
                // WordLockedFeatures. They share the list built for Change Author and Track
                // Changes.
                case "Cross-platform":
                case "Change Author":
                case "Track Changes":
                case "MobiDrive":
                    return GetChangeAuthorRelatedFeatures();
                case "Insert Caption":
                    return GetInsertCaptionRelatedFeatures();
                // Comments, translation and AI paraphrase share one list.
                case "Threaded Comment":
                case "Translate":
                case "AIparaphrase":
                    return GetTranslateRelatedFeatures();
                default:
                    throw new ArgumentException("Not supported feature");
            }
        }

        /// <summary>
        /// Leaves out the format painter key, which is the feature this list serves.
        /// </summary>
        private IEnumerable<string> GetFormatPainterRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                DocumentsTrackChangesRelatedFeatureText,
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText",
                "ExpandDriveStorageRelatedFeatureText"
            };
        }

        /// <summary>
        /// The five keys without the drive storage one.
        /// </summary>
        private IEnumerable<string> GetTableStylingRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText"
            };
        }

        /// <summary>
        /// Leaves out the export key, so the list suits both exporting to PDF and converting from
        /// it.
        /// </summary>
        private IEnumerable<string> GetExportToPdfRelatedFeatures()
        {
            return new List<string>()
            {
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText",
                "ExpandDriveStorageRelatedFeatureText"
            };
        }

        /// <summary>
        /// Same entries in the same order as the table-styling list.
        /// </summary>
        private IEnumerable<string> GetInsertOnlinePictureRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText"
            };
        }

        /// <summary>
        /// Leaves out the encrypt-and-protect key, which is the feature this list serves.
        /// </summary>
        private IEnumerable<string> GetProtectDocumentRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "ExpandDriveStorageRelatedFeatureText"
            };
        }

        /// <summary>
        /// Leaves out the print key; shared by Print and RemoveWatermark.
        /// </summary>
        private IEnumerable<string> GetPrintDocumentRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText",
                "ExpandDriveStorageRelatedFeatureText"
            };
        }

        /// <summary>
        /// The only list without the track changes key, so Track Changes is not offered as related
        /// to itself.
        /// </summary>
        private IEnumerable<string> GetChangeAuthorRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText",
                "ExpandDriveStorageRelatedFeatureText"
            };
        }

        /// <summary>
        /// All six keys, identical in entries and order to the translate list.
        /// </summary>
        private IEnumerable<string> GetInsertCaptionRelatedFeatures()
        {
            return new List<string>()
            {
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                "ExpandDriveStorageRelatedFeatureText",
                "EncryptAndProtectDocumentsRelatedFeatureText"
            };
        }

        private IEnumerable<string> GetTranslateRelatedFeatures()
        {
            return new List<string>()
            {
                DocumentsTrackChangesRelatedFeatureText,
                "FormatPainterDocumentsPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                "ExpandDriveStorageRelatedFeatureText",
                "EncryptAndProtectDocumentsRelatedFeatureText"
            };
        }
    }
}
