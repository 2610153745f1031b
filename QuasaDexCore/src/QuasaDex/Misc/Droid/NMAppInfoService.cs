/*
 * Reads the version name from the package info of the app's own package on every access; nothing
 * is cached.
 */
using MvvmCross.Platform.Droid;
using QuasaDex.Misc.Core.App;

namespace QuasaDex.Misc.Droid
{
	#region NMAppInfoService
	public class NMAppInfoService : INMAppInfoService
	{
		private readonly IMvxAndroidGlobals _androidGlobals;

		public NMAppInfoService(IMvxAndroidGlobals androidGlobals)
		{
			_androidGlobals = androidGlobals;
		}

		public string CurrentVersionString
		{
			get
			{
				var context = _androidGlobals.ApplicationContext;
				// Flags 0 ask only for the basic package info, which already holds VersionName.
				return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
			}
		}
	}
	#endregion
}
