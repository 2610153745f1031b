// Part of the MvvmCross replacement: the app object the setup creates and initializes.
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
