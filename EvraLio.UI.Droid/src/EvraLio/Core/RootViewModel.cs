using MvvmCross.Core.ViewModels;

namespace EvraLio.Core
{
    #region RootViewModel
    /// <summary>
    /// The root screen with the five bottom tabs; each command shows the root of its tab.
    /// </summary>
    public class RootViewModel : BaseViewModel
    {
        #region Commands
        public IMvxCommand ShowAnalysisViewModelCommand { get; }
        public IMvxCommand ShowDiaryViewModelCommand { get; }
        public IMvxCommand ShowHeadacheViewModelCommand { get; }
        public IMvxCommand ShowAchievementsViewModelCommand { get; }
        public IMvxCommand ShowMoreViewModelCommand { get; }
        #endregion

        #region Constructor
        public RootViewModel()
        {
            ShowAnalysisViewModelCommand = new MvxCommand(() => ShowViewModel<AnalysisViewModel>());
            ShowDiaryViewModelCommand = new MvxCommand(() => ShowViewModel<DiaryViewModel>());
            ShowHeadacheViewModelCommand = new MvxCommand(() => ShowViewModel<HeadacheViewModel>());
            ShowAchievementsViewModelCommand = new MvxCommand(() => ShowViewModel<AchievementsViewModel>());
            ShowMoreViewModelCommand = new MvxCommand(() => ShowViewModel<MoreViewModel>());
        }
        #endregion

        #region Life-cycle
        /// <summary>
        /// The root screen opens on the first tab.
        /// </summary>
        public override void Start()
        {
            base.Start();

            ShowAnalysisViewModelCommand.Execute();
        }
        #endregion
    }
    #endregion
}
