/*
 * One entry in the insert-shape gallery, carrying the shape type, its list, display size and
 * stylus flag. The icon is built from the type and list the first time it is read, unless one was
 * set, as it is for the freehand entry.
 */
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using System;
using System.Windows;
using System.Windows.Media;

namespace WordApp
{
    public class ShapeListItem
    {
        private ImageSource _icon;

        public ShapeType Type { get; set; }
        public string Name { get; set; }
        public string Tooltip { get; set; }
        public ImageSource Icon
        {
            get
            {
                // ListId must already be set when the icon is first read, since the preview is
                // looked up in that list and then cached.
                if (_icon == null)
                {
                    _icon = InsertShapesManager.getIcon(Type, ListId);
                }

                return _icon;
            }
            set
            {
                _icon = value;
            }
        }

        public double Width { get; set; }
        public double Height { get; set; }

        public bool IsStylus { get; set; }

        public WBEInsertShapesList ListId { get; set; }
    }
}
