// Stands in for the native document engine: its entry points, as managed code over the handle table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The engine's entry points that the wrappers of src/quarefen/wordbe call. Each takes the
    /// handles of its objects and works on the managed objects that <see cref="HandleTable"/> maps
    /// them to. Nothing here is native: there is no DllImport.
    /// </summary>
    internal static partial class WordBEDotNetPINVOKE
    {
        /// <summary>
        /// An error of an entry point, kept for the wrapper to throw after the call.
        /// </summary>
        public class SWIGPendingException
        {
            [ThreadStatic]
            private static Exception _pending;

            public static bool Pending => _pending != null;

            public static void Set(Exception exception)
            {
                // Unlike the class that SWIG generates, whose Set throws an ApplicationException
                // while an earlier exception is still waiting to be retrieved, this stub replaces
                // the waiting exception with the new one.
                _pending = exception;
            }

            public static Exception Retrieve()
            {
                Exception exception = _pending;
                _pending = null;
                return exception;
            }
        }

        private static NativePropertiesEditor Editor(HandleRef self)
        {
            object native = HandleTable.Get(self.Handle);
            return (native as NativeGraphicAutoEdit)?.Editor ?? native as NativePropertiesEditor ?? Detached;
        }

        private static readonly NativePropertiesEditor Detached = new NativePropertiesEditor();

        private static NativeGraphicEditor GraphicEditor(HandleRef self)
        {
            return Editor(self) as NativeGraphicEditor;
        }

        internal static void delete_PropertiesEditorBase(HandleRef self) => HandleTable.Release(self.Handle);

        // SpanPropertiesEditor: property storage
        internal static IntPtr SpanPropertiesEditor_allcaps_get(HandleRef self) => Editor(self).Handle("allcaps");
        internal static void SpanPropertiesEditor_allcaps_set(HandleRef self, HandleRef value) => Editor(self).Assign("allcaps", value.Handle);
        internal static IntPtr SpanPropertiesEditor_bold_get(HandleRef self) => Editor(self).Handle("bold");
        internal static void SpanPropertiesEditor_bold_set(HandleRef self, HandleRef value) => Editor(self).Assign("bold", value.Handle);
        internal static IntPtr SpanPropertiesEditor_characterScale_get(HandleRef self) => Editor(self).Handle("characterScale");
        internal static void SpanPropertiesEditor_characterScale_set(HandleRef self, HandleRef value) => Editor(self).Assign("characterScale", value.Handle);
        internal static IntPtr SpanPropertiesEditor_characterSpacing_get(HandleRef self) => Editor(self).Handle("characterSpacing");
        internal static void SpanPropertiesEditor_characterSpacing_set(HandleRef self, HandleRef value) => Editor(self).Assign("characterSpacing", value.Handle);
        internal static IntPtr SpanPropertiesEditor_csBold_get(HandleRef self) => Editor(self).Handle("csBold");
        internal static void SpanPropertiesEditor_csBold_set(HandleRef self, HandleRef value) => Editor(self).Assign("csBold", value.Handle);
        internal static IntPtr SpanPropertiesEditor_csEditFont_get(HandleRef self) => Editor(self).Handle("csEditFont");
        internal static void SpanPropertiesEditor_csEditFont_set(HandleRef self, HandleRef value) => Editor(self).Assign("csEditFont", value.Handle);
        internal static IntPtr SpanPropertiesEditor_csFontId_get(HandleRef self) => Editor(self).Handle("csFontId");
        internal static void SpanPropertiesEditor_csFontId_set(HandleRef self, HandleRef value) => Editor(self).Assign("csFontId", value.Handle);
        internal static IntPtr SpanPropertiesEditor_csFontSize_get(HandleRef self) => Editor(self).Handle("csFontSize");
        internal static void SpanPropertiesEditor_csFontSize_set(HandleRef self, HandleRef value) => Editor(self).Assign("csFontSize", value.Handle);
        internal static IntPtr SpanPropertiesEditor_csItalic_get(HandleRef self) => Editor(self).Handle("csItalic");
        internal static void SpanPropertiesEditor_csItalic_set(HandleRef self, HandleRef value) => Editor(self).Assign("csItalic", value.Handle);
        internal static IntPtr SpanPropertiesEditor_decoration_get(HandleRef self) => Editor(self).Handle("decoration");
        internal static void SpanPropertiesEditor_decoration_set(HandleRef self, HandleRef value) => Editor(self).Assign("decoration", value.Handle);
        internal static IntPtr SpanPropertiesEditor_doublestrikethrough_get(HandleRef self) => Editor(self).Handle("doublestrikethrough");
        internal static void SpanPropertiesEditor_doublestrikethrough_set(HandleRef self, HandleRef value) => Editor(self).Assign("doublestrikethrough", value.Handle);
        internal static IntPtr SpanPropertiesEditor_eaEditFont_get(HandleRef self) => Editor(self).Handle("eaEditFont");
        internal static void SpanPropertiesEditor_eaEditFont_set(HandleRef self, HandleRef value) => Editor(self).Assign("eaEditFont", value.Handle);
        internal static IntPtr SpanPropertiesEditor_eaFontId_get(HandleRef self) => Editor(self).Handle("eaFontId");
        internal static void SpanPropertiesEditor_eaFontId_set(HandleRef self, HandleRef value) => Editor(self).Assign("eaFontId", value.Handle);
        internal static IntPtr SpanPropertiesEditor_editFont_get(HandleRef self) => Editor(self).Handle("editFont");
        internal static void SpanPropertiesEditor_editFont_set(HandleRef self, HandleRef value) => Editor(self).Assign("editFont", value.Handle);
        internal static IntPtr SpanPropertiesEditor_fontColor2_get(HandleRef self) => Editor(self).Handle("fontColor2");
        internal static void SpanPropertiesEditor_fontColor2_set(HandleRef self, HandleRef value) => Editor(self).Assign("fontColor2", value.Handle);
        internal static IntPtr SpanPropertiesEditor_fontColor_get(HandleRef self) => Editor(self).Handle("fontColor");
        internal static void SpanPropertiesEditor_fontColor_set(HandleRef self, HandleRef value) => Editor(self).Assign("fontColor", value.Handle);
        internal static IntPtr SpanPropertiesEditor_fontHighlight_get(HandleRef self) => Editor(self).Handle("fontHighlight");
        internal static void SpanPropertiesEditor_fontHighlight_set(HandleRef self, HandleRef value) => Editor(self).Assign("fontHighlight", value.Handle);
        internal static IntPtr SpanPropertiesEditor_fontId_get(HandleRef self) => Editor(self).Handle("fontId");
        internal static void SpanPropertiesEditor_fontId_set(HandleRef self, HandleRef value) => Editor(self).Assign("fontId", value.Handle);
        internal static IntPtr SpanPropertiesEditor_fontName_get(HandleRef self) => Editor(self).Handle("fontName");
        internal static void SpanPropertiesEditor_fontName_set(HandleRef self, HandleRef value) => Editor(self).Assign("fontName", value.Handle);
        internal static IntPtr SpanPropertiesEditor_fontSize_get(HandleRef self) => Editor(self).Handle("fontSize");
        internal static void SpanPropertiesEditor_fontSize_set(HandleRef self, HandleRef value) => Editor(self).Assign("fontSize", value.Handle);
        internal static IntPtr SpanPropertiesEditor_hidden_get(HandleRef self) => Editor(self).Handle("hidden");
        internal static void SpanPropertiesEditor_hidden_set(HandleRef self, HandleRef value) => Editor(self).Assign("hidden", value.Handle);
        internal static IntPtr SpanPropertiesEditor_italic_get(HandleRef self) => Editor(self).Handle("italic");
        internal static void SpanPropertiesEditor_italic_set(HandleRef self, HandleRef value) => Editor(self).Assign("italic", value.Handle);
        internal static IntPtr SpanPropertiesEditor_languageCodeComplex_get(HandleRef self) => Editor(self).Handle("languageCodeComplex");
        internal static void SpanPropertiesEditor_languageCodeComplex_set(HandleRef self, HandleRef value) => Editor(self).Assign("languageCodeComplex", value.Handle);
        internal static IntPtr SpanPropertiesEditor_languageCodeEastAsia_get(HandleRef self) => Editor(self).Handle("languageCodeEastAsia");
        internal static void SpanPropertiesEditor_languageCodeEastAsia_set(HandleRef self, HandleRef value) => Editor(self).Assign("languageCodeEastAsia", value.Handle);
        internal static IntPtr SpanPropertiesEditor_languageCodeLatin_get(HandleRef self) => Editor(self).Handle("languageCodeLatin");
        internal static void SpanPropertiesEditor_languageCodeLatin_set(HandleRef self, HandleRef value) => Editor(self).Assign("languageCodeLatin", value.Handle);
        internal static IntPtr SpanPropertiesEditor_latinEditFont_get(HandleRef self) => Editor(self).Handle("latinEditFont");
        internal static void SpanPropertiesEditor_latinEditFont_set(HandleRef self, HandleRef value) => Editor(self).Assign("latinEditFont", value.Handle);
        internal static IntPtr SpanPropertiesEditor_latinFontId_get(HandleRef self) => Editor(self).Handle("latinFontId");
        internal static void SpanPropertiesEditor_latinFontId_set(HandleRef self, HandleRef value) => Editor(self).Assign("latinFontId", value.Handle);
        internal static IntPtr SpanPropertiesEditor_nonCsBold_get(HandleRef self) => Editor(self).Handle("nonCsBold");
        internal static void SpanPropertiesEditor_nonCsBold_set(HandleRef self, HandleRef value) => Editor(self).Assign("nonCsBold", value.Handle);
        internal static IntPtr SpanPropertiesEditor_nonCsFontSize_get(HandleRef self) => Editor(self).Handle("nonCsFontSize");
        internal static void SpanPropertiesEditor_nonCsFontSize_set(HandleRef self, HandleRef value) => Editor(self).Assign("nonCsFontSize", value.Handle);
        internal static IntPtr SpanPropertiesEditor_nonCsItalic_get(HandleRef self) => Editor(self).Handle("nonCsItalic");
        internal static void SpanPropertiesEditor_nonCsItalic_set(HandleRef self, HandleRef value) => Editor(self).Assign("nonCsItalic", value.Handle);
        internal static IntPtr SpanPropertiesEditor_singlestrikethrough_get(HandleRef self) => Editor(self).Handle("singlestrikethrough");
        internal static void SpanPropertiesEditor_singlestrikethrough_set(HandleRef self, HandleRef value) => Editor(self).Assign("singlestrikethrough", value.Handle);
        internal static IntPtr SpanPropertiesEditor_smallcaps_get(HandleRef self) => Editor(self).Handle("smallcaps");
        internal static void SpanPropertiesEditor_smallcaps_set(HandleRef self, HandleRef value) => Editor(self).Assign("smallcaps", value.Handle);
        internal static IntPtr SpanPropertiesEditor_styleId_get(HandleRef self) => Editor(self).Handle("styleId");
        internal static void SpanPropertiesEditor_styleId_set(HandleRef self, HandleRef value) => Editor(self).Assign("styleId", value.Handle);
        internal static IntPtr SpanPropertiesEditor_subscript_get(HandleRef self) => Editor(self).Handle("subscript");
        internal static void SpanPropertiesEditor_subscript_set(HandleRef self, HandleRef value) => Editor(self).Assign("subscript", value.Handle);
        internal static IntPtr SpanPropertiesEditor_superscript_get(HandleRef self) => Editor(self).Handle("superscript");
        internal static void SpanPropertiesEditor_superscript_set(HandleRef self, HandleRef value) => Editor(self).Assign("superscript", value.Handle);
        internal static IntPtr SpanPropertiesEditor_symbolEditFont_get(HandleRef self) => Editor(self).Handle("symbolEditFont");
        internal static void SpanPropertiesEditor_symbolEditFont_set(HandleRef self, HandleRef value) => Editor(self).Assign("symbolEditFont", value.Handle);
        internal static IntPtr SpanPropertiesEditor_symbolFontId_get(HandleRef self) => Editor(self).Handle("symbolFontId");
        internal static void SpanPropertiesEditor_symbolFontId_set(HandleRef self, HandleRef value) => Editor(self).Assign("symbolFontId", value.Handle);
        internal static IntPtr SpanPropertiesEditor_underlineColor2_get(HandleRef self) => Editor(self).Handle("underlineColor2");
        internal static void SpanPropertiesEditor_underlineColor2_set(HandleRef self, HandleRef value) => Editor(self).Assign("underlineColor2", value.Handle);
        internal static IntPtr SpanPropertiesEditor_underlineColor_get(HandleRef self) => Editor(self).Handle("underlineColor");
        internal static void SpanPropertiesEditor_underlineColor_set(HandleRef self, HandleRef value) => Editor(self).Assign("underlineColor", value.Handle);
        internal static IntPtr SpanPropertiesEditor_underline_get(HandleRef self) => Editor(self).Handle("underline");
        internal static void SpanPropertiesEditor_underline_set(HandleRef self, HandleRef value) => Editor(self).Assign("underline", value.Handle);

        // GraphicPropertiesEditor: property storage
        internal static IntPtr GraphicPropertiesEditor_fillColorProperty_get(HandleRef self) => Editor(self).Handle("fillColorProperty");
        internal static void GraphicPropertiesEditor_fillColorProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("fillColorProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_flipXProperty_get(HandleRef self) => Editor(self).Handle("flipXProperty");
        internal static void GraphicPropertiesEditor_flipXProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("flipXProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_flipYProperty_get(HandleRef self) => Editor(self).Handle("flipYProperty");
        internal static void GraphicPropertiesEditor_flipYProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("flipYProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_graphicHeightProperty_get(HandleRef self) => Editor(self).PartHandle("graphicHeightProperty");
        internal static void GraphicPropertiesEditor_graphicHeightProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("graphicHeightProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicPropertiesEditor_graphicHorizontalAlignmentProperty_get(HandleRef self) => Editor(self).Handle("graphicHorizontalAlignmentProperty");
        internal static void GraphicPropertiesEditor_graphicHorizontalAlignmentProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("graphicHorizontalAlignmentProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_graphicVerticalAlignmentProperty_get(HandleRef self) => Editor(self).Handle("graphicVerticalAlignmentProperty");
        internal static void GraphicPropertiesEditor_graphicVerticalAlignmentProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("graphicVerticalAlignmentProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_graphicWidthProperty_get(HandleRef self) => Editor(self).PartHandle("graphicWidthProperty");
        internal static void GraphicPropertiesEditor_graphicWidthProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("graphicWidthProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicPropertiesEditor_hasFill_get(HandleRef self) => Editor(self).Handle("hasFill");
        internal static void GraphicPropertiesEditor_hasFill_set(HandleRef self, HandleRef value) => Editor(self).Assign("hasFill", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_hasLine_get(HandleRef self) => Editor(self).Handle("hasLine");
        internal static void GraphicPropertiesEditor_hasLine_set(HandleRef self, HandleRef value) => Editor(self).Assign("hasLine", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_lineColorProperty_get(HandleRef self) => Editor(self).Handle("lineColorProperty");
        internal static void GraphicPropertiesEditor_lineColorProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lineColorProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_lineDashingProperty_get(HandleRef self) => Editor(self).Handle("lineDashingProperty");
        internal static void GraphicPropertiesEditor_lineDashingProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lineDashingProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_lineEndArrowProperty_get(HandleRef self) => Editor(self).PartHandle("lineEndArrowProperty");
        internal static void GraphicPropertiesEditor_lineEndArrowProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("lineEndArrowProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicPropertiesEditor_lineStartArrowProperty_get(HandleRef self) => Editor(self).PartHandle("lineStartArrowProperty");
        internal static void GraphicPropertiesEditor_lineStartArrowProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("lineStartArrowProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicPropertiesEditor_lineWidthPointsProperty_get(HandleRef self) => Editor(self).Handle("lineWidthPointsProperty");
        internal static void GraphicPropertiesEditor_lineWidthPointsProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lineWidthPointsProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_lockAspectRatioProperty_get(HandleRef self) => Editor(self).Handle("lockAspectRatioProperty");
        internal static void GraphicPropertiesEditor_lockAspectRatioProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lockAspectRatioProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_originPointInPageProperty_get(HandleRef self) => Editor(self).Handle("originPointInPageProperty");
        internal static void GraphicPropertiesEditor_originPointInPageProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("originPointInPageProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_positionXProperty_get(HandleRef self) => Editor(self).Handle("positionXProperty");
        internal static void GraphicPropertiesEditor_positionXProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("positionXProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_positionYProperty_get(HandleRef self) => Editor(self).Handle("positionYProperty");
        internal static void GraphicPropertiesEditor_positionYProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("positionYProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_relativeToOriginalSizeProperty_get(HandleRef self) => Editor(self).Handle("relativeToOriginalSizeProperty");
        internal static void GraphicPropertiesEditor_relativeToOriginalSizeProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("relativeToOriginalSizeProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_rotationInRadiansProperty_get(HandleRef self) => Editor(self).Handle("rotationInRadiansProperty");
        internal static void GraphicPropertiesEditor_rotationInRadiansProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("rotationInRadiansProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_sizeShapeToFitTextProperty_get(HandleRef self) => Editor(self).Handle("sizeShapeToFitTextProperty");
        internal static void GraphicPropertiesEditor_sizeShapeToFitTextProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("sizeShapeToFitTextProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_textPositionProperty_get(HandleRef self) => Editor(self).Handle("textPositionProperty");
        internal static void GraphicPropertiesEditor_textPositionProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("textPositionProperty", value.Handle);
        internal static IntPtr GraphicPropertiesEditor_wrapTypeProperty_get(HandleRef self) => Editor(self).Handle("wrapTypeProperty");
        internal static void GraphicPropertiesEditor_wrapTypeProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("wrapTypeProperty", value.Handle);

        // GraphicAutoEditProperties: property storage
        internal static IntPtr GraphicAutoEditProperties_fillColorProperty_get(HandleRef self) => Editor(self).Handle("fillColorProperty");
        internal static void GraphicAutoEditProperties_fillColorProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("fillColorProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_flipXProperty_get(HandleRef self) => Editor(self).Handle("flipXProperty");
        internal static void GraphicAutoEditProperties_flipXProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("flipXProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_flipYProperty_get(HandleRef self) => Editor(self).Handle("flipYProperty");
        internal static void GraphicAutoEditProperties_flipYProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("flipYProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_graphicHeightProperty_get(HandleRef self) => Editor(self).PartHandle("graphicHeightProperty");
        internal static void GraphicAutoEditProperties_graphicHeightProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("graphicHeightProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicAutoEditProperties_graphicHorizontalAlignmentProperty_get(HandleRef self) => Editor(self).Handle("graphicHorizontalAlignmentProperty");
        internal static void GraphicAutoEditProperties_graphicHorizontalAlignmentProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("graphicHorizontalAlignmentProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_graphicVerticalAlignmentProperty_get(HandleRef self) => Editor(self).Handle("graphicVerticalAlignmentProperty");
        internal static void GraphicAutoEditProperties_graphicVerticalAlignmentProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("graphicVerticalAlignmentProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_graphicWidthProperty_get(HandleRef self) => Editor(self).PartHandle("graphicWidthProperty");
        internal static void GraphicAutoEditProperties_graphicWidthProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("graphicWidthProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicAutoEditProperties_hasFill_get(HandleRef self) => Editor(self).Handle("hasFill");
        internal static void GraphicAutoEditProperties_hasFill_set(HandleRef self, HandleRef value) => Editor(self).Assign("hasFill", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_hasLine_get(HandleRef self) => Editor(self).Handle("hasLine");
        internal static void GraphicAutoEditProperties_hasLine_set(HandleRef self, HandleRef value) => Editor(self).Assign("hasLine", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_lineColorProperty_get(HandleRef self) => Editor(self).Handle("lineColorProperty");
        internal static void GraphicAutoEditProperties_lineColorProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lineColorProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_lineDashingProperty_get(HandleRef self) => Editor(self).Handle("lineDashingProperty");
        internal static void GraphicAutoEditProperties_lineDashingProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lineDashingProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_lineEndArrowProperty_get(HandleRef self) => Editor(self).PartHandle("lineEndArrowProperty");
        internal static void GraphicAutoEditProperties_lineEndArrowProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("lineEndArrowProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicAutoEditProperties_lineStartArrowProperty_get(HandleRef self) => Editor(self).PartHandle("lineStartArrowProperty");
        internal static void GraphicAutoEditProperties_lineStartArrowProperty_set(HandleRef self, HandleRef value) => Editor(self).Part("lineStartArrowProperty").CopyFrom(HandleTable.Get<NativePropertiesEditor>(value));
        internal static IntPtr GraphicAutoEditProperties_lineWidthPointsProperty_get(HandleRef self) => Editor(self).Handle("lineWidthPointsProperty");
        internal static void GraphicAutoEditProperties_lineWidthPointsProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lineWidthPointsProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_lockAspectRatioProperty_get(HandleRef self) => Editor(self).Handle("lockAspectRatioProperty");
        internal static void GraphicAutoEditProperties_lockAspectRatioProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("lockAspectRatioProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_originPointInPageProperty_get(HandleRef self) => Editor(self).Handle("originPointInPageProperty");
        internal static void GraphicAutoEditProperties_originPointInPageProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("originPointInPageProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_positionXProperty_get(HandleRef self) => Editor(self).Handle("positionXProperty");
        internal static void GraphicAutoEditProperties_positionXProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("positionXProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_positionYProperty_get(HandleRef self) => Editor(self).Handle("positionYProperty");
        internal static void GraphicAutoEditProperties_positionYProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("positionYProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_relativeToOriginalSizeProperty_get(HandleRef self) => Editor(self).Handle("relativeToOriginalSizeProperty");
        internal static void GraphicAutoEditProperties_relativeToOriginalSizeProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("relativeToOriginalSizeProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_rotationInRadiansProperty_get(HandleRef self) => Editor(self).Handle("rotationInRadiansProperty");
        internal static void GraphicAutoEditProperties_rotationInRadiansProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("rotationInRadiansProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_sizeShapeToFitTextProperty_get(HandleRef self) => Editor(self).Handle("sizeShapeToFitTextProperty");
        internal static void GraphicAutoEditProperties_sizeShapeToFitTextProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("sizeShapeToFitTextProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_textPositionProperty_get(HandleRef self) => Editor(self).Handle("textPositionProperty");
        internal static void GraphicAutoEditProperties_textPositionProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("textPositionProperty", value.Handle);
        internal static IntPtr GraphicAutoEditProperties_wrapTypeProperty_get(HandleRef self) => Editor(self).Handle("wrapTypeProperty");
        internal static void GraphicAutoEditProperties_wrapTypeProperty_set(HandleRef self, HandleRef value) => Editor(self).Assign("wrapTypeProperty", value.Handle);

        // SpanPropertiesEditor
        internal static IntPtr SpanPropertiesEditor_SWIGSmartPtrUpcast(IntPtr self) => self;
        internal static void delete_SpanPropertiesEditor(HandleRef self) => HandleTable.Release(self.Handle);
        internal static bool SpanPropertiesEditor_isChanged(HandleRef self) => Editor(self).IsChanged;
        internal static void SpanPropertiesEditor_resetProperties(HandleRef self) => Editor(self).Reset();
        internal static void SpanPropertiesEditor_resetPropertiesBaseValue(HandleRef self) => Editor(self).Refresh();
        internal static IntPtr SpanPropertiesEditor_clone(HandleRef self) => HandleTable.Add(Editor(self).Clone());

        /// <summary>
        /// Sets the language of one script ("latin", "eastAsia" / "ea", "complex" / "cs"; any other
        /// name sets all three).
        /// </summary>
        internal static void SpanPropertiesEditor_setLanguageCode(HandleRef self, string language, int langCode)
        {
            string script = (language ?? "").ToLowerInvariant();
            NativePropertiesEditor editor = Editor(self);
            if (script.StartsWith("latin")) editor["languageCodeLatin"].Set(langCode);
            else if (script.StartsWith("ea") || script.StartsWith("east")) editor["languageCodeEastAsia"].Set(langCode);
            else if (script.StartsWith("c")) editor["languageCodeComplex"].Set(langCode);
            else
            {
                editor["languageCodeLatin"].Set(langCode);
                editor["languageCodeEastAsia"].Set(langCode);
                editor["languageCodeComplex"].Set(langCode);
            }
        }

        // GraphicPropertiesEditor and GraphicAutoEditProperties
        internal static IntPtr GraphicPropertiesEditor_SWIGSmartPtrUpcast(IntPtr self) => self;
        internal static void delete_GraphicPropertiesEditor(HandleRef self) => HandleTable.Release(self.Handle);
        internal static void delete_GraphicAutoEditProperties(HandleRef self) => HandleTable.Release(self.Handle);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeInlineWithText_get() => NativeWrapType.Handle(NativeWrapType.InlineWithText);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeSquare_get() => NativeWrapType.Handle(NativeWrapType.Square);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeTight_get() => NativeWrapType.Handle(NativeWrapType.Tight);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeThrough_get() => NativeWrapType.Handle(NativeWrapType.Through);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeTopAndBottom_get() => NativeWrapType.Handle(NativeWrapType.TopAndBottom);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeBehind_get() => NativeWrapType.Handle(NativeWrapType.Behind);
        internal static IntPtr GraphicPropertiesEditor_WrapTypeOnTop_get() => NativeWrapType.Handle(NativeWrapType.OnTop);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeInlineWithText_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.InlineWithText);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeSquare_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.Square);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeTight_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.Tight);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeThrough_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.Through);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeTopAndBottom_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.TopAndBottom);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeBehind_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.Behind);
        internal static IntPtr GraphicAutoEditProperties_WrapTypeOnTop_get(HandleRef self) => NativeWrapType.Handle(NativeWrapType.OnTop);

        internal static bool GraphicPropertiesEditor_isChanged(HandleRef self) => Editor(self).IsChanged;
        internal static void GraphicPropertiesEditor_resetProperties(HandleRef self) => Editor(self).Reset();
        internal static void GraphicPropertiesEditor_finishUpdate(HandleRef self, HandleRef editorView) => GraphicEditor(self)?.Apply();
        internal static bool GraphicPropertiesEditor_isSelectedShapeLine(HandleRef self) => GraphicEditor(self)?.IsLine ?? false;
        internal static bool GraphicPropertiesEditor_isSelectedGraphicSimpleShape(HandleRef self) => GraphicEditor(self)?.Graphics.All(g => g.Kind == GraphicKind.Shape) ?? false;
        internal static bool GraphicPropertiesEditor_isSelectedGraphicSingleShape(HandleRef self) => GraphicEditor(self)?.Graphics.Count == 1 && GraphicEditor(self).Graphics[0].Kind != GraphicKind.Picture;
        internal static bool GraphicPropertiesEditor_isSelectedGraphicGroup(HandleRef self) => false;
        internal static bool GraphicPropertiesEditor_isSelectedGraphicInMainText(HandleRef self) => GraphicEditor(self)?.InMainText ?? true;
        internal static bool GraphicPropertiesEditor_selectedGraphicHasImage(HandleRef self) => GraphicEditor(self)?.Graphics.Any(g => g.Kind == GraphicKind.Picture) ?? false;
        internal static bool GraphicPropertiesEditor_canHaveLine(HandleRef self) => GraphicEditor(self)?.Graphics.Count > 0;
        internal static bool GraphicPropertiesEditor_canHaveFill(HandleRef self) => GraphicEditor(self) != null && GraphicEditor(self).Graphics.Count > 0 && !GraphicEditor(self).IsLine;
        internal static void GraphicPropertiesEditor_setPageStartPosition(HandleRef self, int position) { if (GraphicEditor(self) != null) GraphicEditor(self).PageStartPosition = position; }
        internal static bool GraphicPropertiesEditor_areAllSelectedShapesVisuallyPictures(HandleRef self) => GraphicEditor(self)?.AllPictures ?? false;
        internal static bool GraphicAutoEditProperties_isChanged(HandleRef self) => Editor(self).IsChanged;
        internal static void GraphicAutoEditProperties_resetProperties(HandleRef self) => Editor(self).Reset();
        internal static void GraphicAutoEditProperties_finishUpdate(HandleRef self, HandleRef editorView) => GraphicEditor(self)?.Apply();
        internal static bool GraphicAutoEditProperties_isSelectedShapeLine(HandleRef self) => GraphicEditor(self)?.IsLine ?? false;
        internal static bool GraphicAutoEditProperties_isSelectedGraphicSimpleShape(HandleRef self) => GraphicEditor(self)?.Graphics.All(g => g.Kind == GraphicKind.Shape) ?? false;
        internal static bool GraphicAutoEditProperties_isSelectedGraphicSingleShape(HandleRef self) => GraphicEditor(self)?.Graphics.Count == 1 && GraphicEditor(self).Graphics[0].Kind != GraphicKind.Picture;
        internal static bool GraphicAutoEditProperties_isSelectedGraphicGroup(HandleRef self) => false;
        internal static bool GraphicAutoEditProperties_isSelectedGraphicInMainText(HandleRef self) => GraphicEditor(self)?.InMainText ?? true;
        internal static bool GraphicAutoEditProperties_selectedGraphicHasImage(HandleRef self) => GraphicEditor(self)?.Graphics.Any(g => g.Kind == GraphicKind.Picture) ?? false;
        internal static bool GraphicAutoEditProperties_canHaveLine(HandleRef self) => GraphicEditor(self)?.Graphics.Count > 0;
        internal static bool GraphicAutoEditProperties_canHaveFill(HandleRef self) => GraphicEditor(self) != null && GraphicEditor(self).Graphics.Count > 0 && !GraphicEditor(self).IsLine;
        internal static void GraphicAutoEditProperties_setPageStartPosition(HandleRef self, int position) { if (GraphicEditor(self) != null) GraphicEditor(self).PageStartPosition = position; }
        internal static bool GraphicAutoEditProperties_areAllSelectedShapesVisuallyPictures(HandleRef self) => GraphicEditor(self)?.AllPictures ?? false;

        /// <summary>
        /// An editor over the graphics selected in the view.
        /// </summary>
        internal static IntPtr new_GraphicAutoEditProperties(HandleRef editorView, int graphicPropertiesFlags, bool continuesEditGraphic)
        {
            EditorView view = HandleTable.Get<EditorView>(editorView);
            if (view == null)
            {
                SWIGPendingException.Set(new ArgumentNullException(nameof(editorView)));
                return IntPtr.Zero;
            }
            return HandleTable.Add(new NativeGraphicAutoEdit(view.CreateNativeGraphicEditor()));
        }

        /// <summary>
        /// The editor inside: a new owning handle to the same editor.
        /// </summary>
        internal static IntPtr GraphicAutoEditProperties___deref__(HandleRef self) => HandleTable.Add(Editor(self));

        internal static void GraphicAutoEditProperties_forceAmmdnedLastCommand__SWIG_0(HandleRef self, bool forceAmmend)
        {
            if (GraphicEditor(self) != null) GraphicEditor(self).ForceAmend = forceAmmend;
        }

        internal static void GraphicAutoEditProperties_forceAmmdnedLastCommand__SWIG_1(HandleRef self) => GraphicAutoEditProperties_forceAmmdnedLastCommand__SWIG_0(self, true);

        private static readonly string[] StartPositionProperties = { "positionXProperty", "positionYProperty", "originPointInPageProperty", "textPositionProperty" };

        /// <summary>
        /// True when the only changes are to the position of the graphics.
        /// </summary>
        internal static bool GraphicAutoEditProperties_onlyStartPosProperties(HandleRef self) =>
            Editor(self).ChangedValues.All(p => StartPositionProperties.Contains(p.Key));

        /// <summary>
        /// Keeps the changed values as the defaults of new shapes, in memory and, when a file is
        /// named, as "name=value" lines in it.
        /// </summary>
        internal static void GraphicAutoEditProperties_saveChangesToDefaults(HandleRef self, string defaultsFile, HandleRef wordDocument)
        {
            foreach (KeyValuePair<string, object> pair in Editor(self).ChangedValues)
            {
                NativeGraphicDefaults.Values[pair.Key] = pair.Value;
            }
            if (!string.IsNullOrEmpty(defaultsFile))
            {
                try
                {
                    System.IO.File.WriteAllLines(defaultsFile, NativeGraphicDefaults.Values.Select(p => p.Key + "=" + p.Value));
                }
                catch (IOException exception)
                {
                    SWIGPendingException.Set(exception);
                }
            }
        }

        internal static int GraphicAutoEditProperties_convertHighlightIndexToColor(HandleRef self, int colorIndex) => HighlightColors.ToColor(colorIndex);
        internal static int GraphicAutoEditProperties_convertColorToHighlightIndex(HandleRef self, int color) => HighlightColors.ToIndex(color);
    }
}
