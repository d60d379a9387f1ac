/*
 * Exposes one end of a line's arrow (its type, width and length) as integers for dialog binding,
 * backed by an ArrowStyle object. Each getter reads the live value from the ArrowStyle when it has
 * one. Otherwise it falls back to the last value it read, which starts at 0. Each setter casts the
 * integer to the matching enum, writes it back and raises change notifications. The start/end flag
 * only chooses which set of preview images the style picker receives.
 */
using quarefen.wordbe;
using MiraLor;
using OfficeSuite.Localization;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace WordApp.Dialogs.FormatShape
{
    public class ArrowStyleViewModel : ViewModelBase
    {
        private ArrowStyle styleProperty;
        private readonly bool isStartStyle;
        /// <summary>
        /// These hold the last values read from styleProperty and are returned when the matching
        /// property has no value. The setters never update them.
        /// </summary>
        private int style;
        private int width;
        private int length;

        /// <summary>
        /// Shared by every instance and localized once, when the type is first initialized. Entries
        /// run narrow, medium, wide, and the length list runs short, medium, long.
        /// </summary>
        private static List<string> arrowWidthList = new List<string>() { LocalizersRegistry.Localize("ArrowTypeWidth_NARROW"), LocalizersRegistry.Localize("ArrowTypeWidth_MEDIUM"), LocalizersRegistry.Localize("ArrowTypeWidth_WIDE") };
        private static List<string> arrowLengthList = new List<string>() { LocalizersRegistry.Localize("ArrowTypeLenght_SHORT"), LocalizersRegistry.Localize("ArrowTypeLenght_MEDIUM"), LocalizersRegistry.Localize("ArrowTypeLenght_LONG") };

        /// <summary>
        /// Builds a new array and loads six images on every read. Nothing is cached.
        /// </summary>
        private static Array StartStylesList
        {
            get
            {
                return new ImageSource[]
                    {
                        DpiAwareImageTools.LoadImage("LineNone", "png"),
                        DpiAwareImageTools.LoadImage("LineClosedArrowLeft", "png"),
                        DpiAwareImageTools.LoadImage("LineStealthLeft", "png"),
                        DpiAwareImageTools.LoadImage("LineDiamondLeft", "png"),
                        DpiAwareImageTools.LoadImage("LineCircleLeft", "png"),
                        DpiAwareImageTools.LoadImage("LineOpenArrowLeft", "png")
                    };
            }
        }

        private static Array EndStylesList
        {
            get
            {
                return new ImageSource[]
                   {
                        DpiAwareImageTools.LoadImage("LineNone", "png"),
                        DpiAwareImageTools.LoadImage("LineClosedArrow", "png"),
                        DpiAwareImageTools.LoadImage("LineStealth", "png"),
                        DpiAwareImageTools.LoadImage("LineDiamond", "png"),
                        DpiAwareImageTools.LoadImage("LineCircle", "png"),
                        DpiAwareImageTools.LoadImage("LineOpenArrow", "png")
                   };
            }
        }

        public ArrowStyleViewModel(ArrowStyle styleProperty, bool isStartStyle)
        {
            this.styleProperty = styleProperty;
            this.isStartStyle = isStartStyle;
            style = 0;
        }

        public List<string> ArrowWidthList => arrowWidthList;
        public List<string> ArrowLengthList => arrowLengthList;

        /// <summary>
        /// Both image lists hold six entries whose names match pairwise. The start images carry a
        /// Left suffix, and both lists begin with LineNone.
        /// </summary>
        public Array StylesList => isStartStyle ? StartStylesList : EndStylesList;

        public int Style
        {
            get
            {
                // When hasValue is false the cached style is left as it was, so the getter returns
                // the previous read, or 0 before any read.
                if (styleProperty.lineArrowTypeProperty.hasValue())
                {
                    style = (int)styleProperty.lineArrowTypeProperty.value();
                }

                return style;
            }
            set
            {
                // IsPropertyEnabled is notified as well, because it is computed from Style. The
                // cached field is refreshed by the next get, not here.
                styleProperty.lineArrowTypeProperty.setValue((ArrowType)value);
                NotifyPropertyChanged("Style");
                NotifyPropertyChanged("IsPropertyEnabled");
            }
        }

        public int ArrowWidth
        {
            get
            {
                if (styleProperty.lineArrowWidthProperty.hasValue())
                {
                    width = (int)styleProperty.lineArrowWidthProperty.value();
                }

                return width;
            }
            set
            {
                styleProperty.lineArrowWidthProperty.setValue((ArrowWidth)value);
                NotifyPropertyChanged("ArrowWidth");
            }
        }

        public int ArrowLength
        {
            get
            {
                if (styleProperty.lineArrowLenghtProperty.hasValue())
                {
                    length = (int)styleProperty.lineArrowLenghtProperty.value();
                }

                return length;
            }
            set
            {
                styleProperty.lineArrowLenghtProperty.setValue((ArrowLength)value);
                NotifyPropertyChanged("ArrowLength");
            }
        }

        public bool IsEnable => styleProperty.isEnabled();

        /// <summary>
        /// Width and length are editable only when the ArrowStyle is enabled and the arrow type is
        /// not 0. For example, Style 0 gives false even when IsEnable is true.
        /// </summary>
        public bool IsPropertyEnabled => IsEnable && Style != 0;
    }
}
