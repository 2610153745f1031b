using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuasaDex.Core.Core
{
	#region NMSectionViewItem<TItem, THeader, TFooter>
	/// <summary>
	/// Section whose rows are held in Items; an observable Items list lets a list show rows added
	/// or removed later.
	/// </summary>
	public class NMSectionViewItem<TItem, THeader, TFooter> : INMSectionViewItem
	{
		#region Properties
		public THeader Header { get; set; }
		public IList<TItem> Items { get; set; } = new ObservableCollection<TItem>();
		public TFooter Footer { get; set; }
		#endregion

		#region INMSectionViewItem
		object INMSectionViewItem.Header => Header;
		IEnumerable INMSectionViewItem.Items => Items;
		object INMSectionViewItem.Footer => Footer;
		#endregion
	}
	#endregion
}
