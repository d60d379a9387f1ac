// Stands in for the native document engine: the system clipboard entry points.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    internal static partial class WordBEDotNetPINVOKE
    {
        private static NativeSystemClipboard Clipboard(HandleRef self)
        {
            return HandleTable.Get<NativeSystemClipboard>(self) ?? new NativeSystemClipboard();
        }

        internal static string ISystemClipboard_PlainTextClipboardType_get() => NativeClipboardTypes.PlainText;
        internal static string ISystemClipboard_RtfClipboardType_get() => NativeClipboardTypes.Rtf;
        internal static string ISystemClipboard_HtmlClipboardType_get() => NativeClipboardTypes.Html;
        internal static string ISystemClipboard_DocxClipboardType_get() => NativeClipboardTypes.Docx;
        internal static string ISystemClipboard_PngClipboardType_get() => NativeClipboardTypes.Png;
        internal static string ISystemClipboard_JpegClipboardType_get() => NativeClipboardTypes.Jpeg;
        internal static string ISystemClipboard_BmpClipboardType_get() => NativeClipboardTypes.Bmp;
        internal static string ISystemClipboard_GifClipboardType_get() => NativeClipboardTypes.Gif;
        internal static string ISystemClipboard_TiffClipboardType_get() => NativeClipboardTypes.Tiff;
        internal static string ISystemClipboard_EmfClipboardType_get() => NativeClipboardTypes.Emf;
        internal static string ISystemClipboard_WordDocoumentIdTypeDeprecated_get() => NativeClipboardTypes.DocumentId;
        internal static string ISystemClipboard_WordDocumentOnlyNonTextCharactersFlagDeprecated_get() => NativeClipboardTypes.OnlyNonTextCharacters;
        internal static string ISystemClipboard_DocumentsClipboardMetadataType_get() => NativeClipboardTypes.Metadata;

        internal static IntPtr new_ISystemClipboard() => HandleTable.Add(new NativeSystemClipboard());
        internal static void delete_ISystemClipboard(HandleRef self) => HandleTable.Release(self.Handle);

        /// <summary>
        /// Connects the overrides of a managed subclass; a null delegate keeps the base behaviour.
        /// </summary>
        internal static void ISystemClipboard_director_connect(HandleRef self,
            ISystemClipboard.SwigDelegateISystemClipboard_0 delegate0, ISystemClipboard.SwigDelegateISystemClipboard_1 delegate1,
            ISystemClipboard.SwigDelegateISystemClipboard_2 delegate2, ISystemClipboard.SwigDelegateISystemClipboard_3 delegate3,
            ISystemClipboard.SwigDelegateISystemClipboard_4 delegate4, ISystemClipboard.SwigDelegateISystemClipboard_5 delegate5,
            ISystemClipboard.SwigDelegateISystemClipboard_6 delegate6, ISystemClipboard.SwigDelegateISystemClipboard_7 delegate7,
            ISystemClipboard.SwigDelegateISystemClipboard_8 delegate8, ISystemClipboard.SwigDelegateISystemClipboard_9 delegate9,
            ISystemClipboard.SwigDelegateISystemClipboard_10 delegate10, ISystemClipboard.SwigDelegateISystemClipboard_11 delegate11,
            ISystemClipboard.SwigDelegateISystemClipboard_12 delegate12, ISystemClipboard.SwigDelegateISystemClipboard_13 delegate13,
            ISystemClipboard.SwigDelegateISystemClipboard_14 delegate14, ISystemClipboard.SwigDelegateISystemClipboard_15 delegate15)
        {
            NativeSystemClipboard clipboard = HandleTable.Get<NativeSystemClipboard>(self);
            if (clipboard == null)
            {
                return;
            }
            clipboard.HasPlainText = delegate0;
            clipboard.HasType = delegate1;
            clipboard.TypeAvailable = delegate2;
            clipboard.GetFileForType = delegate3;
            clipboard.GetText = delegate4;
            clipboard.GetStringForType = delegate5;
            clipboard.StartNewClipboardItem = delegate6;
            clipboard.UpdateItemWithFile = delegate7;
            clipboard.UpdateItemWithStream = delegate8;
            clipboard.UpdateItemWithImageStream = delegate9;
            clipboard.UpdateItemWithString = delegate10;
            clipboard.UpdateItemWithText = delegate11;
            clipboard.FinishItem = delegate12;
            clipboard.WantItemForType = delegate13;
            clipboard.ItemWillContainGraphics = delegate14;
            clipboard.ItemWillContainLists = delegate15;
        }

        internal static bool ISystemClipboard_hasPlainText(HandleRef self) => Clipboard(self).CallHasPlainText();
        internal static bool ISystemClipboard_hasType(HandleRef self, string mimeType) => Clipboard(self).CallHasType(mimeType);
        internal static bool ISystemClipboard_hasTypeSwigExplicitISystemClipboard(HandleRef self, string mimeType) => Clipboard(self).BaseHasType(mimeType);
        internal static int ISystemClipboard_typeAvailable(HandleRef self, string mimeType) => Clipboard(self).CallTypeAvailable(mimeType);
        internal static int ISystemClipboard_typeAvailableSwigExplicitISystemClipboard(HandleRef self, string mimeType) => Clipboard(self).BaseTypeAvailable(mimeType);
        internal static IntPtr ISystemClipboard_getFileForType(HandleRef self, string type) => Clipboard(self).GetFileForType?.Invoke(type) ?? IntPtr.Zero;
        internal static IntPtr ISystemClipboard_getText(HandleRef self) => Clipboard(self).GetText?.Invoke() ?? HandleTable.Add(Clipboard(self).OwnText ?? "");
        internal static string ISystemClipboard_getStringForType(HandleRef self, string type) => Clipboard(self).GetStringForType?.Invoke(type) ?? "";
        internal static void ISystemClipboard_startNewClipboardItem__SWIG_0(HandleRef self) => Clipboard(self).StartNewClipboardItem?.Invoke();
        internal static void ISystemClipboard_startNewClipboardItem__SWIG_1(HandleRef self, bool willContainGraphics, bool willContainLists) => Clipboard(self).CallStartNewClipboardItem(willContainGraphics, willContainLists);
        internal static void ISystemClipboard_updateItemWithFile(HandleRef self, string forType, HandleRef file) => Clipboard(self).UpdateItemWithFile?.Invoke(forType, file.Handle);
        internal static void ISystemClipboard_updateItemWithStream(HandleRef self, string forType, HandleRef stream) => Clipboard(self).UpdateItemWithStream?.Invoke(forType, stream.Handle);
        internal static void ISystemClipboard_updateItemWithImageStream(HandleRef self, string forType, HandleRef stream, bool forTextPreview) => Clipboard(self).CallUpdateItemWithImageStream(forType, stream.Handle, forTextPreview);
        internal static void ISystemClipboard_updateItemWithImageStreamSwigExplicitISystemClipboard(HandleRef self, string forType, HandleRef stream, bool forTextPreview) => Clipboard(self).UpdateItemWithStream?.Invoke(forType, stream.Handle);
        internal static void ISystemClipboard_updateItemWithString(HandleRef self, string forType, string value) => Clipboard(self).UpdateItemWithString?.Invoke(forType, value);

        internal static void ISystemClipboard_updateItemWithText(HandleRef self, HandleRef text)
        {
            NativeSystemClipboard clipboard = Clipboard(self);
            if (clipboard.UpdateItemWithText != null)
            {
                clipboard.UpdateItemWithText(text.Handle);
            }
            else
            {
                clipboard.OwnText = HandleTable.Get(text.Handle) as string;
            }
        }

        internal static void ISystemClipboard_finishItem(HandleRef self) => Clipboard(self).FinishItem?.Invoke();
        internal static bool ISystemClipboard_wantItemForType(HandleRef self, string mimeType) => Clipboard(self).WantItemForType?.Invoke(mimeType) ?? true;

        internal static void ISystemClipboard_itemWillContainGraphics(HandleRef self, bool value)
        {
            NativeSystemClipboard clipboard = Clipboard(self);
            if (clipboard.ItemWillContainGraphics != null) clipboard.ItemWillContainGraphics(value); else clipboard.WillContainGraphics = value;
        }

        internal static void ISystemClipboard_itemWillContainGraphicsSwigExplicitISystemClipboard(HandleRef self, bool value) => Clipboard(self).WillContainGraphics = value;

        internal static void ISystemClipboard_itemWillContainLists(HandleRef self, bool value)
        {
            NativeSystemClipboard clipboard = Clipboard(self);
            if (clipboard.ItemWillContainLists != null) clipboard.ItemWillContainLists(value); else clipboard.WillContainLists = value;
        }

        internal static void ISystemClipboard_itemWillContainListsSwigExplicitISystemClipboard(HandleRef self, bool value) => Clipboard(self).WillContainLists = value;
    }
}
