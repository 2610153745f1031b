namespace QuasaDex.Implicit.Misc.Core
{
	/// <summary>
	/// Runs the app's background jobs; the app registers it and schedules no job yet, so it has no
	/// members.
	/// </summary>
	public interface INMBackgroundJobExecutionService
	{
	}
}
