using System;
using AndroidX.Fragment.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using QuasaDex.Core.Droid.Fragging;

namespace QuasaDex.Core.Droid
{
	#region NMAppCompatActivity<TViewModel>
	/// <summary>
	/// Activity that can host the fragments of other view models: subclasses say which requests
	/// they show and how. Requests that come while the activity is being created are shown once it
	/// has started.
	/// </summary>
	public abstract class NMAppCompatActivity<TViewModel> : MvxAppCompatActivity<TViewModel>, INMFragmentHost
		where TViewModel : class, IMvxViewModel
	{
		readonly NMPendingRequests _pendingRequests;

		protected NMAppCompatActivity()
		{
			_pendingRequests = new NMPendingRequests(this);
		}

		#region Overrides
		protected override void OnStart()
		{
			base.OnStart();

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
