/*
 * View model for the Format Shape dialog, which edits a graphic properties editor that it creates
 * itself and owns until disposed. Size, arrow and rotation sub-models are built lazily around that
 * editor on first access. Wrap type and horizontal alignment are exposed as groups of mutually
 * exclusive flags. Edits stay in the editor until OkCommand prepares and applies them and sets
 * DialogResult to true; CancelCommand only sets it to false. While the aspect ratio is locked, a
 * scale change in height or width is copied to the other dimension.
 */
using quarefen.wordbe;
using OfficeSuite.Localization;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using WordApp.DocProperties;

namespace WordApp.Dialogs.FormatShape
{
    public class DialogShapePropertiesViewModel : ShapePropertiesViewModel, IDisposable
    {
        private bool? _dialogResult = null;
        /// <summary>
        /// True while scale changes should be mirrored between height and width. It follows
        /// AspectRatioLocked and is cleared briefly during mirroring.
        /// </summary>
        private bool listener = false;
        private GraphicSizeViewModel heightProperty = null;
        private GraphicSizeViewModel widthProperty = null;
        private ArrowStyleViewModel startArrowProperty = null;
        private ArrowStyleViewModel endArrowProperty = null;
        private FloatPropertyViewModel _rotation = null;

        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// The editor is created here, with readOnlyStartPosProperties, and handed to the base
        /// class. Dispose releases it.
        /// </summary>
        public DialogShapePropertiesViewModel(WordDocumentViewModel documentViewModel, EditorView editor, bool readOnlyStartPosProperties)
            : base(documentViewModel, editor, editor.createGraphicPropertiesEditor(16383, readOnlyStartPosProperties))
        {
            // Starting listener from the lock state means a dialog opened with a locked ratio
            // mirrors scale immediately.
            listener = AspectRatioLocked;

            InitCommands();
        }

        #region Helper methods
        /// <summary>
        /// If the editor has no wrap type, every wrap flag reads false.
        /// </summary>
        private bool IsWrapTypeEqualTo(GraphicWrapType wrapType)
        {
            return GraphicEditor.wrapTypeProperty.hasValue() && GraphicEditor.wrapTypeProperty.value().equals(wrapType);
        }

        private void SetWrapType(GraphicWrapType newWrapType)
        {
            GraphicEditor.wrapTypeProperty.setValue(newWrapType);

            // All wrap flags are re-notified, since choosing one clears the others. Horizontal
            // alignment enablement is included because it depends on the inline flag.
            NotifyWrapProperties();
        }

        private void NotifyWrapProperties()
        {
            NotifyPropertyChanged(nameof(IsInLineWithText));
            NotifyPropertyChanged(nameof(IsSquare));
            NotifyPropertyChanged(nameof(IsTight));
            NotifyPropertyChanged(nameof(IsThrough));
            NotifyPropertyChanged(nameof(IsTopAndBottom));
            NotifyPropertyChanged(nameof(IsBehind));
            NotifyPropertyChanged(nameof(IsOnTop));
            NotifyPropertyChanged(nameof(IsHorizontalAlignmentEnabled));
        }

        private bool IsHorizontalAlignmentEqualTo(GraphicHorizontalAlignment horizontalAlignment)
        {
            return GraphicEditor.graphicHorizontalAlignmentProperty.hasValue() && GraphicEditor.graphicHorizontalAlignmentProperty.value() == horizontalAlignment;
        }

        private void SetHorizontalAlignment(GraphicHorizontalAlignment newAlignment)
        {
            GraphicEditor.graphicHorizontalAlignmentProperty.setValue(newAlignment);

            NotifyHorizontalAlignmentProperties();
        }

        private void NotifyHorizontalAlignmentProperties()
        {
            NotifyPropertyChanged(nameof(IsLeftAligned));
            NotifyPropertyChanged(nameof(IsRightAligned));
            NotifyPropertyChanged(nameof(IsCenterAligned));
            NotifyPropertyChanged(nameof(IsOtherAligned));
        }

