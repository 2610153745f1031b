using QuasaDex.Core.Core;

namespace QuasaDex.Core.Droid
{
	#region NMSectionedRecyclerViewAdapter<TSection>
	/// <summary>
	/// Adapter over a list of TSection sections, which show their headers.
	/// </summary>
	public abstract class NMSectionedRecyclerViewAdapter<TSection> : NMBaseRecyclerViewAdapter
		where TSection : INMSectionViewItem
	{
		protected abstract override int GetItemViewTypeForSectionHeader(int section);
	}
	#endregion
}
