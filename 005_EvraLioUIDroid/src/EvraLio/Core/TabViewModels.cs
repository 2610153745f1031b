namespace EvraLio.Core
{
    #region AnalysisViewModel
    /// <summary>
    /// Root of the first tab: the analysis of the diary.
    /// </summary>
    public class AnalysisViewModel : BaseViewModel
    {
        public AnalysisViewModel()
        {
            Title = "Auswertung";
        }
    }
    #endregion

    #region DiaryViewModel
    /// <summary>
    /// Root of the diary tab.
    /// </summary>
    public class DiaryViewModel : BaseViewModel
    {
        public DiaryViewModel()
        {
            Title = "Tagebuch";
        }
    }
    #endregion

    #region HeadacheViewModel
    /// <summary>
    /// Root of the headache tab: the questionnaire that records a headache.
    /// </summary>
    public class HeadacheViewModel : BaseViewModel
    {
        public HeadacheViewModel()
        {
            Title = "Kopfschmerz";
        }
    }
    #endregion

    #region AchievementsViewModel
    /// <summary>
    /// Root of the achievements tab.
    /// </summary>
    public class AchievementsViewModel : BaseViewModel
    {
        public AchievementsViewModel()
        {
            Title = "Erfolge";
        }
    }
    #endregion

    #region MoreViewModel
    /// <summary>
    /// Root of the last tab: the list that leads to the other screens.
    /// </summary>
    public class MoreViewModel : BaseViewModel
    {
        public MoreViewModel()
        {
            Title = "Mehr";
        }
    }
    #endregion
}
