namespace QuasaDex.Misc.Core.App
{
	/// <summary>
	/// Information about the running app.
	/// </summary>
	public interface INMAppInfoService
	{
		/// <summary>
		/// The version name the app was released under, e.g. "2.1.0".
		/// </summary>
		string CurrentVersionString { get; }
	}
}
