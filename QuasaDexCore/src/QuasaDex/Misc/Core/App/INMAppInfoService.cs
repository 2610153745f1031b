/*
 * Gives the app's current version as a display string.
 */
namespace QuasaDex.Misc.Core.App
{
	public interface INMAppInfoService
	{
		string CurrentVersionString { get; }
	}
}
