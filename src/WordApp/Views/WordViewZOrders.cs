/*
 * Shared z-order values that rank the word view's layers as integers from 0 to 9.
 */
namespace WordApp.Views
{
    public class WordViewZOrders 
    {
        public static int PageZOrder = 0;
        public static int TextEditControlZOrder = 1;
        public static int TextSelectControlZOrder = 2;
        public static int SelectedRulerZOrder = 3;
        public static int SubdocumentEditZOrder = 4;
        public static int TableSelectControlZOrder = 5;
        public static int AutoCorrectZOrder = 6;
        public static int EditGraphicZOrder = 7;
        /// <summary>
        /// It takes EditGraphicZOrder's value (7) when the type initializes, so later changes to
        /// EditGraphicZOrder do not carry over.
        /// </summary>
        public static int LinkedTextBoxesEditZOrder = EditGraphicZOrder;
        public static int InsertGraphicZOrder = 8;
        public static int HeaderFooterResizeZOrder = 9;
    }
}
