/*
 * Converts density-independent pixels to whole device pixels with the app's display metrics.
 */
using System;
using Android.App;
using Android.Util;

namespace EvraLio.UI.Droid
{
	#region DimensionUtils
	public static class DimensionUtils
	{
		public static int DpToPx(float dp)
		{
			// Rounds to the nearest pixel: at density 2, 1.3 dp is 2.6 px, returned as 3.
			return (int)Math.Round(TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Application.Context.Resources.DisplayMetrics));
		}
	}
	#endregion
}
