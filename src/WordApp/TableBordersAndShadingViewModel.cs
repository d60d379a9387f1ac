/*
 * LineStyleItem pairs a border style with a weight for the line-style picker. The table borders
 * view model keeps one template Border, whose colour, style and size are edited through
 * BorderColorItem and SelectedLineStyleItem. Three commands apply the template to the outer edges,
 * apply it to the inner edges, or clear all edges. Each command copies the current
 * TableBorderEditor, changes the copy and assigns it to Borders, so listeners receive a new
 * instance. Shading is tracked separately in ShadeColor, with a flag that records whether it was
 * ever set.
 */
using System.Collections.Generic;
using System.Windows.Media;
using MiraLor;

using quarefen.wordbe;
using Color = System.Windows.Media.Color;
using QuareFen.Wpf.Controls;
using WordApp.DocProperties;
using System.Windows.Input;
using MiraLor.Utils;

namespace WordApp
{
    public class LineStyleItem
    {
        public int LineWeight { get; set; }
        public BorderStyle LineStyle { get; set; }
    }
    class TableBordersAndShadingViewModel : ViewModelBase
    {
        private DocumentThemeViewModel _documentThemeViewModel;
        private TableBorderEditor _borders;
        private List<LineStyleItem> _lineStyles;
        private LineStyleItem _selectedLineStyleItem;
        private DelegateCommand _setOutsideBorders;
        private DelegateCommand _setInsideBorders;
        private DelegateCommand _clearBorders;
        private Color _shadeColor;
        private ColorItem _shadeColorItem;
        /// <summary>
        /// The template that the commands clone onto table edges. It is created here so
        /// BorderToApply is never null.
        /// </summary>
        private Border _currentBorderStyle = new Border();

        
        public TableBordersAndShadingViewModel(TableBorderEditor borders, DocumentThemeViewModel documentThemeViewModel)
        {
            _documentThemeViewModel = documentThemeViewModel;
            _borders = borders;
            
            _lineStyles = new List<LineStyleItem>();
            // Nine single-line weights; each value is passed unchanged to Border.setSize.
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 2});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 4});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 6});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 8});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 12});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 18});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 24});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 36});
            _lineStyles.Add(new LineStyleItem { LineStyle = BorderStyle.SINGLE, LineWeight = 48});
            // The second entry (single, weight 4) is the initial selection. It is set through the
            // field, so no notification fires during construction.
            _selectedLineStyleItem = _lineStyles[1];

            // The initial template is black and uses the style and size of the selected item.
            BorderToApply.setColor(System.Drawing.Color.Black.ToArgb(), false);
            BorderToApply.setStyle(_selectedLineStyleItem.LineStyle);
            BorderToApply.setSize(_selectedLineStyleItem.LineWeight);

            // Shading starts as NoColor, and the flag is cleared so callers can tell whether a
            // shade was chosen.
            _shadeColor = ColorPropertyViewModel.NoColor;
            ShadeColorDidChange = false;

        }

        /// <summary>
        /// Both values are read from the current Borders each time, so they follow whichever editor
        /// was last assigned.
        /// </summary>
        public bool HasInnerVBorder => Borders.canHaveVertInside;

        public bool HasInnerHBorder => Borders.canHaveHorInside;

        public bool HasOutlineBorders => true;

        public bool IsNoBorders => false;

        public bool IsOutsideBorders => false;

        public bool IsInsideBorders => false;

        public System.Windows.Input.ICommand SetOutsideBorders
        {
            get
            {
                // Each command is created on first read and cached in its field, so bindings
                // receive the same instance on every read.
                return _setOutsideBorders ??
                       (_setOutsideBorders = new DelegateCommand(p => ApplyOutsideBorders(p)));
            }
        }

        public System.Windows.Input.ICommand SetInsideBorders
        {
            get
            {
                return _setInsideBorders ??
                       (_setInsideBorders =
                           new DelegateCommand(p => ApplyInsideBorders(p)));
            }
        }

        public System.Windows.Input.ICommand ClearBorders
        {
            get
            {
                return _clearBorders ??
                       (_clearBorders = new DelegateCommand(p => DoClearBorders(p)));
            }
        }

        /// <summary>
        /// Returns the template itself, not a copy. The commands call clone() on it for each edge
        /// instead of placing this instance on the table.
        /// </summary>
        public Border BorderToApply
        {
            get
            {
                return _currentBorderStyle;
            }
        }

        public DocumentThemeViewModel WordDocumentThemeViewModel
        {
            get { return _documentThemeViewModel; }
            set
            {
                _documentThemeViewModel = value;
                NotifyPropertyChanged("WordDocumentThemeViewModel");
            }
        }

        public TableBorderEditor Borders
        {
            get { return _borders; }
            set
            {
                // Only a different instance raises the notification. The commands always assign a
                // fresh editor from CloneBorders, so each command notifies.
                if (value != _borders)
                {
                    _borders = value;
                    NotifyPropertyChanged("Borders");
                }
            }
        }

        public System.Windows.Media.Color BorderColor
        {
            get
            {
                // The template's edit colour is translated using the current document theme. The
                // setter does nothing, so the colour changes only through BorderColorItem.
                return ColorPropertyViewModel.TranslateEditColorToColor(_currentBorderStyle.getColor(),
                    WordDocumentThemeViewModel.Theme);
            }
            set
            {
            }
        }

        public ColorItem BorderColorItem
        {
            get { return ColorPropertyViewModel.TranslateEditColorToWordColorItem(_currentBorderStyle.getColor(), WordDocumentThemeViewModel.Theme);}
            set
            {
                // A null selection is ignored and leaves the template colour unchanged.
                if (value == null)
                {
                    return;
                }
                // Three cases: the automatic colour stores a default EditColor; a theme colour
                // item stores its ThemeColor; any other item stores its colour converted by
                // ColorToInt.
                if (value.Color == ColorPropertyViewModel.AutomaticColor)
                {
                    _currentBorderStyle.setColor(new EditColor());
                }
                else if (value is WordColorItem)
                {
                    _currentBorderStyle.setColor((value as WordColorItem).ThemeColor);
                }
                else
                {
                    _currentBorderStyle.setColor(new EditColor(ColorPropertyViewModel.ColorToInt(value.Color)));    
                }
                
                // Raises notifications for the item, the template and the derived BorderColor, so
                // every bound view re-reads the colour.
                NotifyPropertyChanged("BorderColorItem");
                NotifyPropertyChanged("BorderToApply");
                NotifyPropertyChanged("BorderColor");
                
            }
        }

        public bool ShadeColorDidChange { get; private set; }

        public System.Windows.Media.Color ShadeColor
        {
            get
            {
                return _shadeColor;
            }
            set
            {
                _shadeColor = value;
                // Any assignment sets the flag, even one that repeats the current colour. Nothing
                // in this class clears the flag after construction.
                ShadeColorDidChange = true;
                NotifyPropertyChanged("ShadeColor");
                NotifyPropertyChanged("Background");
            }
        }

        public ColorItem ShadeColorItem
        {
            get { return _shadeColorItem; }
            set 
            { 
                _shadeColorItem = value;
                // The item's colour goes straight into the field, bypassing the ShadeColor setter,
                // so this setter sets the flag and raises all three notifications itself.
                _shadeColor = value.Color;
                ShadeColorDidChange = true;
                NotifyPropertyChanged("ShadeColorItem");
                NotifyPropertyChanged("ShadeColor");
                NotifyPropertyChanged("Background");
            }
        }

        public System.Windows.Media.Brush Background
        {
            get
            {
                // A new brush is built from the current shade colour on every read.
                return new SolidColorBrush(ShadeColor);
            }
        }
        
        public List<LineStyleItem> LineStyles
        {
            get { return _lineStyles; }
            private set
            {
                if (value != _lineStyles)
                {
                    _lineStyles = value;
                    NotifyPropertyChanged("LineStyles");
                }
            }
        }

        public LineStyleItem SelectedLineStyleItem
        {
            get { return _selectedLineStyleItem;}
            set
            {
                // Setting null records the selection but leaves the template's style and size
                // unchanged.
                if (_selectedLineStyleItem != value)
                {
                    _selectedLineStyleItem = value;
                    if ( value != null )
                    {
                        _currentBorderStyle.setStyle(_selectedLineStyleItem.LineStyle);
                        _currentBorderStyle.setSize(_selectedLineStyleItem.LineWeight);
                        NotifyPropertyChanged("BorderToApply");
                    }
                    NotifyPropertyChanged("SelectedLineStyleItem");
                }
            }
        }

        /// <summary>
        /// Returns an editor with default values when Borders is null. Otherwise the two capability
        /// flags and all six edge fields are copied by assignment; the edge values are not cloned.
        /// </summary>
        private TableBorderEditor CloneBorders()
        {
            TableBorderEditor newBorders = new TableBorderEditor();

            if (Borders != null)
            {
                newBorders.canHaveHorInside = Borders.canHaveHorInside;
                newBorders.canHaveVertInside = Borders.canHaveVertInside;
                newBorders.leftBorder = Borders.leftBorder;
                newBorders.rightBorder = Borders.rightBorder;
                newBorders.bottomBorder = Borders.bottomBorder;
                newBorders.topBorder = Borders.topBorder;
                newBorders.innerHorizontalBorder = Borders.innerHorizontalBorder;
                newBorders.innerVerticalBorder = Borders.innerVerticalBorder;
            }

            return newBorders;
        }

        private void ApplyInsideBorders(object p)
        {
            TableBorderEditor newBorders = CloneBorders();

            // Each inner edge is set only if the table supports it, and each one receives its own
            // clone of the template.
            if (newBorders.canHaveHorInside)
            {
                newBorders.innerHorizontalBorder.setValue(BorderToApply.clone());
            }

            if (newBorders.canHaveVertInside)
            {
                newBorders.innerVerticalBorder.setValue(BorderToApply.clone());
            }

            // Assigning the new editor raises the Borders notification, which is how the change
            // reaches the view.
            Borders = newBorders;

            NotifyPropertyChanged("IsInsideBorders");
            NotifyPropertyChanged("IsNoBorders");
            NotifyPropertyChanged("IsOutsideBorders");

        }

        private void DoClearBorders(object p)
        {
            TableBorderEditor newBorders = CloneBorders();

            // Clearing is done on the copy, and the result replaces Borders in the next step.
            newBorders.clearBorders();            

            Borders = newBorders;

            NotifyPropertyChanged("IsInsideBorders");
            NotifyPropertyChanged("IsNoBorders");
            NotifyPropertyChanged("IsOutsideBorders");
        }

        private void ApplyOutsideBorders(object p)
        {
            TableBorderEditor newBorders = CloneBorders();
            
            // All four outer edges receive the template, regardless of the inner-edge flags.
            newBorders.topBorder.setValue(BorderToApply.clone());
            newBorders.bottomBorder.setValue(BorderToApply.clone());
            newBorders.leftBorder.setValue(BorderToApply.clone());
            newBorders.rightBorder.setValue(BorderToApply.clone());

            
            Borders = newBorders;

            NotifyPropertyChanged("IsInsideBorders");
            NotifyPropertyChanged("IsNoBorders");
            NotifyPropertyChanged("IsOutsideBorders");
        }
    }
}
