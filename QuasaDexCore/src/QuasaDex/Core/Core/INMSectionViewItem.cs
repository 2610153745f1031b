using System.Collections;

namespace QuasaDex.Core.Core
{
	/// <summary>
	/// A section of a sectioned list: an optional header, its rows and an optional footer. A null
	/// header or footer means the section has none.
	/// </summary>
	public interface INMSectionViewItem
	{
		object Header { get; }
		IEnumerable Items { get; }
		object Footer { get; }
	}
}
