using MvvmCross.Platform;

namespace QuasaDex.Resources.Core
{
	#region NMResources
	/// <summary>
	/// Localized strings by name for code that has no platform context, through the registered
	/// INMStringResourceService.
	/// </summary>
	public static class NMResources
	{
		/// <summary>
		/// A name without a string comes back as the name itself, so a missing text shows where
		/// it is missing instead of failing a later string.Format.
		/// </summary>
		public static string GetString(string name)
		{
			return Mvx.Resolve<INMStringResourceService>().GetString(name) ?? name;
		}
	}
	#endregion
}
