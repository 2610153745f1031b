// Part of the MvvmCross replacement: the Android presenter and the view dispatcher.
using Android.App;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        protected Activity Activity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public virtual void Show(MvxViewModelRequest request)
        {
            Show(Mvx.Resolve<IMvxAndroidViewsContainer>().GetIntentFor(request));
        }

        // Started from the top activity, or else from the application with a new task.
        protected virtual void Show(Intent intent)
        {
            var activity = Activity;
            if (activity != null && !activity.IsFinishing && !activity.IsDestroyed)
            {
                activity.StartActivity(intent);
                return;
            }
            // When there is no usable top activity, this stub starts the intent from the
            // application context with NewTask. MvvmCross instead logs a warning and shows
            // nothing.
            intent.AddFlags(ActivityFlags.NewTask);
            Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.StartActivity(intent);
        }

        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint close)
                Close(close.ViewModelToClose);
        }

        public virtual void Close(IMvxViewModel viewModel)
        {
            var activity = Activity;
            if (activity is IMvxAndroidView view && view.ViewModel == viewModel)
                activity.Finish();
            else
                Mvx.Warning("Close ignored: {0} is not the view model of the top activity", viewModel?.GetType().Name);
        }
    }

    public class MvxAndroidViewDispatcher : IMvxViewDispatcher
    {
        readonly IMvxViewPresenter _presenter;

        public MvxAndroidViewDispatcher(IMvxViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            MvxMainThread.Run(() => _presenter.Show(request));
            return true;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            MvxMainThread.Run(() => _presenter.ChangePresentation(hint));
            return true;
        }
    }
}
