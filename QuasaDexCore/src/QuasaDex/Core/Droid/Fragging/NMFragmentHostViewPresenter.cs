using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace QuasaDex.Core.Droid.Fragging
{
	#region NMFragmentHostViewPresenter
	/// <summary>
	/// Shows a view model served by a fragment in the first fragment host that accepts the request:
	/// a host fragment still loading its view model, then the visible host fragments of the top
	/// activity (inner ones first), then the top activity itself. Other requests start activities.
	/// </summary>
	public class NMFragmentHostViewPresenter : MvxAndroidViewPresenter
	{
		/// <summary>
		/// Host fragments whose view models are being loaded; requests their view models make while
		/// starting go to them.
		/// </summary>
		readonly List<INMFragmentHost> _hostsInCreation = new List<INMFragmentHost>();

		#region MvxAndroidViewPresenter
		public override void Show(MvxViewModelRequest request)
		{
			var viewType = Mvx.Resolve<IMvxViewsContainer>().GetViewType(request.ViewModelType);
			var host = typeof(Fragment).IsAssignableFrom(viewType) ? FindHosts().FirstOrDefault(h => h.CanShowRequest(request)) : null;
			if (host == null)
			{
				base.Show(request);
				return;
			}

			var fragment = (Fragment)Activator.CreateInstance(viewType);
			var fragmentHost = fragment as INMFragmentHost;
			if (fragmentHost != null)
				_hostsInCreation.Add(fragmentHost);
			try
			{
				((IMvxAndroidView)fragment).ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
			}
			finally
			{
				_hostsInCreation.Remove(fragmentHost);
			}

			host.ShowRequest(request, fragment);
		}

		public override void Close(IMvxViewModel viewModel)
		{
			var host = FindHosts().FirstOrDefault(h => h.CanCloseViewModel(viewModel));
			if (host != null)
				host.CloseViewModel(viewModel);
			else
				base.Close(viewModel);
		}
		#endregion

		#region Hosts
		IList<INMFragmentHost> FindHosts()
		{
			var hosts = Enumerable.Reverse(_hostsInCreation).ToList();
			var activity = Activity;
			if (activity is FragmentActivity fragmentActivity)
				AddVisibleHostFragments(fragmentActivity.SupportFragmentManager, hosts);
			if (activity is INMFragmentHost activityHost)
				hosts.Add(activityHost);
			return hosts;
		}

		static void AddVisibleHostFragments(FragmentManager fragmentManager, IList<INMFragmentHost> hosts)
		{
			foreach (var fragment in fragmentManager.Fragments.Where(f => !f.IsHidden).Reverse())
			{
				AddVisibleHostFragments(fragment.ChildFragmentManager, hosts);
				if (fragment is INMFragmentHost host)
					hosts.Add(host);
			}
		}
		#endregion
	}
	#endregion
}
