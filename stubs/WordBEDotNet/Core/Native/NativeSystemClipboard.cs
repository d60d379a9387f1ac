// Stands in for the native document engine: the native side of the system clipboard interface.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// The engine's view of the system clipboard. A managed ISystemClipboard subclass connects its
    /// overrides as director callbacks; each call goes to the callback when there is one and to
    /// the base behaviour otherwise. The engine copies and pastes through <see cref="PutText"/>
    /// and <see cref="TakeText"/>, which reach the managed clipboard through the callbacks.
    /// </summary>
    internal sealed class NativeSystemClipboard
    {
        public ISystemClipboard.SwigDelegateISystemClipboard_0 HasPlainText;
        public ISystemClipboard.SwigDelegateISystemClipboard_1 HasType;
        public ISystemClipboard.SwigDelegateISystemClipboard_2 TypeAvailable;
        public ISystemClipboard.SwigDelegateISystemClipboard_3 GetFileForType;
        public ISystemClipboard.SwigDelegateISystemClipboard_4 GetText;
        public ISystemClipboard.SwigDelegateISystemClipboard_5 GetStringForType;
        public ISystemClipboard.SwigDelegateISystemClipboard_6 StartNewClipboardItem;
        public ISystemClipboard.SwigDelegateISystemClipboard_7 UpdateItemWithFile;
        public ISystemClipboard.SwigDelegateISystemClipboard_8 UpdateItemWithStream;
        public ISystemClipboard.SwigDelegateISystemClipboard_9 UpdateItemWithImageStream;
        public ISystemClipboard.SwigDelegateISystemClipboard_10 UpdateItemWithString;
        public ISystemClipboard.SwigDelegateISystemClipboard_11 UpdateItemWithText;
        public ISystemClipboard.SwigDelegateISystemClipboard_12 FinishItem;
        public ISystemClipboard.SwigDelegateISystemClipboard_13 WantItemForType;
        public ISystemClipboard.SwigDelegateISystemClipboard_14 ItemWillContainGraphics;
        public ISystemClipboard.SwigDelegateISystemClipboard_15 ItemWillContainLists;

        /// <summary>
        /// The text of the last item the engine put, for a clipboard without callbacks.
        /// </summary>
        public string OwnText;
        public bool WillContainGraphics;
        public bool WillContainLists;

        public bool CallHasPlainText()
        {
            return HasPlainText != null ? HasPlainText() : OwnText != null;
        }

        public bool CallHasType(string mimeType)
        {
            return HasType != null ? HasType(mimeType) : BaseHasType(mimeType);
        }

        public bool BaseHasType(string mimeType)
        {
            return CallTypeAvailable(mimeType) != (int)ISystemClipboard.AvailableType.NotAvailable;
        }

        public int CallTypeAvailable(string mimeType)
        {
            return TypeAvailable != null ? TypeAvailable(mimeType) : BaseTypeAvailable(mimeType);
        }

        public int BaseTypeAvailable(string mimeType)
        {
            return mimeType == NativeClipboardTypes.PlainText && CallHasPlainText()
                ? (int)ISystemClipboard.AvailableType.AvaialbleOriginal
                : (int)ISystemClipboard.AvailableType.NotAvailable;
        }

        public void CallStartNewClipboardItem(bool willContainGraphics, bool willContainLists)
        {
            if (ItemWillContainGraphics != null) ItemWillContainGraphics(willContainGraphics); else WillContainGraphics = willContainGraphics;
            if (ItemWillContainLists != null) ItemWillContainLists(willContainLists); else WillContainLists = willContainLists;
            StartNewClipboardItem?.Invoke();
        }

        public void CallUpdateItemWithImageStream(string forType, IntPtr stream, bool forTextPreview)
        {
            if (UpdateItemWithImageStream != null)
            {
                UpdateItemWithImageStream(forType, stream, forTextPreview);
            }
            else
            {
                UpdateItemWithStream?.Invoke(forType, stream);
            }
        }

        /// <summary>
        /// Puts plain text on the clipboard as one new item (copy and cut).
        /// </summary>
        public void PutText(string text)
        {
            OwnText = text;
            if (WantItemForType != null && !WantItemForType(NativeClipboardTypes.PlainText))
            {
                return;
            }
            CallStartNewClipboardItem(false, false);
            IntPtr handle = HandleTable.Add(text ?? "");
            try
            {
                UpdateItemWithText?.Invoke(handle);
            }
            finally
            {
                HandleTable.Release(handle);
            }
            FinishItem?.Invoke();
        }

        /// <summary>
        /// The plain text on the clipboard (paste), or null.
        /// </summary>
        public string TakeText()
        {
            if (GetText == null)
            {
                return OwnText;
            }
            if (!CallHasPlainText())
            {
                return null;
            }
            return HandleTable.Get(GetText()) as string;
        }
    }
}
