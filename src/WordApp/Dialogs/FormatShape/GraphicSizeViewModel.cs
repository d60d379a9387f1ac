/*
 * Binds one GraphicSize to the size controls of the shape format dialog: its type (absolute or
 * relative), the relative-to target and percentage, the absolute and original sizes in inches, and
 * a derived Scale percentage. Scale is computed from the absolute size against either the
 * picture's original size or the absolute size captured at construction, and setting Scale writes
 * a new absolute size back through SetAbsoluteValue. The class listens to its owning
 * ShapePropertiesViewModel and to its own absolute-size wrapper, so Scale is re-announced whenever
 * either input changes. Reset uses the isResetting flag to force a scale of 100 while it restores
 * the original size.
 */
#region Using Directives

using QuareFen.Office;
using QuareFen.Wpf.Controls;
using quarefen.wordbe;
using QuareFen.Wpf;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WordApp.DocProperties;
using OfficeSuite.Localization;

#endregion

namespace WordApp.Dialogs.FormatShape
{
    public class GraphicSizeViewModel : MiraLor.ViewModelBase
    {
        private GraphicSize sizeProperty;
        private ShapePropertiesViewModel viewModel;
        public static float MinPercent = 0.0F;
        public static float MaxPercent = 10675.0F;
        public static int MinInches = 0;
        public static int MaxInches = 22;

        /// <summary>
        /// Absolute size in inches read once at construction. When the size is not relative to the
        /// original, Scale and SetAbsoluteValue use it as the 100 % baseline, so later edits never
        /// move that baseline.
        /// </summary>
        private float initialAbsoluteValue;

