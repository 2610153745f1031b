/*
 * Hides the soft keyboard of an activity through the system input method manager.
 */
using Android.App;
using Android.Content;
using Android.Views.InputMethods;

namespace EvraLio.UI.Droid
{
	#region ActivityExtensions
	public static class ActivityExtensions
	{
		public static void CloseSoftKeyboard(this Activity activity)
		{
			var contentView = activity?.FindViewById(Android.Resource.Id.Content);
			// A null activity, or one without a content view, gives no window token, so nothing is
			// hidden.
			if (contentView == null)
				return;

			var inputMethodManager = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
			inputMethodManager?.HideSoftInputFromWindow(contentView.WindowToken, HideSoftInputFlags.None);
		}
	}
	#endregion
}