        /// <summary>
        /// Handles Scale changes from HeightProperty and WidthProperty, the only objects it is
        /// subscribed to.
        /// </summary>
        private void SizeProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Scale")
            {
                if (listener)
                {
                    GraphicSizeViewModel resolution = sender as GraphicSizeViewModel;

                    // Changes made while a size model is resetting are not mirrored, so Reset
                    // restores each dimension on its own.
                    if (!resolution.IsResetting)
                    {
                        // Cleared before copying so that the PropertyChanged raised by the other
                        // size model is ignored rather than bouncing back. For example, setting
                        // height scale to 150 sets width scale to 150, and width's event arrives
                        // with listener false. It is restored to true, which was its value on
                        // entry.
                        listener = false;

                        if (resolution == HeightProperty)
                        {
                            this.WidthProperty.Scale = resolution.Scale;
                        }
                        else
                        {
                            this.HeightProperty.Scale = resolution.Scale;
                        }

                        listener = true;
                    }
                }
            }
        }
        #endregion

        #region Binding properties
        public ICommand OkCommand => _okCommand;

        public ICommand CancelCommand => _cancelCommand;

        public bool? DialogResult
        {
            get => _dialogResult;
            private set
            {
                // Notification is raised only when the value actually changes.
                if (_dialogResult != value)
                {
                    _dialogResult = value;
                    NotifyPropertyChanged(nameof(DialogResult));
                }
            }
        }

        public GraphicSizeViewModel HeightProperty
        {
            get
            {
                if (heightProperty is null)
                {
                    // Height may also be relative to the top and bottom margins; width uses the
                    // left and right margins instead.
                    var relativeTypes = new List<MsoSizeRelative>()
                    {
                        MsoSizeRelative.MARGIN,
                        MsoSizeRelative.PAGE,
                        MsoSizeRelative.TOP_MARGIN,
                        MsoSizeRelative.BOTTOM_MARGIN,
                        MsoSizeRelative.INNER_MARGIN,
                        MsoSizeRelative.OUTER_MARGIN
                    };

                    heightProperty = new GraphicSizeViewModel(GraphicEditor.graphicHeightProperty, this, relativeTypes);
                    // Subscribed once, at creation, so each size model carries the handler at most
                    // one time.
                    heightProperty.PropertyChanged += SizeProperty_PropertyChanged;
                }

                return heightProperty;
            }
        }

        public GraphicSizeViewModel WidthProperty
        {
            get
            {
                if (widthProperty is null)
                {
                    var relativeTypes = new List<MsoSizeRelative>()
                    {
                        MsoSizeRelative.MARGIN,
                        MsoSizeRelative.PAGE,
                        MsoSizeRelative.LEFT_MARGIN,
                        MsoSizeRelative.RIGHT_MARGIN,
                        MsoSizeRelative.INNER_MARGIN,
                        MsoSizeRelative.OUTER_MARGIN
                    };

                    widthProperty = new GraphicSizeViewModel(GraphicEditor.graphicWidthProperty, this, relativeTypes);
                    widthProperty.PropertyChanged += SizeProperty_PropertyChanged;
                }

                return widthProperty;
            }
        }

        public ArrowStyleViewModel StartArrowStyle
        {
            get
            {
                if (startArrowProperty is null)
                {
                    // Built on first access around the editor's start arrow property, with the
                    // start image set.
                    startArrowProperty =
                        new ArrowStyleViewModel(GraphicEditor.lineStartArrowProperty, isStartStyle: true);
                }

                return startArrowProperty;
            }
        }

        public ArrowStyleViewModel EndArrowStyle
        {
            get
            {
                if (endArrowProperty is null)
                {
                    endArrowProperty =
                        new ArrowStyleViewModel(GraphicEditor.lineEndArrowProperty, isStartStyle: false);
                }

                return endArrowProperty;
            }
        }

