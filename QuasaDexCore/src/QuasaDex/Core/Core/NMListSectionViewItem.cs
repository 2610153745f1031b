/*
 * Section types whose rows are the collection itself, so adding or removing rows raises
 * ObservableCollection change notifications. The header and footer are plain properties kept
 * alongside the rows. The two-parameter form fixes the footer type to object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuasaDex.Core.Core
{
	#region NMListSectionViewItem<TItem, THeader, TFooter>
	public class NMListSectionViewItem<TItem, THeader, TFooter> : ObservableCollection<TItem>, INMSectionViewItem
	{
		#region Constructors
		public NMListSectionViewItem()
		{
		}

		/// <summary>
		/// The given items are copied into the collection when it is constructed.
		/// </summary>
		public NMListSectionViewItem(IEnumerable<TItem> items) : base(items)
		{
		}
		#endregion

		#region Properties
		public THeader Header { get; set; }
		public TFooter Footer { get; set; }
		#endregion

		#region INMSectionViewItem
		object INMSectionViewItem.Header => Header;
		/// <summary>
		/// Returns this, so the section enumerates its own rows.
		/// </summary>
		IEnumerable INMSectionViewItem.Items => this;
		object INMSectionViewItem.Footer => Footer;
		#endregion
	}
	#endregion

	#region NMListSectionViewItem<TItem, THeader>
	public class NMListSectionViewItem<TItem, THeader> : NMListSectionViewItem<TItem, THeader, object>
	{
		#region Constructors
		public NMListSectionViewItem()
		{
		}

		public NMListSectionViewItem(IEnumerable<TItem> items) : base(items)
		{
		}
		#endregion
	}
	#endregion
}
