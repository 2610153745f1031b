// Part of the MvvmCross replacement: what the app shows first.
using MvvmCross.Platform;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxAppStart<TViewModel> : MvxNavigatingObject, IMvxAppStart where TViewModel : IMvxViewModel
    {
        public virtual void Start(object hint = null)
        {
            // Passes the hint as parameters; MvvmCross's default app start ignores hints.
            ShowViewModel<TViewModel>(hint);
        }
    }

    public partial class MvxApplication
    {
        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            RegisterAppStart(new MvxAppStart<TViewModel>());
        }

        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }
    }
}
