// Stands in for the native document engine: the native side of a graphic properties editor.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A properties editor over the selected graphics of a document: loads the values they share
    /// and writes the changed ones back on finishUpdate.
    /// </summary>
    internal sealed class NativeGraphicEditor : NativePropertiesEditor
    {
        public readonly TextDocument Document;
        public readonly List<GraphicRecord> Graphics;
        public bool InMainText = true;
        public int PageStartPosition;
        public bool ForceAmend;

        public NativeGraphicEditor(TextDocument document, IEnumerable<GraphicRecord> graphics)
        {
            Document = document;
            Graphics = graphics.ToList();
            Source = Read;
        }

        private object Read(string name)
        {
            object common = null;
            bool first = true;
            foreach (GraphicRecord graphic in Graphics)
            {
                object value = ValueOf(graphic, name);
                if (first)
                {
                    common = value;
                    first = false;
                }
                else if (!Equals(common, value))
                {
                    return null;
                }
            }
            return common;
        }

        private static object ValueOf(GraphicRecord graphic, string name)
        {
            object value;
            if (graphic.Props.TryGetValue(name, out value))
            {
                return value;
            }
            switch (name)
            {
                case "graphicWidthProperty.absoluteSizeInInches":
                    return graphic.Width / 1440f;
                case "graphicHeightProperty.absoluteSizeInInches":
                    return graphic.Height / 1440f;
                case "graphicWidthProperty.originalSizeInInches":
                    return (graphic.Width + EditorView.Crop(graphic)[0] + EditorView.Crop(graphic)[2]) / 1440f;
                case "graphicHeightProperty.originalSizeInInches":
                    return (graphic.Height + EditorView.Crop(graphic)[1] + EditorView.Crop(graphic)[3]) / 1440f;
                case "hasFill":
                    return graphic.Kind != GraphicKind.Picture;
                case "hasLine":
                    return graphic.Kind != GraphicKind.Picture;
                case "lineDashingProperty":
                    return graphic.Kind != GraphicKind.Picture ? LineDashType.LD_SOLID : (object)null;
                case "rotationInRadiansProperty":
                    return 0f;
                case "flipXProperty":
                case "flipYProperty":
                    return false;
                case "lockAspectRatioProperty":
                    return graphic.Kind == GraphicKind.Picture;
                case "lineWidthPointsProperty":
                    return 0.75f;
            }
            return null;
        }

        public bool IsLine => Graphics.Count > 0 && Graphics.All(g => g.Kind == GraphicKind.Shape && g.Props.Get("isLine", false));

        public bool AllPictures => Graphics.Count > 0 && Graphics.All(g => g.Kind == GraphicKind.Picture);

        /// <summary>
        /// Writes the changed values into the graphics (one undo step).
        /// </summary>
        public void Apply()
        {
            List<KeyValuePair<string, object>> changed = ChangedValues.ToList();
            if (changed.Count == 0 || Graphics.Count == 0)
            {
                return;
            }
            Document.BeginChange("Graphic properties");
            foreach (GraphicRecord graphic in Graphics)
            {
                foreach (KeyValuePair<string, object> pair in changed)
                {
                    if (pair.Key == "graphicWidthProperty.absoluteSizeInInches" && pair.Value is float)
                    {
                        graphic.Width = (float)pair.Value * 1440f;
                    }
                    else if (pair.Key == "graphicHeightProperty.absoluteSizeInInches" && pair.Value is float)
                    {
                        graphic.Height = (float)pair.Value * 1440f;
                    }
                    else
                    {
                        bool wasInline = EditorView.IsInline(graphic);
                        graphic.Props.Set(pair.Key, pair.Value);
                        if (EditorView.IsInline(graphic) != wasInline)
                        {
                            StandInText(graphic, !wasInline);
                        }
                    }
                }
                if (changed.Any(pair => pair.Key == "graphicHorizontalAlignmentProperty"))
                {
                    Align(graphic);
                }
            }
            ClearChanged();
            Document.EndChange();
        }

        /// <summary>
        /// Places a graphic aligned left, centred or right between its section's margins.
        /// </summary>
        private void Align(GraphicRecord graphic)
        {
            PropertyStore section = Document.SectionOf(graphic.Start).Props;
            float left = Convert.ToSingle(section.Get<object>("leftMargin", 1440f));
            float right = Convert.ToSingle(section.Get<object>("pageWidth", TextDocument.PageWidth)) - Convert.ToSingle(section.Get<object>("rightMargin", 1440f)) - graphic.Width;
            GraphicHorizontalAlignment? alignment = graphic.Props.Get<object>("graphicHorizontalAlignmentProperty") as GraphicHorizontalAlignment?;
            if (alignment < GraphicHorizontalAlignment.Absolute)
            {
                graphic.X = left + (right - left) * (int)alignment / 2;
            }
        }

        /// <summary>
        /// A graphic wrapped in line with the text stands in it as an object character; a
        /// floating one only has its anchor there.
        /// </summary>
        private void StandInText(GraphicRecord graphic, bool inline)
        {
            int at = graphic.Start;
            if (inline)
            {
                Document.InsertText(Document.Main, at, EditorView.ObjectChar.ToString());
            }
            else
            {
                Document.DeleteText(Document.Main, at, graphic.End);
            }
            graphic.Start = at;
            graphic.End = inline ? at + 1 : at;
        }
    }
}
