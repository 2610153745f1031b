/*
 * MvvmCross trace sink that drops every message at every level.
 */
using MvvmCross.Platform.Platform;

namespace QuasaDex.Misc.Core
{
	#region NoLogOutputTrace
	public class NoLogOutputTrace : IMvxTrace
	{
		public void Trace(MvxTraceLevel level, string tag, string message)
		{
		}
	}
	#endregion
}
