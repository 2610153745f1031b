using QuasaDex.Implicit.Misc.Core;

namespace QuasaDex.Implicit.Misc.Droid
{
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
