using MiraLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using static WordApp.Views.ZoomableCanvas;

namespace WordApp.PageView
{
    /// <summary>
    /// This provides a test case for a list of many pages which extend
    /// the entire height of the visible canvas.  
    /// </summary>
    public class PagesTestModel : IList, ISpatialItemsSource
    {
        /// <summary>
        /// Two pages for each row -- one on the left, the second on the right.
        /// This is an array of 100 rectangles representing all of the test pages.
        /// </summary>
        Rect[] _pages = new Rect[100];

        /// <summary>
        /// Initialize the test patterns.
        /// </summary>
        public PagesTestModel()
        {
            this.generatePages();
        }

        /// <summary>
        /// The extent covers 50 rows of 110 units plus margins, since the last row ends at 10 +
        /// 49*110 + 100 = 5500.
        /// </summary>
        public Rect Extent => new Rect(0, 0, 200, 5620);

        private void generatePages()
        {
            // Each pass fills two slots, so the loop relies on the array length being even.
            for (int row = 0, i = 0; i < this._pages.Length; row++)
            {
                this._pages[i++] = new Rect(10, 10 + row*110, 70, 100);
                this._pages[i++] = new Rect(90, 25 + row*110, 100, 70);
            }
        }

        /// <summary>
        /// Returns page indexes for the rows that may intersect the rectangle, padded by an extra
        /// row below.
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> Query(Rect rectangle)
        {
            // Determine the top-most page to be returned...
            int top = (int) ((rectangle.Top - 10)/110);
            if (top < 0) top = 0;

            // Clamping to 49 keeps indexes at 99 or below, so the loop ends with the right-hand
            // page of the bottom row.
            int bottomRow = (int) ((rectangle.Bottom + 110)/110);
            if (bottomRow > 49) bottomRow = 49;

            for (int i = top*2; i < bottomRow*2 + 2; i++)
                yield return i;
        }

        public event EventHandler ExtentChanged
        {
            add { }
            remove { }
        }

        public event EventHandler QueryInvalidated
        {
            add { }
            remove { }
        }

        public CursorViewModel CursorViewModel { get; set; }

        int IList.Add(object value)
        {
            return 0;
        }

        void IList.Clear()
        {
        }

        bool IList.Contains(object value)
        {
            return false;
        }

        void ICollection.CopyTo(Array array, int index)
        {
        }

        int ICollection.Count
        {
            // The non-generic Count reports int.MaxValue, while the public Count reports 100.
            get { return int.MaxValue; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return this._pages.Length; }
            set { }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            yield break;
        }

        int IList.IndexOf(object value)
        {
            return 0;
        }

        void IList.Insert(int index, object value)
        {
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        public object this[int i]
        {
            get { return this._pages[i]; }
            set { }
        }

        void IList.Remove(object value)
        {
        }

        void IList.RemoveAt(int index)
        {
        }

        object ICollection.SyncRoot
        {
            get { return null; }
        }
    }
}