        public int SelectedRadTabItem 
        {
            // Tab 0 is chosen only when the selection is a single simple shape, otherwise tab 1.
            // The setter discards writes, so the tab always follows the selection.
            get => IsTheSelectionSimpleShape && IsTheSelectionSingleShape ? 0 : 1;
            set
            {
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public FloatPropertyViewModel Rotation => _rotation ?? (_rotation = new FloatPropertyViewModel("Rotation", this, null, GraphicEditor.rotationInRadiansProperty, null));

        public bool AspectRatioLocked
        {
            get
            {
                return GraphicEditor.lockAspectRatioProperty.value();
            }
            set
            {
                GraphicEditor.lockAspectRatioProperty.setValue(value);

                // Keeping listener equal to the lock turns scale mirroring on and off together
                // with it.
                this.listener = value;

                NotifyPropertyChanged(nameof(AspectRatioLocked));
            }
        }

        public bool GrWrapTextInlineWithTextEnabled => GraphicEditor.isSelectedGraphicInMainText();
        /// <summary>
        /// Each wrap flag behaves like a radio button. The getter compares the editor's wrap type,
        /// and the setter ignores the value passed and selects its own type.
        /// </summary>
        public bool IsInLineWithText
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeInlineWithText);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeInlineWithText);
        }

        public bool IsSquare
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeSquare);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeSquare);
        }

        public bool IsTight
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeTight);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeTight);
        }

        public bool IsThrough
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeThrough);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeThrough);
        }

        public bool IsTopAndBottom
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeTopAndBottom);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeTopAndBottom);
        }

        public bool IsBehind
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeBehind);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeBehind);
        }

        public bool IsOnTop
        {
            get => IsWrapTypeEqualTo(GraphicPropertiesEditor.WrapTypeOnTop);
            set => SetWrapType(GraphicPropertiesEditor.WrapTypeOnTop);
        }

        /// <summary>
        /// Alignment flags work the same way; IsOtherAligned stands for Absolute alignment.
        /// </summary>
        public bool IsLeftAligned
        {
            get => IsHorizontalAlignmentEqualTo(GraphicHorizontalAlignment.Left);
            set => SetHorizontalAlignment(GraphicHorizontalAlignment.Left);
        }

        public bool IsRightAligned
        {
            get => IsHorizontalAlignmentEqualTo(GraphicHorizontalAlignment.Right);
            set => SetHorizontalAlignment(GraphicHorizontalAlignment.Right);
        }

        public bool IsCenterAligned
        {
            get => IsHorizontalAlignmentEqualTo(GraphicHorizontalAlignment.Center);
            set => SetHorizontalAlignment(GraphicHorizontalAlignment.Center);
        }

        public bool IsOtherAligned
        {
            get => IsHorizontalAlignmentEqualTo(GraphicHorizontalAlignment.Absolute);
            set => SetHorizontalAlignment(GraphicHorizontalAlignment.Absolute);
        }

        /// <summary>
        /// Horizontal alignment is disabled while the graphic wraps inline with text.
        /// </summary>
        public bool IsHorizontalAlignmentEnabled => !IsInLineWithText;
        /// <summary>
        /// A single shape gets the shape title; any other selection gets the picture title.
        /// </summary>
        public string DialogTitle => LocalizersRegistry.Localize(IsTheSelectionSingleShape ? "FormatShape_Title" : "FormatPicture_Title");
        public ICommand ResetValues
        {
            get
            {
                // Only pictures get a reset command, and a new one is built on each read. Any
                // other selection gives the binding null.
                if (IsTheSelectionPicture) 
                {
                    return new MiraLor.DelegateCommand(obj => Reset()); 
                }

                return null;
            }
        }

        /// <summary>
        /// Resets height, then width. IsResetting stops the scale handler from mirroring during
        /// these calls.
        /// </summary>
        private void Reset()
        {
            HeightProperty.Reset();
            WidthProperty.Reset();
        }
        #endregion

        #region Overrided methods
        private void InitCommands()
        {
            _okCommand = new DelegateCommand(Ok);
            _cancelCommand = new DelegateCommand(Cancel);
        }

        /// <summary>
        /// Sets DialogResult to false without applying anything. Edits remain only in the owned
        /// editor.
        /// </summary>
        private void Cancel()
        {
            DialogResult = false;
        }

        /// <summary>
        /// PrepareForApply runs before applyGraphicProperties. DialogResult becomes true only after
        /// the apply call returns.
        /// </summary>
        private void Ok()
        {
            PrepareForApply();

            _editor.applyGraphicProperties(GraphicEditor);

            this.DialogResult = true;
        }
        #endregion

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes every Dispose call after the first do nothing.
            if (!disposedValue)
            {
                // The owned editor is released only when disposing is true.
                if (disposing)
                    ReleaseGraphicProperties();

                disposedValue = true;
            }
        }

        void ReleaseGraphicProperties()
        {
            GraphicEditor?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
