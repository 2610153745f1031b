/*
 * Declares the Android views for the headache and medication analysis pages and the daily
 * overview, each tying a shared base view to one view model type.
 */
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class HeadacheAnalysisDetailPageView : AbstractAnalysisDetailPageView<HeadacheAnalysisDetailPageViewModel> { }

    public class MedicationAnalysisDetailPageView : AbstractAnalysisDetailPageView<MedicationAnalysisDetailPageViewModel> { }

    public class AnalysisDailyView : AbstractAnalysisCategoryDailyView<AnalysisDailyViewModel> { }
}
