/*
 * Base view model with appearance hooks for subclasses to override; both do nothing by default.
 */
using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Core
{
	#region NMViewModel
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
