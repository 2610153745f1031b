using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Core
{
	#region NMViewModel
	/// <summary>
	/// Base of the maker's view models; the view tells it when it comes on screen and when it
	/// leaves.
	/// </summary>
	public abstract class NMViewModel : MvxViewModel
	{
		#region Appearance
		public virtual void OnViewModelWillAppear()
		{
		}

		public virtual void OnViewModelWillDisappear()
		{
		}
		#endregion
	}
	#endregion
}
