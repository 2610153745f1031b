/*
 * Flattens the items source into cached sections and a list of (section, row) positions. Both are
 * built lazily on the first read of Sections or Positions. Invalidate throws them away when the
 * items source is set, when the source collection changes, or when an observed section's items
 * change. ItemCount, GetItem and GetItemViewType each map a position through Positions to the
 * header, footer or item method. While building, the adapter subscribes to any section Items that
 * raise CollectionChanged; invalidating unsubscribes them, and the next build subscribes again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform.Core;
using QuasaDex.Core.Core;

namespace QuasaDex.Core.Droid
{
	#region NMBaseRecyclerViewAdapter
	/// <summary>
	/// Recycler adapter over sections: when the items source holds INMSectionViewItem sections, each
	/// section gives a header row (if it has a header), its item rows and a footer row (if it has a
	/// footer); any other items source is one section of item rows. The view type of a row is the
	/// layout resource id it is inflated from, bound to the row's item.
	/// </summary>
	public abstract class NMBaseRecyclerViewAdapter : MvxRecyclerAdapter
	{
		/// <summary>
		/// Stored in Positions in place of an item index; negative so they never clash with item
		/// rows, which start at 0.
		/// </summary>
		private const int HeaderRow = -1;
		private const int FooterRow = -2;

		/// <summary>
		/// Null means stale; the next read of Sections or Positions rebuilds both together.
		/// </summary>
		private List<Section> _sections;
		/// <summary>
		/// One entry per adapter position, in display order: section 0 with a header and 2 items,
		/// then section 1 with 2 items and a footer, gives (0,-1),(0,0),(0,1),(1,0),(1,1),(1,-2).
		/// </summary>
		private List<(int Section, int Row)> _positions;
		/// <summary>
		/// Every subscription made by the last build, kept so Invalidate can remove them all.
		/// </summary>
		private readonly List<INotifyCollectionChanged> _observedSections = new List<INotifyCollectionChanged>();

		#region Row view types
		/// <summary>
		/// The returned layout resource id comes back to InflateViewForHolder as viewType.
		/// </summary>
		protected abstract int GetItemViewTypeForSectionAndRow(int section, int row);

		/// <summary>
		/// A header row is added for every non-null Header, so a subclass whose sections have
		/// headers must override this.
		/// </summary>
		protected virtual int GetItemViewTypeForSectionHeader(int section)
		{
			throw new NotSupportedException(GetType().Name + " has no layout for section headers");
		}

		protected virtual int GetItemViewTypeForSectionFooter(int section)
		{
			throw new NotSupportedException(GetType().Name + " has no layout for section footers");
		}
		#endregion

		#region Items
		protected object GetItemForSectionHeader(int section) => Sections[section].Header;

		protected object GetItemForSectionFooter(int section) => Sections[section].Footer;

		/// <summary>
		/// Row indexes into the list copied at build time, not into the section's live collection.
		/// </summary>
		protected object GetItemForSectionAndRow(int section, int row) => Sections[section].Items[row];

		/// <summary>
		/// False for a position outside the rows; a header or footer row has row index -1.
		/// </summary>
		public bool TryGetSectionAndRowForAdapterPosition(int position, out int section, out bool isSectionHeader, out int row, out bool isSectionFooter)
		{
			// Out-of-range positions give false and section -1 instead of throwing, unlike
			// GetItem.
			var exists = position >= 0 && position < Positions.Count;
			var (sectionIndex, rowIndex) = exists ? Positions[position] : (-1, -1);
			section = sectionIndex;
			isSectionHeader = rowIndex == HeaderRow;
			isSectionFooter = rowIndex == FooterRow;
			// Both markers come out as row -1; the two flags tell a header from a footer.
			row = rowIndex < 0 ? -1 : rowIndex;
			return exists;
		}
		#endregion

		#region MvxRecyclerAdapter
		public override IEnumerable ItemsSource
		{
			get => base.ItemsSource;
			// Drops the cached positions and the old section subscriptions before the base takes
			// the new source, so the next read rebuilds from it.
			set
			{
				Invalidate();
				base.ItemsSource = value;
			}
		}

		/// <summary>
		/// Clears the cache before the base notifies the view, so the counts the view reads
		/// afterwards are rebuilt.
		/// </summary>
		protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Invalidate();
			base.OnItemsSourceCollectionChanged(sender, e);
		}

		public override int ItemCount => Positions.Count;

		public override object GetItem(int viewPosition)
		{
			var (section, row) = Positions[viewPosition];
			switch (row)
			{
				case HeaderRow:
					return GetItemForSectionHeader(section);
				case FooterRow:
					return GetItemForSectionFooter(section);
				default:
					return GetItemForSectionAndRow(section, row);
			}
		}

		public override int GetItemViewType(int position)
		{
			var (section, row) = Positions[position];
			switch (row)
			{
				case HeaderRow:
					return GetItemViewTypeForSectionHeader(section);
				case FooterRow:
					return GetItemViewTypeForSectionFooter(section);
				default:
					return GetItemViewTypeForSectionAndRow(section, row);
			}
		}

		/// <summary>
		/// viewType is already a layout id, so it is inflated directly; attachToRoot is false
		/// because the RecyclerView attaches the row itself.
		/// </summary>
		protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
		{
			return bindingContext.BindingInflate(viewType, parent, false);
		}
		#endregion

		#region Sections
		/// <summary>
		/// Build-time copy of one section: Header and Footer as given, and Items copied into a list
		/// (an empty list when the section's Items is null).
		/// </summary>
		private class Section
		{
			public object Header;
			public IList<object> Items;
			public object Footer;
		}

		private List<Section> Sections
		{
			get
			{
				if (_sections == null)
					BuildSections();
				return _sections;
			}
		}

		private List<(int Section, int Row)> Positions
		{
			get
			{
				if (_positions == null)
					BuildSections();
				return _positions;
			}
		}

		private void BuildSections()
		{
			// A null source counts as empty; an empty list falls to the single-section branch,
			// giving one section with no rows and an ItemCount of 0.
			var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
			// Sectioned mode only when every item is an INMSectionViewItem; a single item of
			// another type turns the whole source into one flat section whose rows are the source
			// items themselves.
			_sections = items.Count > 0 && items.All(i => i is INMSectionViewItem)
				? items.Cast<INMSectionViewItem>().Select(s =>
				{
					if (s.Items is INotifyCollectionChanged observable)
					{
						observable.CollectionChanged += OnSectionCollectionChanged;
						_observedSections.Add(observable);
					}
					return new Section { Header = s.Header, Items = s.Items?.Cast<object>().ToList() ?? new List<object>(), Footer = s.Footer };
				}).ToList()
				: new List<Section> { new Section { Items = items } };

			_positions = new List<(int, int)>();
			for (var section = 0; section < _sections.Count; section++)
			{
				if (_sections[section].Header != null)
					_positions.Add((section, HeaderRow));
				_positions.AddRange(Enumerable.Range(0, _sections[section].Items.Count).Select(row => (section, row)));
				if (_sections[section].Footer != null)
					_positions.Add((section, FooterRow));
			}
		}

		/// <summary>
		/// Unsubscribes before clearing, so a later change in an old section's collection no longer
		/// resets the adapter.
		/// </summary>
		private void Invalidate()
		{
			foreach (var observable in _observedSections)
				observable.CollectionChanged -= OnSectionCollectionChanged;
			_observedSections.Clear();
			_sections = null;
			_positions = null;
		}

		/// <summary>
		/// The cache is dropped on the calling thread, while NotifyDataSetChanged is run through
		/// MvxMainThread.Run.
		/// </summary>
		private void OnSectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Invalidate();
			MvxMainThread.Run(NotifyDataSetChanged);
		}
		#endregion
	}
	#endregion
}