        public GraphicSizeViewModel(GraphicSize sizeProperty, ShapePropertiesViewModel viewModel, List<MsoSizeRelative> list)
        {
            this.sizeProperty = sizeProperty;
            this.viewModel = viewModel;
            relativeSizePercent = null;
            scale = 100.0;
            initialAbsoluteValue = sizeProperty.getAbsoluteSizeInInchesProperty().value();
            this.relativeToList = list;

            // Re-announces Scale when the owner's IsRelativeToOriginalSize flips, because that
            // switch changes which baseline Scale uses.
            this.viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private static readonly List<string> typeList = new List<string>{
            LocalizersRegistry.Localize("Type_ABSOLUTE"),
            LocalizersRegistry.Localize("Type_RELATIVE")
        };

        private List<MsoSizeRelative> relativeToList;
        public List<MsoSizeRelative> RelativeToList
        {
            get
            {
                return relativeToList;
            }
        }

        public static List<string> TypeList { get { return typeList; } }

        public bool CanBeRelative
        {
            get { return sizeProperty.canBeRelative(); }
        }

        public bool IsAbsoluteNumVisible
        {
            get
            {
                return SelectedTypeItem == (int)GraphicSize.Type.ABSOLUTE;
            }
        }

        /// <summary>
        /// The combo index is cast straight to GraphicSize.Type, so the order of TypeList must
        /// match the enum's numbering. Setting it also refreshes IsAbsoluteNumVisible.
        /// </summary>
        public int SelectedTypeItem
        {
            get
            {
                return (int)sizeProperty.getType();
            }

            set
            {
                sizeProperty.setType((GraphicSize.Type)value);
                NotifyPropertyChanged("SelectedTypeItem");
                NotifyPropertyChanged("IsAbsoluteNumVisible");
            }
        }

        public MsoSizeRelative SelectedRelativeToItem
        {
            get
            {
                // With no stored target it falls back to the first entry, so RelativeToList must
                // not be empty.
                if (sizeProperty.getRelativeToProperty().hasValue())
                    return sizeProperty.getRelativeToProperty().value();

                return RelativeToList[0];
            }

            set
            {
                sizeProperty.getRelativeToProperty().setValue(value);
                NotifyPropertyChanged("SelectedRelativeToItem");
            }
        }

        private FloatPropertyViewModel absoluteSizeInInches;
        public FloatPropertyViewModel AbsoluteSizeInInches
        {
            get
            {
                if (absoluteSizeInInches == null)
                {
                    absoluteSizeInInches =
                        new FloatPropertyViewModel("AbsoluteSizeInInches", viewModel, null,
                            sizeProperty.getAbsoluteSizeInInchesProperty(), null);
                    // Subscribed once, when the wrapper is first created, so every edit of the
                    // inch value re-announces Scale.
                    absoluteSizeInInches.PropertyChanged += AbsoluteSizeInInches_PropertyChanged;
                }
               
                return absoluteSizeInInches;
            }
        }

        private FloatPropertyViewModel originalSizeInInches;
        public FloatPropertyViewModel OriginalSizeInInches
        {
            get
            {
                return originalSizeInInches ?? (originalSizeInInches =
                           new FloatPropertyViewModel("OriginalSizeInInches", viewModel, null,
                               sizeProperty.getOriginalSizeInchesProperty(), null));
            }
        }

        private decimal? relativeSizePercent;
        public decimal? RelativeSizeInPercentage
        {
            get
            {
                // The value is read from the model only while the cache is empty. After a set, the
                // cached decimal is returned even if the model changes.
                if (relativeSizePercent == null)
                {
                    if (sizeProperty.getRelativeSizeInPercentageProperty().hasValue())
                    {
                        relativeSizePercent = (decimal)sizeProperty.getRelativeSizeInPercentageProperty().value();
                        return relativeSizePercent;
                    }
                }

                return relativeSizePercent;
            }
            set
            {
                relativeSizePercent = value;
                // The percentage is truncated to int before it reaches the model. For example,
                // 12.7 becomes 12, while the cache keeps 12.7.
                sizeProperty.setRelativeSize((int)relativeSizePercent.Value, SelectedRelativeToItem);
                NotifyPropertyChanged("RelativeSizeInPercentage");
            }
        }

        private bool isResetting;
        public bool IsResetting { get { return isResetting; } }
        private double scale;

        public double Scale
        {
            get
            {
                // During Reset the scale is reported as 100 whatever the sizes are.
                if (isResetting)
                    return 100;

                if (viewModel.IsTheSelectionPicture && viewModel.IsRelativeToOriginalSize)
                {
                    // Both sizes are rounded to two decimals and the ratio itself is not rounded.
                    // For example, 3.456 in over 2.3 in gives 346 / 2.3 ≈ 150.43.
                    scale = (Math.Round((double)AbsoluteSizeInInches.Value, 2) * 100) / Math.Round((double)OriginalSizeInInches.Value, 2);
                    return scale;
                }


                if (SelectedTypeItem == (int)GraphicSize.Type.ABSOLUTE)
                {
                    // For absolute sizing the scale is a whole percent of the construction-time
                    // size, so 3.0 in against a 2.0 in baseline gives 150. In the remaining cases
                    // the last stored scale is returned unchanged.
                    scale = (float)Math.Round((double)(AbsoluteSizeInInches.Value) * 100 / initialAbsoluteValue);
                }

                return scale;
            }
            set
            {
                scale = value;
                SetAbsoluteValue();
                NotifyPropertyChanged("Scale");
                NotifyPropertyChanged("AbsoluteSizeInInches");
            }
        }

        /// <summary>
        /// Writes the absolute size implied by scale. While resetting it writes the original size.
        /// Otherwise it writes the original or the construction-time size, rounded to two decimals,
        /// times scale / 100, so 2.0 in at 150 gives 3.0 in.
        /// </summary>
        private void SetAbsoluteValue()
        {
            if (isResetting)
            {
                sizeProperty.setAbsoluteSizeInches((float)OriginalSizeInInches.Value);
            }
            else if (viewModel.IsRelativeToOriginalSize)
            {
                float value = (float) (Math.Round((double) OriginalSizeInInches.Value, 2) * scale / 100);
                sizeProperty.setAbsoluteSizeInches(value);
            }
            else
            {
                float value = (float)((Math.Round((double)initialAbsoluteValue, 2)) * scale / 100);
                sizeProperty.setAbsoluteSizeInches(value);
            }

        }

        public void Reset()
        {
            // The flag must be set before both assignments. The first raises Scale notifications
            // through the absolute-size subscription and the second runs SetAbsoluteValue, and
            // both must see the original size and a scale of 100.
            isResetting = true;
            AbsoluteSizeInInches.Value = OriginalSizeInInches.Value;
            Scale = 100;
            isResetting = false;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsRelativeToOriginalSize")
            {
                NotifyPropertyChanged("Scale");
            }
        }

        private void AbsoluteSizeInInches_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("Scale");
        }
    }
}
