using MvvmCross.Platform.Platform;

namespace QuasaDex.Misc.Core
{
	#region NoLogOutputTrace
	/// <summary>
	/// Trace that drops every line, for builds that must not write a log.
	/// </summary>
	public class NoLogOutputTrace : IMvxTrace
	{
		public void Trace(MvxTraceLevel level, string tag, string message)
		{
		}
	}
	#endregion
}
