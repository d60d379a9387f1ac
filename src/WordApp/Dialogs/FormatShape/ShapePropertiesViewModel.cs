/*
 * Abstract base for the shape format dialog view models. It exposes a GraphicPropertiesEditor's
 * fill, line color, line style, line width, fill opacity and selection kind as bindable
 * properties. The color setters write into GraphicEditor, call the virtual ApplyGraphicProperties
 * and raise grouped notifications, so enabled states and color setters refresh together. Color and
 * width wrappers are created lazily and are given delegates that apply their changes through this
 * class. Fill opacity is held here and is merged into the fill color only in PrepareForApply.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using quarefen.wordbe;
using QuareFen.Wpf.Controls;
using WordApp.DocProperties;
using System.Linq;
using MiraLor;
using System.Windows.Threading;

namespace WordApp.Dialogs.FormatShape
{
    public abstract class ShapePropertiesViewModel : BasePropertiesViewModel, IStyleProperty
    {
        protected EditorView _editor;
        private GraphicViewModel _selectedGraphicViewModel;
        private ColorPropertyViewModel _fillColor;
        private ColorPropertyViewModel _lineColor;

        /// <summary>
        /// Takes the editor from the selected graphic. GraphicEditor must be set before FillColor
        /// is read, because that getter builds the fill wrapper from it. With no fill color,
        /// opacity starts at MaxOpacity.
        /// </summary>
        public ShapePropertiesViewModel(WordDocumentViewModel documentViewModel,
            EditorView editor, GraphicViewModel selectedGraphic) : base(documentViewModel)
        {
            _editor = editor;
            _selectedGraphicViewModel = selectedGraphic;
            GraphicEditor = _selectedGraphicViewModel.ActiveEditor;
            _fillColorOpacity = this.FillColor?.Value?.getOpacityPercent() ?? MaxOpacity;
        }

        /// <summary>
        /// Same as above, but with an editor passed in directly. The selected graphic view model
        /// stays null here.
        /// </summary>
        public ShapePropertiesViewModel(WordDocumentViewModel documentViewModel,
            EditorView editor, GraphicPropertiesEditor grPropsEditor) : base(documentViewModel)
        {
            _editor = editor;
            GraphicEditor = grPropsEditor;
            _fillColorOpacity = this.FillColor?.Value?.getOpacityPercent() ?? MaxOpacity;
        }

        private LineWidthPropertyViewModel lineWidthProperty;
        public LineWidthPropertyViewModel LineWidthProperty
        {
            get
            {
                if (lineWidthProperty == null)
                {
                    // Created on first access. Edits call ApplyGraphicProperties through the
                    // toggle delegate.
                    lineWidthProperty = new LineWidthPropertyViewModel("LineWidth",
                                                              this,  // for notifying for changes
                                                              ApplyGraphicProperties,  // for applying changes
                                                              GraphicEditor.lineWidthPointsProperty,
                                                              CanApplyProperty);
                }

                return lineWidthProperty;
            }
        }

        /// <summary>
        /// Shared by every instance, and the list order is the combo order. The no-outline entry
        /// must stay at index NoOutline (0), which GetSelectedLineStyle returns as its fallback.
        /// </summary>
        public static List<LineStyleItemViewModel> LineStyles { get; } = new List<LineStyleItemViewModel>()
        {
            new NoOutlineLineStyleItemViewModel(),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SOLID),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DASH),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DASH_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DASH_DOT_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_DASH),
            new LineDashLineStyleItemViewModel(LineDashType.LD_LONG_DASH),
            new LineDashLineStyleItemViewModel(LineDashType.LD_DASH_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_LONG_DASH_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_LONG_DASH_DOT_DOT),
        };

        // FILL
        public ColorPropertyViewModel FillColor
        {
            get
            {
                // Built on first access, and the constructor already triggers that. It uses no
                // color as the automatic default and passes
                // WordDocumentViewModel.LastShapeFillColor.
                return _fillColor ?? (_fillColor =
                    new ColorPropertyViewModel("FillColor",
                                               this,  // for notifying for changes
                                               SetFillColor, // for applying changes
                                               GraphicEditor.fillColorProperty,
                                               _documentViewModel,
                                               DefaultFillColorItem,
                                               WordDocumentViewModel.LastShapeFillColor,
                                               CanApplyProperty)
                    {
                        DefaultAutomaticColor = ColorPropertyViewModel.NoColor
                    });
            }
        }

        private WordColorItem DefaultFillColorItem
        {
            get
            {
                // hasFill defaults to true when unset, so a stored color with no fill flag is
                // still shown. Otherwise the result is no color.
                if (!GraphicEditor.hasFill.value(true) || !GraphicEditor.fillColorProperty.hasValue())
                {
                    return WordColorItem.NoColor;
                }

                return ColorPropertyViewModel.TranslateEditColorToWordColorItem(GraphicEditor.fillColorProperty.value(), _documentViewModel.MainWordDocument);
            }
        }

        private void SetFillColor(EditColor color)
        {
            // A NONE color turns the fill off but is still stored. The change is then applied and
            // the fill properties are re-announced, in that order.
            GraphicEditor.hasFill.setValue(color.getType() != EditColor.ColorType.NONE);
            GraphicEditor.fillColorProperty.setValue(color);

            ApplyGraphicProperties();

			NotifyFillProperties();
		}
        
		/// <summary>
		/// Held here only. PrepareForApply copies it into the fill color.
		/// </summary>
		private int _fillColorOpacity = MaxOpacity;
        public int FillColorOpacity
        {
            get { return _fillColorOpacity; }
            set
            {
                _fillColorOpacity = value;
                NotifyPropertyChanged("FillColorOpacity");
            }
        }

        public bool IsFillPropertiesEnabled
        {
            get
            {
                // Lines never get fill controls, even when the editor allows fill.
                return GraphicEditor.canHaveFill() && !IsTheSelectionLine;
            }
        }

		public bool IsLinePropertiesEnabled
		{
			get
			{
				return GraphicEditor.canHaveLine();
			}
		}

        public ColorPropertyViewModel LineColor
        {
            get
            {
                return _lineColor ?? (_lineColor =
                    new ColorPropertyViewModel("LineColor",
                                               this, // for notifying for changes
                                               SetLineColor, // for applying changes,
                                               GraphicEditor.lineColorProperty,
                                               _documentViewModel,
                                               DefaultLineColorItem,
                                               WordDocumentViewModel.LastShapeLineColor,
                                               CanApplyProperty)
                    {
                        DefaultAutomaticColor = ColorPropertyViewModel.NoColor
                    });

            }
        }

        private WordColorItem DefaultLineColorItem
        {
            get
            {
                if (!GraphicEditor.hasLine.value(true) || !GraphicEditor.lineColorProperty.hasValue())
                {
                    return WordColorItem.NoColor;
                }

                return ColorPropertyViewModel.TranslateEditColorToWordColorItem(GraphicEditor.lineColorProperty.value(), _documentViewModel.MainWordDocument);
            }
        }

        private void SetLineColor(EditColor color)
        {
            // Same pattern as SetFillColor: a NONE color turns the line off.
            GraphicEditor.hasLine.setValue(color.getType() != EditColor.ColorType.NONE);
            GraphicEditor.lineColorProperty.setValue(color);

            ApplyGraphicProperties();

			NotifyOutlineProperties();
		}

		public bool HasOutline
		{
			get
			{
				// Derived from the selected style, so the no-outline entry means no outline
				// whatever the line color is.
				return !(SelectedLineStyle is NoOutlineLineStyleItemViewModel);
			}
		}

		protected static int NoOutline { get; } = 0;

        public virtual LineStyleItemViewModel SelectedLineStyle
        {
            get
            {
                return GetSelectedLineStyle();
            }
            set
            {
                // LD_NOT_SET turns the line off and leaves the stored dashing as it was. Any other
                // type turns the line on and stores that dashing.
                LineDashType type = value.LineDashType;
                var hasline = (type != LineDashType.LD_NOT_SET);

                GraphicEditor.hasLine.setValue(hasline);
                if (hasline)
                {
                    GraphicEditor.lineDashingProperty.setValue(type);
                }

				NotifyOutlineProperties();
			}
        }

        public static int MinOpacity { get; } = 0;

        public static int MaxOpacity { get; } = 100;

        public bool IsTheSelectionSingleShape
        {
            get
            {
                return GraphicEditor.isSelectedGraphicSingleShape();
            }
        }

        public bool IsTheSelectionSimpleShape
        {
            get
            {
                return GraphicEditor.isSelectedGraphicSimpleShape();
            }
        }

        public bool IsTheSelectionLine
        {
            get
            {
                return GraphicEditor.isSelectedShapeLine();
            }
        }

        public bool IsTheSelectionPicture
        {
            get
            {
                // Decided by elimination: anything that is neither a single shape nor a line
                // counts as a picture.
                return !IsTheSelectionSingleShape && !IsTheSelectionLine;
            }
        }

        public bool IsTheSelectionSingleShapeOrPicture
        {
            get
            {
                return IsTheSelectionSingleShape || IsTheSelectionPicture;
            }
        }

        public bool IsRelativeToOriginalSize
        {
            get
            {
                // An unset value reads as false.
                if (!GraphicEditor.relativeToOriginalSizeProperty.hasValue())
                    return false;

                return GraphicEditor.relativeToOriginalSizeProperty.value();
            }

            set
            {
                GraphicEditor.relativeToOriginalSizeProperty.setValue(value);
                // GraphicSizeViewModel listens for this notification to recompute its Scale.
                NotifyPropertyChanged("IsRelativeToOriginalSize");
            }
        }

        public virtual void ApplyGraphicProperties()
        {
            ; // derived classes may override this (sometimes differently)
        }

        protected virtual LineStyleItemViewModel GetSelectedLineStyle()
        {
            // hasLine defaults to false here when unset. A dashing type that is not in LineStyles
            // yields null from FirstOrDefault.
            if (GraphicEditor.hasLine.value(false) &&
                GraphicEditor.lineDashingProperty.hasValue())
            {
                return LineStyles.FirstOrDefault(x => x.LineDashType == GraphicEditor.lineDashingProperty.value());
            }

            return LineStyles[NoOutline];
        }

        /// <summary>
        /// The base value is 0, and derived classes may override it.
        /// </summary>
        public virtual int GetStyleID()
        {
            return 0;
        }

        protected virtual void PrepareForApply()  
        {
            // Copies the dialog's opacity into the fill color before applying, so 40 sets the fill
            // color's opacity percent to 40. Without a fill color the opacity is not written.
            if (GraphicEditor.fillColorProperty.hasValue())
            {
                EditColor color = GraphicEditor.fillColorProperty.value();
                color.setOpacityPercent(FillColorOpacity);
                GraphicEditor.fillColorProperty.setValue(color);
            }
        }

        /// <summary>
        /// Assigned only by the constructors.
        /// </summary>
        protected GraphicPropertiesEditor GraphicEditor { get; private set; }

        // UI
        public ColorItem FillColorSetter
        {
            get
            {
                // Shows no color when fill is disabled for the selection or switched off.
                if (!IsFillPropertiesEnabled || !GraphicEditor.hasFill.value())
                {
                    return WordColorItem.NoColor;
                }

                return FillColor.ColorItemSetter;
            }

            set
            {
                // Choosing no color only switches the fill off. The color wrapper is not touched,
                // so the earlier color stays in the editor.
                bool hasvalue = (value.Color != ColorPropertyViewModel.NoColor);
                GraphicEditor.hasFill.setValue(hasvalue);
                if (hasvalue)
                {
                    FillColor.ColorItemSetter = value;
                }

                NotifyFillProperties();
            }
        }

        public ColorItem LineColorSetter
        {
            get
            {
                // Uses the selected line style, not the line color, to decide whether an outline
                // exists.
                if (!IsLinePropertiesEnabled || !HasOutline)
                {
                    return WordColorItem.NoColor;
                }

                return LineColor.ColorItemSetter;
            }

            set
            {
                // As with fill, no color only switches the line off. With the base
                // GetSelectedLineStyle, that also makes SelectedLineStyle fall back to the
                // no-outline entry.
                bool hasvalue = (value.Color != ColorPropertyViewModel.NoColor);
                GraphicEditor.hasLine.setValue(hasvalue);
                if (hasvalue)
                {
                    LineColor.ColorItemSetter = value;
                }

                NotifyOutlineProperties();
            }
        }

        /// <summary>
        /// Raised after every fill change, so the bindings that depend on fill re-read together.
        /// </summary>
        private void NotifyFillProperties()
        {
            NotifyPropertyChanged(nameof(IsFillPropertiesEnabled));
            NotifyPropertyChanged(nameof(FillColorSetter));
        }

        /// <summary>
        /// Raised after every line change. The line-style, outline and line-color bindings depend
        /// on one another, so they are refreshed together.
        /// </summary>
        private void NotifyOutlineProperties()
        {
            NotifyPropertyChanged(nameof(HasOutline));
			NotifyPropertyChanged(nameof(SelectedLineStyle));
			NotifyPropertyChanged(nameof(LineColorSetter));
			NotifyPropertyChanged(nameof(IsLinePropertiesEnabled));
        }
    }
}
