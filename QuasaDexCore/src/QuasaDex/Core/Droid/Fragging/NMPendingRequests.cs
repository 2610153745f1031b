/*
 * Holds the fragments a host is asked to show until the host reports it is ready, then shows them
 * in the order they arrived. After that, each request goes straight to ShowRequestImmediately.
 * NMAppCompatActivity calls OnHostReady from OnStart.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Droid.Fragging
{
	#region NMPendingRequests
	public class NMPendingRequests
	{
		readonly INMFragmentHost _host;
		readonly List<(MvxViewModelRequest Request, Fragment Fragment)> _requests = new List<(MvxViewModelRequest, Fragment)>();

		public NMPendingRequests(INMFragmentHost host)
		{
			_host = host;
		}

		public bool IsHostReady { get; private set; }

		public void Show(MvxViewModelRequest request, Fragment fragment)
		{
			if (IsHostReady)
				_host.ShowRequestImmediately(request, fragment);
			else
				_requests.Add((request, fragment));
		}

		public void OnHostReady()
		{
			IsHostReady = true;
			while (_requests.Count > 0)
			{
				// Each entry is removed before it is shown, so an entry whose
				// ShowRequestImmediately throws is not shown again by a later OnHostReady.
				var (request, fragment) = _requests[0];
				_requests.RemoveAt(0);
				_host.ShowRequestImmediately(request, fragment);
			}
		}
	}
	#endregion
}
