/*
 * Base MvvmCross application type for the apps; it adds no members.
 */
using MvvmCross.Core.ViewModels;

namespace QuasaDex.Core.Core
{
	public abstract class NMApp : MvxApplication
	{
	}
}
