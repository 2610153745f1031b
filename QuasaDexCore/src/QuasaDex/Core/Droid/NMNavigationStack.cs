using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using AndroidX.Fragment.App;

namespace QuasaDex.Core.Droid
{
	#region NMNavigationStackMode
	public enum NMNavigationStackMode
	{
		/// <summary>
		/// All fragments of the stack stay added to the container view; the ones below the top are
		/// hidden, so they keep their views and state.
		/// </summary>
		FragmentContainer
	}
	#endregion

	#region NMNavigationStack
	/// <summary>
	/// A stack of fragments in one container view. An operation takes the caller's transaction, so
	/// several of them show as one change; without one it commits its own.
	/// </summary>
	public class NMNavigationStack
	{
		private const string SavedStateKey = "NMNavigationStack.FragmentTags";

		private readonly FragmentManager _fragmentManager;
		private readonly int _containerViewId;
		private readonly List<Fragment> _fragments = new List<Fragment>();

		#region Constructor
		public NMNavigationStack(FragmentManager fragmentManager, int containerViewId, NMNavigationStackMode mode)
		{
			_fragmentManager = fragmentManager;
			_containerViewId = containerViewId;
		}
		#endregion

		#region Properties
		public event EventHandler NavigationStackChanged;

		public int Count => _fragments.Count;

		public Fragment CurrentFragment => _fragments.LastOrDefault();

		public bool CanPopFragmentKeepingRootFragment => _fragments.Count > 1;
		#endregion

		#region Operations
		public void PushFragment(Fragment fragment, FragmentTransaction transaction, bool animated)
		{
			Change(transaction, t =>
			{
				if (CurrentFragment != null)
					t.Hide(CurrentFragment);
				t.Add(_containerViewId, fragment, Guid.NewGuid().ToString("N"));
				_fragments.Add(fragment);
			});
		}

		public void PopFragment(FragmentTransaction transaction, bool animated)
		{
			if (_fragments.Count == 0)
				return;

			Change(transaction, t =>
			{
				t.Remove(CurrentFragment);
				_fragments.RemoveAt(_fragments.Count - 1);
				if (CurrentFragment != null)
					t.Show(CurrentFragment);
			});
		}

		public void Clear(FragmentTransaction transaction)
		{
			Change(transaction, t =>
			{
				foreach (var fragment in _fragments)
					t.Remove(fragment);
				_fragments.Clear();
			});
		}

		private void Change(FragmentTransaction transaction, Action<FragmentTransaction> change)
		{
			var ownTransaction = transaction ?? _fragmentManager.BeginTransaction();
			change(ownTransaction);
			if (transaction == null)
				ownTransaction.Commit();

			NavigationStackChanged?.Invoke(this, EventArgs.Empty);
		}
		#endregion

		#region Saved state
		/// <summary>
		/// Saves the tags of the stack's fragments; the fragment manager saves the fragments.
		/// </summary>
		public void OnSaveInstanceState(Bundle outState)
		{
			outState.PutString(SavedStateKey, string.Join(",", _fragments.Select(f => f.Tag)));
		}

		public void OnRestoreSavedInstanceState(Bundle savedInstanceState)
		{
			var tags = savedInstanceState?.GetString(SavedStateKey);
			if (string.IsNullOrEmpty(tags))
				return;

			_fragments.Clear();
			_fragments.AddRange(tags.Split(',').Select(_fragmentManager.FindFragmentByTag).Where(f => f != null));
			NavigationStackChanged?.Invoke(this, EventArgs.Empty);
		}
		#endregion
	}
	#endregion
}
