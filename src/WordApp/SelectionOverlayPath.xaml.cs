/*
 * Draws the selection rectangles as a single Path. Whenever ItemsList is replaced, each
 * RectViewModel in it becomes a RectangleGeometry inside one GeometryGroup, and that group is
 * assigned to the path named selectionItems.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WordApp
{
	/// <summary>
	/// Interaction logic for SelectionOverlayPath.xaml
	/// </summary>
	public partial class SelectionOverlayPath : UserControl
	{
		#region ItemsList Property

		public IEnumerable ItemsList
		{
			get { return (IEnumerable)this.GetValue(ItemsListProperty); }
			set { this.SetValue(ItemsListProperty, value); }
		}
		
		/// <summary>
		/// The default list object is shared by every overlay that never sets ItemsList, because
		/// metadata defaults belong to the property, not the instance.
		/// </summary>
		public static readonly DependencyProperty ItemsListProperty =
			DependencyProperty.Register("ItemsList", typeof(IEnumerable), typeof(SelectionOverlayPath),
			new PropertyMetadata(new List<RectViewModel>(), ItemsListChanged));

		/// <summary>
		/// Runs only when the property value is replaced, not when items are added to the same
		/// collection. Items of other types are skipped, and if no item is a RectViewModel, Data
		/// ends up null, the same as for a null list.
		/// </summary>
		private static void ItemsListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var overlay = d as SelectionOverlayPath;
			if (overlay == null)
				return;

			if (overlay.ItemsList == null)
			{
				overlay.selectionItems.Data = null;
				return;
			}

			GeometryGroup geometryGroup = null;
			foreach (var item in overlay.ItemsList)
			{
				if (item is RectViewModel)
				{
					if(geometryGroup == null)
					{
						geometryGroup = new GeometryGroup();
						// Nonzero fills overlapping rectangles solidly, whereas EvenOdd would cut
						// holes where they overlap.
						geometryGroup.FillRule = System.Windows.Media.FillRule.Nonzero;
					}

					geometryGroup.Children.Add(
						new RectangleGeometry((item as RectViewModel).rect));
				}
			}
			overlay.selectionItems.Data = geometryGroup;
		}
		#endregion

		public SelectionOverlayPath()
		{
			this.InitializeComponent();
		}
	}
}
