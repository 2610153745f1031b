using System.Collections.Generic;
using AndroidX.Fragment.App;
using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Droid
{
	#region NMRequestBasedSupportFragmentPagerAdapter
	/// <summary>
	/// Pager adapter whose pages are the fragments of view model requests, in the order they were
	/// added.
	/// </summary>
	public class NMRequestBasedSupportFragmentPagerAdapter : FragmentPagerAdapter
	{
		private readonly List<Fragment> _pages = new List<Fragment>();

		public NMRequestBasedSupportFragmentPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
		{
		}

		#region Pages
		public void AddPageForRequest(MvxViewModelRequest request, Fragment fragment)
		{
			_pages.Add(fragment);
			NotifyDataSetChanged();
		}

		public override int Count => _pages.Count;

		public override Fragment GetItem(int position)
		{
			return _pages[position];
		}
		#endregion
	}
	#endregion
}
