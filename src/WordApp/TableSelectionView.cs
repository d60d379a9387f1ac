/*
 * Mirrors the bound TableSelectionInfos collection into VisibleTableSelectionInfos, the list the
 * view shows. Assigning a new collection copies it and subscribes to its changes; adds and removes
 * are then replayed on the copy, and a reset clears it. SelectedInfo, which a segment sets during
 * a mouse gesture, is exempt from both adds and removes. A delegate under the pointer therefore
 * keeps a single visible entry while the source is refreshed.
 */
using CommonServiceLocator;
using DocumentFormat.OpenXml.Office2021.PowerPoint.Comment;
using MiraLor.Utils;
using MiraLor.ViewModels;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using WordApp.Utils;

namespace WordApp
{
    /*
     * Attaches a collection of TableSelection and TableMove ViewModels to the PageView
     */

    public class TableSelectionView : Control
    {
        /// <summary>
        /// The displayed copy, which can differ from the source around SelectedInfo.
        /// </summary>
        public ObservableCollection<ITableSelectionAndMoveDelegate> VisibleTableSelectionInfos { get; set; }

        public static readonly DependencyProperty TableSelectionInfoProperty;

        static TableSelectionView()
        {
            TableSelectionInfoProperty = DependencyProperty.Register("TableSelectionInfos", typeof(ObservableCollection<ITableSelectionAndMoveDelegate>),
                typeof(TableSelectionView), new PropertyMetadata(TableSelectionInfosChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TableSelectionView), new FrameworkPropertyMetadata(typeof(TableSelectionView)));
        }

        public ObservableCollection<ITableSelectionAndMoveDelegate> TableSelectionInfos
        {
            get { return GetValue(TableSelectionInfoProperty) as ObservableCollection<ITableSelectionAndMoveDelegate>; }
            set { SetValue(TableSelectionInfoProperty, value); }
        }

        private static void TableSelectionInfosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var that = d as TableSelectionView;
            var oc = e.NewValue as ObservableCollection<ITableSelectionAndMoveDelegate>;

            // A null new value leaves VisibleTableSelectionInfos unchanged.
            if (oc != null)
            {
                NotifyCollectionChangedEventHandler ncceh =
                    (obj, target) =>
                    {
                        that.OnCollectionChanged(obj, target);
                    };

                oc.CollectionChanged += ncceh;
                that.VisibleTableSelectionInfos = new ObservableCollection<ITableSelectionAndMoveDelegate>(oc);
            }
        }

        /// <summary>
        /// TableSegmentView sets this on mouse-down and clears it on mouse-up.
        /// </summary>
        public ITableSelectionAndMoveDelegate SelectedInfo { get; set; }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var removedItems = e.OldItems;
                // Removed items are dropped from view, except SelectedInfo, which stays visible
                // through the refresh.
                VisibleTableSelectionInfos.RemoveAll(x => removedItems.Contains(x) && x != SelectedInfo);
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var s = e.NewItems.Cast<ITableSelectionAndMoveDelegate>().ToList();
                // Removing SelectedInfo avoids adding a second entry for a delegate that was kept
                // visible during the removal.
                s.Remove(SelectedInfo);
                VisibleTableSelectionInfos.AddRange(s);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Null-conditional because no collection may have been assigned yet; a reset also
                // forgets the gesture's SelectedInfo.
                VisibleTableSelectionInfos?.Clear();
                SelectedInfo = null;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Create an automation peer for the TableSelectionView control (CASHOEXT-851)
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
