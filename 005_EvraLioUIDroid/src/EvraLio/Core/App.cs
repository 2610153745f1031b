using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using QuasaDex.Notifications.Core;

namespace EvraLio.Core
{
    /// <summary>
    /// The app's core: the setup creates and initializes it; it starts with the root screen.
    /// </summary>
    public class App : NMNotificationApp
    {
        #region Life-cycle
        public override void Initialize()
        {
            base.Initialize();

            Mvx.LazyConstructAndRegisterSingleton<IDiaryRepository, DiaryRepository>();
            Mvx.RegisterSingleton(Mvx.IocConstruct<AchievementService>());
            RegisterAppStart<RootViewModel>();
        }
        #endregion
    }
}
