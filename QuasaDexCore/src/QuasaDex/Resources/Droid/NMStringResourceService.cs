/*
 * Looks up a string resource by name at run time in the app's own package, returning null when no
 * resource of that name exists.
 */
using MvvmCross.Platform.Droid;
using QuasaDex.Resources.Core;

namespace QuasaDex.Resources.Droid
{
	#region NMStringResourceService
	public class NMStringResourceService : INMStringResourceService
	{
		private readonly IMvxAndroidGlobals _androidGlobals;

		public NMStringResourceService(IMvxAndroidGlobals androidGlobals)
		{
			_androidGlobals = androidGlobals;
		}

		public string GetString(string name)
		{
			var context = _androidGlobals.ApplicationContext;
			// GetIdentifier returns 0 for an unknown name, and that 0 is mapped to null.
			var id = context.Resources.GetIdentifier(name, "string", context.PackageName);
			return id == 0 ? null : context.Resources.GetString(id);
		}
	}
	#endregion
}
