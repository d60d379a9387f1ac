/*
 * Wraps a table style library object as a collection of preview items and chooses built-in or
 * custom styles by a flag fixed at construction. Items are built on each index read from the
 * style's preview bitmap and name. Equality and hashing use the name only, so a newly built item
 * matches a stored selection with the same name. Update raises Reset so bound lists enumerate
 * again. The set view model holds a named collection and the selected item, and raises
 * SelectedStyleChanged for non-null selections made through its property.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media.Imaging;

using quarefen.wordbe;

using MiraLor;
using MiraLor.Utils;

namespace WordApp
{
    public class TableStylesCollectionItem
    {
        public TableStylesCollectionItem(int id, BitmapSource bitmap, string name)
        {
            Id = id;
            Bitmap = bitmap;
            Name = name;
            // AutomationId is the name with its spaces removed, e.g. "Grid Table 1" becomes
            // "GridTable1"; name must not be null.
            AutomationId = name.Replace(" ", "");
        }

        public int Id
        {
            get; set;
        }

        public BitmapSource Bitmap
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        public string AutomationId
        {
            get; set;
        }

        public override bool Equals(object obj)
        {
            // Items are equal when their names match exactly (ordinal, case-sensitive); Id and
            // bitmap are ignored.
            return obj is TableStylesCollectionItem Item ? Name.Equals(Item.Name) : false;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    public class TableStylesCollection : IEnumerable, INotifyCollectionChanged
    {
        WBETableStyles _styles;
        bool _customStyles;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TableStylesCollection(WBETableStyles tableStyles, bool customStyles)
        {
            _styles = tableStyles;
            _customStyles = customStyles;
        }

        /// <summary>
        /// Count and the indexer both branch on the same flag, so an index is meaningful only for
        /// the style list this collection was built for.
        /// </summary>
        public int Count
        {
            get
            {
                if (!_customStyles)
                {
                    return _styles.sizeBuiltInStyles();
                }
                else
                {
                    return _styles.sizeCustomStyles();
                }
            }
        }

        /// <summary>
        /// A new item is built on every read, fetching the preview from the library each time, so
        /// callers compare items by name, not by reference.
        /// </summary>
        public TableStylesCollectionItem this[int idx]
        {
            get
            {
                if (!_customStyles)
                {
                    return new TableStylesCollectionItem(idx, _styles.builtInStylePreview(idx), _styles.builtInStyleName(idx));
                }
                else
                {
                    return new TableStylesCollectionItem(idx, _styles.customStylePreview(idx), _styles.customStyleName(idx));
                }
            }
        }

        public Rect ThumbSize
        {
            get
            {
                // The preview cell size is divided by the DPI scale factor. Example: a 120×90 cell
                // at scale 1.5 gives an 80×60 rect.
                var lThumbSize = _styles.getPreviewCellSize();
                var cDPIScaleFactor = UIHelper.GetCurrentDPIScaleFactor();
                return new Rect(0, 0, lThumbSize.w() / cDPIScaleFactor, lThumbSize.h() / cDPIScaleFactor);
            }
        }

        public TableStyleInfo StyleInfo(int idx)
        {
            if (!_customStyles)
            {
                return _styles.builtInStyle(idx);
            }
            else
            {
                return _styles.customStyle(idx);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new TableStylesCollectionEnumerator(this);
        }

        /// <summary>
        /// Reset is the only action raised, so bound lists re-read Count and every item.
        /// </summary>
        public void Update()
        {
            if (CollectionChanged != null)
            {
                var lArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                CollectionChanged(this, lArgs);
            }

        }
    }

    /// <summary>
    /// The position starts before the first element. MoveNext advances first and then compares with
    /// the current Count, so a collection that shrinks during enumeration stops early.
    /// </summary>
    public class TableStylesCollectionEnumerator : IEnumerator
    {
        int position = -1;
        TableStylesCollection _collection;

        public TableStylesCollectionEnumerator(TableStylesCollection collection)
        {
            _collection = collection;
        }

        public object Current
        {
            get
            {
                return _collection[position];
            }
        }

        public bool MoveNext()
        {
            position++;
            return (position < _collection.Count);
        }

        public void Reset()
        {
            position = -1;
        }
    }

    public class TableStylesSetViewModel : ViewModelBase
    {
        public event Action SelectedStyleChanged;

        private string _name;
        private TableStylesCollection _styles;
        private TableStylesCollectionItem _selectedStyleItem;

        public TableStylesSetViewModel(string name, TableStylesCollection styles)
        {
            _name = name;
            _styles = styles;
        }

        public string Name
        {
            get { return _name; }
        }

        public Rect ThumbSize
        {
            get { return _styles.ThumbSize; }
        }

        public TableStylesCollection Styles
        {
            get { return _styles; }
        }

        public TableStylesCollectionItem SelectedStyleItem
        {
            get
            { return _selectedStyleItem; }
            set
            {
                // The callback passed to SetProperty raises SelectedStyleChanged only when the new
                // selection is non-null.
                this.SetProperty(ref _selectedStyleItem, value, () => {
                    if (this.SelectedStyleItem != null)
                    {
                        SelectedStyleChanged?.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// Sets the selection without the callback, so SelectedStyleChanged is not raised.
        /// </summary>
        public void SetSelection(TableStylesCollectionItem item)
        {
            SetProperty(ref _selectedStyleItem, item);
        }
    }
}
