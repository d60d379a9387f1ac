/*
 * Builds style lists for a sidebar from the document's style table and keeps the selected entry in
 * step with the style at the caret. Each visible style becomes an item in the full list, and
 * quick-format styles also become gallery items. Items compare by value, so rebuilt lists replace
 * the old ones only when their contents differ. Choosing a style raises ChangeStyle with its id
 * and rebuilds the lists, while UpdateSelectedStyle resolves the current id from the stored
 * paragraph and span styles. A shared _applyingStyle flag blocks re-entry between these two paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Prism.Mvvm;
using System.Windows;
using WordApp.DocProperties;
using quarefen.wordbe;
using Color = System.Windows.Media.Color;
using System.Windows.Input;
using WordApp.ViewModels.Mouse;
using MiraLor;

namespace WordApp
{
    /// <summary>
    /// Wraps a command argument to mark the style change as forced, so it is applied even when its
    /// id equals the current selection.
    /// </summary>
    public class ForceStyleChangedCommandParameterWrapper
    {
        public object OriginalCommandParameter { get; set; }

        public ForceStyleChangedCommandParameterWrapper(object originalCommandParameter)
        {
            OriginalCommandParameter = originalCommandParameter;
        }
    }

    public class StyleListItem : BindableBase, IEquatable<StyleListItem>
    {
        private static FontSizeConverter fontSizeConverter;
        private string _styleName;
        private string _paragraphStyle;

        public StyleListItem(DocumentStyleInfo styleInfo)
        {
            StyleId = styleInfo._styleId;
            StyleName = styleInfo.name;
            FontName = styleInfo.fontName;
            // An empty or null font name falls back to a fixed default.
            if (string.IsNullOrEmpty(FontName))
                FontName = "Calibri";

            // The size text gets a pt suffix so the converter parses it as points, and the result
            // is then halved. For example, a stored 24 becomes "24pt", converts to 32
            // device-independent units, and ends as 16.
            string fSize = styleInfo.fontSize.ToString() + "pt";
            object size = FontSizeConverter.ConvertFromString(fSize);
            // If the converter returns anything other than a double, FontSize stays at 0.
            if (size != null && size is double)
            {
                FontSize = (float)(double)size;
                FontSize /= 2f;
            }

            FontWeight = styleInfo.bold ? FontWeights.Bold : FontWeights.Normal;
            FontStyle = styleInfo.italic ? FontStyles.Italic : FontStyles.Normal;
            
            // Both 0 and -1 fall back to black; any other value is converted as an unsigned color.
            if (styleInfo.color == 0 || styleInfo.color == -1)
            {
                Foreground = new SolidColorBrush(Colors.Black);
            }
            else
            {
                Color fColor = ColorPropertyViewModel.ColorFromInt((uint)styleInfo.color);
                Foreground = new SolidColorBrush(fColor);
            }
            ParagraphStyle = GetStyleSymbol(styleInfo);
        }

        public StyleListItem() { }

        /// <summary>
        /// Created on first use and shared by all items.
        /// </summary>
        private static FontSizeConverter FontSizeConverter
        {
            get
            {
                if (fontSizeConverter == null)
                    fontSizeConverter = new FontSizeConverter();

                return fontSizeConverter;
            }
        }

        public string StyleName 
        {
            get { return _styleName; }
            set 
            { 
                _styleName = value;
                RaisePropertyChanged("StyleName");
            }
        }

        public string FontName { get; set; }

        public string ParagraphStyle 
        {
            get { return _paragraphStyle; }
            set
            {
                _paragraphStyle = value;
                RaisePropertyChanged("ParagraphStyle");
            }
        }

        public float FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public FontStyle FontStyle { get; set; }
        public SolidColorBrush Foreground { get; set; }
        public int StyleId { get; set; }
        public int GroupId { get; set; }

        public static string GetStyleSymbol(DocumentStyleInfo styleInfo)
        {
            string symbol = string.Empty;

            // A linked style gets both marks. Otherwise a paragraph style gives the pilcrow, a
            // span style gives "a", both give "¶a", and neither leaves the empty string.
            if (styleInfo.linkedStyle)
            {
                symbol = "¶a";
            }
            else
            {
                if (styleInfo.paragraphStyle)
                    symbol += "¶";
                if (styleInfo.spanStyle)
                    symbol += "a";
            }

            return symbol;
        }

        public override bool Equals(object obj)
        {                       
            var o1 = obj as StyleListItem;
            return o1 != null && Equals(o1);
        }

        public override int GetHashCode()
        {            
            return AsTuple.GetHashCode();
        }

        /// <summary>
        /// Compares every displayed field plus id and group. A null other yields false, because the
        /// tuple never equals null.
        /// </summary>
        public bool Equals(StyleListItem other) => AsTuple.Equals(other?.AsTuple);

        /// <summary>
        /// The brush is reduced to its color and opacity, so two separately created brushes with
        /// the same color compare equal.
        /// </summary>
        private (string StyleName, string FontName, string ParagraphStyle, float FontSize, FontWeight FontWeight, FontStyle FontStyle, Color? ForegroundColor, (double? Opacity, int StyleId, int GroupId) opacity) AsTuple =>
            (StyleName, FontName, ParagraphStyle, FontSize, FontWeight, FontStyle, Foreground?.Color, (Foreground?.Opacity, StyleId, GroupId));

    }

    public class StyleListViewModel : ViewModelBase
    {
        const string ShowAllStyles = "MoreStylesSidebar_ShowAllStyles";
        const string InUse = "MoreStylesSidebar_InUse";
        const string InCurrentDocument = "MoreStylesSidebar_InCurrentDocument";

        private WBEWordDocument _document;
        private BindingList<StyleListItem> _galleryStyleItems;
        private BindingList<StyleListItem> _allStyleItems;
        public event Action<int> ChangeStyle;
        private IStyleProperty _paragraphStyle;
        private IStyleProperty _spanStyle;

        private WBEDocumentStyles _docStyles;
        private int _selectedStyleId;
        private StyleListItem _selectedItem;
        private StyleGroups _styleGroup;

        private WordDocumentViewModel WordDocumentViewModel { get; }

        public bool EditFunctionsEnabled => WordDocumentViewModel.EditFunctionsEnabled;

        /// <summary>
        /// These three fixed key strings are the filter choices; the selection starts at the first.
        /// </summary>
        public List<string> FilterComboBoxValuesList { get; } = new List<string>() { ShowAllStyles, InUse, InCurrentDocument };
        private string _filterComboBoxSelectedValue = ShowAllStyles;


        public StyleListViewModel(WBEWordDocument document)
        {
            _document = document;

            WordDocumentViewModel = App.GetWordDocument();
            InitStyleItems();
        }

        public void InitStyleItems()
        {
            // Until the document reports a successful load, nothing is rebuilt and the existing
            // lists stay as they were.
            if (!_document.isLoadedOk())
                return;

            // The previous style table is disposed before a new one is fetched; GetCurrentStyle
            // reads whichever table is current.
            _docStyles?.Dispose();
            _docStyles = _document.getDocumentStyles();

            BindingList<StyleListItem> galleryStyles = new BindingList<StyleListItem>();
            BindingList<StyleListItem> allStyles = new BindingList<StyleListItem>();
            for (int i = 0; i < _docStyles.styleInfoCount(); i++)
            {
                    DocumentStyleInfo styleInfo = _docStyles.styleInfo(i);

                    // Hidden styles are skipped. Each visible style gets its own item in the full
                    // list, and quick-format styles get a separate instance in the gallery.
                    if (!styleInfo.isHidden)
                    {
                        if (styleInfo.isQFormat)
                        {
                            StyleListItem item = new StyleListItem(styleInfo);
                            galleryStyles.Add(item);
                        }

                        StyleListItem allStyleItem = new StyleListItem(styleInfo);
                        
                        allStyles.Add(allStyleItem);
                    }
            }

            GalleryStyleItems = galleryStyles;
            AllStyleItems = allStyles;

            // Re-resolves the stored paragraph and span styles against the new table. This does
            // nothing until UpdateSelectedStyle has received both at least once.
            UpdateSelectedStyle(_paragraphStyle, _spanStyle);
        }

        private bool _applyingStyle;
        public void UpdateSelectedStyle(IStyleProperty paragraphStyle, IStyleProperty spanStyle)
        {
            // Returns early when either style is missing or a style change is in progress, so the
            // rebuild inside OnChangeStyleExecuted does not reselect here.
            if (paragraphStyle == null || spanStyle == null || _applyingStyle)
            {
                return;
            }
            _applyingStyle = true;

            _paragraphStyle = paragraphStyle;
            _spanStyle = spanStyle;
            int styleID = GetCurrentStyle();
            
            _selectedStyleId = styleID;

            // Writes the field, not the property, so the setter's command does not run and no
            // style is pushed back to the document. The result is null when no item has the id,
            // for example -1.
            _selectedItem = AllStyleItems?.FirstOrDefault(x => x.StyleId == styleID);
            NotifyPropertyChanged(nameof(SelectedItemStyle));

            _applyingStyle = false;
        }
        public StyleListItem SelectedItemStyle
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // The callback passed to SetProperty executes the select command with the new
                // item, which applies the style through OnChangeStyleExecuted.
                SetProperty(ref _selectedItem, value, () =>
                {
                    SelectStyleCommand?.Execute(_selectedItem);
                });
            }
        }


        public ICommand SelectStyleCommand
        {
            get
            {
                // A new command instance is created on every read of this property.
                return new MouseCommandCancelingDelegateCommand(arg =>
                {
                    OnChangeStyleExecuted(arg);
                });
            }
        }

        public StyleGroups StyleGroup
        {
            get
            {
                return _styleGroup;
            }
            set
            {
                if (_styleGroup != value)
                {
                    _styleGroup = value;
                    NotifyPropertyChanged("StyleGroup");
                    InitStyleItems();
                }
            }
        }

        public BindingList<StyleListItem> GalleryStyleItems
        {
            get
            {
                return _galleryStyleItems;
            }
            set
            {
                // SequenceEqual uses StyleListItem value equality, so a rebuilt list with
                // identical contents keeps the old instance and raises no change notification.
                if (_galleryStyleItems == null || !_galleryStyleItems.SequenceEqual(value))
                {
                    _galleryStyleItems = value;
                    NotifyPropertyChanged("GalleryStyleItems");
                }
            }
        }

        public BindingList<StyleListItem> AllStyleItems
        {
            get
            {
                return _allStyleItems;
            }
            set
            {
                if (_allStyleItems == null || !_allStyleItems.SequenceEqual(value))
                {
                    _allStyleItems = value;
                    NotifyPropertyChanged("AllStyleItems");
                }
            }
        }

        /// <summary>
        /// Returns -1 when either style is missing or no table is loaded; otherwise the table
        /// resolves the id from the span and paragraph style ids.
        /// </summary>
        public int GetCurrentStyle()
        {
            if (_paragraphStyle != null && _spanStyle != null)
            {
                if (_docStyles == null)
                    return -1;

                return _docStyles.getSelectedStyleId(_spanStyle.GetStyleID(), _paragraphStyle.GetStyleID());
            }

            return -1;
        }

        /// <summary>
        /// A plain item applies its id, and a wrapped argument is unwrapped and re-dispatched with
        /// forced set; any other argument type is ignored.
        /// </summary>
        private void OnChangeStyleExecuted(object style, bool forced = false)
        {
            if (style is StyleListItem styleListItem)
            {
                OnChangeStyleExecuted(styleListItem.StyleId, forced);
            }
            else if (style is ForceStyleChangedCommandParameterWrapper forced_wrapper)
            {
                OnChangeStyleExecuted(forced_wrapper.OriginalCommandParameter, true);
            }
        }

        private void OnChangeStyleExecuted(int styleId, bool forced = false)
        {
            if (_applyingStyle)
            {
                return;
            }

            _applyingStyle = true;

            // Skips when the id already matches, unless forced. For example, selecting id 5 twice
            // raises ChangeStyle only once.
            if (_selectedStyleId != styleId || forced)
            {
                ChangeStyle?.Invoke(styleId);


                _selectedStyleId = styleId;


                // The guard is still set here, so the UpdateSelectedStyle call inside
                // InitStyleItems returns without changing the selection.
                InitStyleItems();
            }

            _applyingStyle = false;
        }

		public string FilterComboBoxSelectedValue
		{
			get => _filterComboBoxSelectedValue;
			set
			{
				_filterComboBoxSelectedValue = value;
                NotifyPropertyChanged(nameof(FilterComboBoxSelectedValue));
			}
		}
    }
}
