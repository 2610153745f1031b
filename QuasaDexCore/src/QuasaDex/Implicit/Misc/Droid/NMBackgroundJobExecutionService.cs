using QuasaDex.Implicit.Misc.Core;

namespace QuasaDex.Implicit.Misc.Droid
{
	/// <summary>
	/// The Android side of the background job service.
	/// </summary>
	public interface INMBackgroundJobExecutionServiceDroid : INMBackgroundJobExecutionService
	{
	}

	#region NMBackgroundJobExecutionService
	/// <summary>
	/// One instance serves both interfaces (the app registers it through one lazy creator).
	/// </summary>
	public class NMBackgroundJobExecutionService : INMBackgroundJobExecutionServiceDroid
	{
	}
	#endregion
}
