using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using QuasaDex.Core.Droid.Fragging;

namespace QuasaDex.Core.Droid
{
	#region NMHostSupportFragment
	/// <summary>
	/// Fragment that hosts the fragments of other view models among its children. Requests that come
	/// before its view exists, e.g. from its view model's start, are shown once the view is created.
	/// </summary>
	public abstract class NMHostSupportFragment : MvxFragment, INMFragmentHost
	{
		readonly NMPendingRequests _pendingRequests;

		protected NMHostSupportFragment()
		{
			_pendingRequests = new NMPendingRequests(this);
		}

		#region Overrides
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_pendingRequests.OnHostReady();
		}
		#endregion

		#region INMFragmentHost
		public virtual bool CanShowRequest(MvxViewModelRequest request)
		{
			return false;
		}

		public void ShowRequest(MvxViewModelRequest request, Fragment fragment)
		{
			_pendingRequests.Show(request, fragment);
		}

		public virtual void ShowRequestImmediately(MvxViewModelRequest request, Fragment fragment)
		{
			throw new NotSupportedException(GetType().Name + " shows no fragments");
		}

		public virtual bool CanCloseViewModel(IMvxViewModel viewModel)
		{
			return false;
		}

		public virtual void CloseViewModel(IMvxViewModel viewModel)
		{
			throw new NotSupportedException(GetType().Name + " closes no fragments");
		}
		#endregion
	}
	#endregion
}
