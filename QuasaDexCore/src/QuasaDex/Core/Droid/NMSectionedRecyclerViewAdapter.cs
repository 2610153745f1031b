/*
 * Sectioned adapter base that makes the header layout mandatory: subclasses must implement
 * GetItemViewTypeForSectionHeader.
 */
using QuasaDex.Core.Core;

namespace QuasaDex.Core.Droid
{
	#region NMSectionedRecyclerViewAdapter<TSection>
	public abstract class NMSectionedRecyclerViewAdapter<TSection> : NMBaseRecyclerViewAdapter
		where TSection : INMSectionViewItem
	{
		protected abstract override int GetItemViewTypeForSectionHeader(int section);
	}
	#endregion
}
