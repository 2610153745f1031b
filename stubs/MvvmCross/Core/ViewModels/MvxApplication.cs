// Part of the MvvmCross replacement: the app object.
namespace MvvmCross.Core.ViewModels
{
    public partial interface IMvxApplication
    {
        void Initialize();
    }

    public partial class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }
    }
}
