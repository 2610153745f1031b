using AndroidX.Fragment.App;
using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Droid.Fragging
{
	/// <summary>
	/// An activity or fragment that shows view models as fragments of its own; the presenter asks it
	/// before starting an activity for a request.
	/// </summary>
	public interface INMFragmentHost
	{
		bool CanShowRequest(MvxViewModelRequest request);

		/// <summary>
		/// Shows the fragment at once when the host is ready for it, else keeps it until the host is.
		/// </summary>
		void ShowRequest(MvxViewModelRequest request, Fragment fragment);

		void ShowRequestImmediately(MvxViewModelRequest request, Fragment fragment);

		bool CanCloseViewModel(IMvxViewModel viewModel);

		void CloseViewModel(IMvxViewModel viewModel);
	}
}
