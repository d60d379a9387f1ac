/*
 * Offers a choice of number style for captions. The constructor builds the choices from the
 * default list styles, drops the NONE format, and preselects the entry whose format equals the
 * current one. If no entry matches, for example when current is NONE, Find returns null and
 * nothing is selected.
 */
using System.Collections.Generic;
using System.Linq;
using MiraLor;
using quarefen.wordbe;

namespace WordApp.DocProperties
{
    public class CaptionNumberingViewModel : ViewModelBase
    {
        public CaptionNumberingViewModel(NumberFormatProperty current)
        {
            InitNumberStyles();
            // Must run after InitNumberStyles, because Find searches the list that method assigns.
            SelectedNumberStyle = NumberStyles.Find(x => { return x.Style == current; });
        }

        private void InitNumberStyles()
        {
            // Each default entry pairs a number format (first) with its display text (second).
            var tempList = ListDefinitions.getDefaultListStyles().ToList();

            // Removes only the first NONE entry. If none exists, nothing is removed.
            tempList.Remove(tempList.Find(x => x.first == NumberFormatProperty.NONE));

            var list = tempList.Select(x => new NumberStyle(x.first, x.second)).ToList();

            NumberStyles = list;
        }

        private NumberStyle _selectedStyle;
        public NumberStyle SelectedNumberStyle
        {
            get { return _selectedStyle; }
            set { SetProperty(ref _selectedStyle, value); }
        }

        private List<NumberStyle> _numberStyles;
        public List<NumberStyle> NumberStyles
        {
            get { return _numberStyles; }
            set { SetProperty(ref _numberStyles, value); }
        }
    }

    /// <summary>
    /// Immutable pair of a number format and its display text, used as a list item.
    /// </summary>
    public class NumberStyle
    {
        public NumberStyle(NumberFormatProperty style, string text)
        {
            this.Style = style;
            this.Text = text;
        }
        public NumberFormatProperty Style { get; private set; }
        public string Text { get; private set; }
    }
}
