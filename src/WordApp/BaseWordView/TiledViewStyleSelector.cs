/*
 * Chooses a WPF Style for each item in the tiled view by testing its view-model type. The styles
 * come from settable properties. The type checks run in a fixed order and the first match wins.
 * Any other item, null included, gets TileViewStyle.
 */
using System.Windows;
using System.Windows.Controls;
using OfficeSuite.Wpf.Controls.Rulers;
using WordApp.PageView;
using WordApp.SubDocumentViews;
using WordApp.ViewModels;

namespace WordApp.BaseWordView
{
    class TiledViewStyleSelector : StyleSelector
    {
        public Style TileViewStyle { get; set; }
        public Style CursorViewStyle { get; set; }
        public Style TouchSelectionViewStyle { get; set; }
        public Style SelectedGraphicViewStyle { get; set; }
        public Style SelectedTableBorderViewStyle { get; set; }
        public Style FreeHandDrawViewStyle { get; set; }
        public Style SubDocumentEditViewStyle { get; set; }
        public Style InsertShapeViewStyle { get; set; }
        public Style AutoCorrectViewStyle { get; set; }
        public Style LinkedTextBoxesHolderStyle { get; set; }
        public Style TableSelectionVMStyle { get; set; }
        public Style TableOfContentsHolderStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The order of these checks matters when an item's type derives from more than one
            // listed type: the earlier check decides.
            if (item is CursorViewModel)
                return CursorViewStyle;
            if (item is TouchSelectionViewModel)
                return TouchSelectionViewStyle;
            if (item is GraphicViewModel)
                return SelectedGraphicViewStyle;
            if (item is TableResizeViewModel)
                return SelectedTableBorderViewStyle;
            if (item is FreeHandDrawViewModel)
                return FreeHandDrawViewStyle;
            if (item is SubDocumentEditViewModel)
                return SubDocumentEditViewStyle;
            if (item is InsertShapeViewModel)
                return InsertShapeViewStyle;
            if (item is AutoCorrectViewModel)
                return AutoCorrectViewStyle;
            if (item is WordLinkedTextBoxesHolderModel)
                return LinkedTextBoxesHolderStyle;
            if (item is TableSelectionInfoViewModel)
                return TableSelectionVMStyle;
            if(item is TableOfContentsViewHolderModel)
                return TableOfContentsHolderStyle;
            // Fallback for an unmatched or null item. If the chosen property was never set, null
            // is returned, and WPF then applies no style from this selector.
            return TileViewStyle;
        }
    }
}
