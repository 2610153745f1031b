using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Core
{
	/// <summary>
	/// Base of the maker's apps; the library bases (e.g. NMNotificationApp) build on it.
	/// </summary>
	public abstract class NMApp : MvxApplication
	{
	}
}
