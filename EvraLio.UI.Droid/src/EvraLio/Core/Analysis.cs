/*
 * Builds the analysis screens from the diary's entries. AnalysisFigures holds the pure
 * calculations: level names, the three reporting periods as date predicates, headache days,
 * medication days and average level. AnalysisSectionsViewModel loads all three entry lists once,
 * when the view model is built, and offers helpers that turn figures into rows and sections. Show
 * is the single way each screen publishes its list. The overview, the per-period detail pages, the
 * per-month headache list, the per-medication intake list and the daily overview all build their
 * sections in their constructors. That means each screen reflects the diary only as it was when it
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using static EvraLio.Core.AnalysisFigures;
using Period = System.Func<System.DateTime, bool>;
using Section = QuasaDex.Core.Core.NMListSectionViewItem<EvraLio.Core.BaseViewItem, EvraLio.Core.HeaderViewItem>;

namespace EvraLio.Core
{
    #region AnalysisFigures
    public static class AnalysisFigures
    {
        /// <summary>
        /// Indexed by a headache's level: 0 is an unset level, and 1 to 4 run from none to strong.
        /// </summary>
        public static readonly string[] Levels = { "–", "keine", "leicht", "mittel", "stark" };

        // The last 30 days and this month end today.
        public static (string Title, Period Contains)[] Periods(DateTime today) => new (string, Period)[]
        {
            ("Letzte 30 Tage", d => d > today.AddDays(-30) && d <= today),
            ("Dieser Monat", d => d.Year == today.Year && d.Month == today.Month && d <= today),
            ("Gesamt", d => true)
        };

        // A headache counts on each day from its date to the day it ended.
        public static int HeadacheDays(IEnumerable<HeadacheEntry> entries, Period period) => entries
            .SelectMany(e => Enumerable.Range(0, Math.Max(1, (e.Until.Date - e.Date.Date).Days + 1)).Select(i => e.Date.Date.AddDays(i)))
            .Distinct().Count(period);

        /// <summary>
        /// A day counts once if any entry on it lists at least one medication; the period is tested
        /// on the date without its time.
        /// </summary>
        public static int MedicationDays(IEnumerable<MedicationEntry> entries, Period period) => entries
            .Where(e => e.MedicationsList.Any()).Select(e => e.Date.Date).Distinct().Count(period);

        /// <summary>
        /// Unset levels (0) are left out and the rest are shifted down by one, so none is 0 and
        /// strong is 3. Levels 2 and 4 give (1+3)/2 = "2 von 3". The nullable Average yields null
        /// for no entries, which gives "–".
        /// </summary>
        public static string AverageLevel(IEnumerable<HeadacheEntry> entries) =>
            entries.Where(e => e.Level > 0).Average(e => (double?)e.Level - 1) is double a ? a.ToString("0.#") + " von 3" : "–";
    }
    #endregion

    #region View models
    public abstract class AnalysisSectionsViewModel : BaseViewModel
    {
        /// <summary>
        /// Loaded once per view model through the service locator; later saves are not picked up.
        /// </summary>
        protected readonly IList<HeadacheEntry> Headaches = Mvx.Resolve<IDiaryRepository>().GetHeadacheEntries();
        protected readonly IList<MedicationEntry> Medications = Mvx.Resolve<IDiaryRepository>().GetMedicationEntries();
        protected readonly IList<CategoryEntry> Answers = Mvx.Resolve<IDiaryRepository>().GetCategoryEntries();

        public IList<Section> Sections { get; private set; }

        // An empty screen or diary begins with a note saying so.
        protected void Show(IEnumerable<Section> sections)
        {
            // DefaultIfEmpty guarantees a first section to hold the note. The note is added when
            // no section has rows or when all three lists are empty, so the overview, whose figure
            // rows are never empty, still shows it for an empty diary.
            Sections = sections.DefaultIfEmpty(new Section()).ToList();
            if (!Sections.Any(r => r.Any()) || !Headaches.Any() && !Medications.Any() && !Answers.Any())
                Sections[0].Insert(0, new NoteViewItem { Text = "Noch keine Einträge." });
        }

        /// <summary>
        /// Selects headaches by the day of their Date only; HeadacheDays, by contrast, also counts
        /// the later days a headache lasted.
        /// </summary>
        protected IEnumerable<HeadacheEntry> In(Period period) => Headaches.Where(e => period(e.Date.Date));

        protected static Section Section(string title, IEnumerable<BaseViewItem> rows) => new Section(rows) { Header = new CategoryDateHeaderViewItem { Title = title } };

        protected IEnumerable<Medication> Intakes(Period period) => Medications.Where(e => period(e.Date.Date)).SelectMany(e => e.MedicationsList);

        /// <summary>
        /// The relief text is looked up by the level's numeric value. TrimEnd drops the trailing ",
        /// " left by empty comments, so "08:00, Linderung: gut, " becomes "08:00, Linderung: gut".
        /// </summary>
        protected static string Intake(Medication m) => $"{m.MedicationTimeOfDay}, Linderung: {DiaryCategoryViewModel.Reliefs[(int)m.PainReliefLevel]}, {m.Comments}".TrimEnd(',', ' ');

        protected IEnumerable<BaseViewItem> HeadacheFigures(Period period) =>
            new[] { Row("Kopfschmerztage", HeadacheDays(Headaches, period)), Row("Kopfschmerzen", In(period).Count()), Row("Mittlere Stärke", AverageLevel(In(period))) };

        /// <summary>
        /// The medication-days row comes first, then one row per medication name with its intake
        /// count, such as "Ibuprofen" and "3×".
        /// </summary>
        protected IEnumerable<BaseViewItem> MedicationFigures(Period period) => new[] { Row("Medikamententage", MedicationDays(Medications, period)) }
            .Concat(Intakes(period).GroupBy(m => m.Name).Select(g => Row(g.Key, g.Count() + "×")));

        /// <summary>
        /// Text is taken from ToString, so numbers and strings can both be passed.
        /// </summary>
        protected static TitleTextIconViewItem Row(string title, object text) => new TitleTextIconViewItem { Title = title, Text = text.ToString() };
    }

    public class AnalysisViewModel : AnalysisSectionsViewModel
    {
        public AnalysisViewModel()
        {
            Title = "Auswertung";
            // One section per period with the headache and then the medication figures, followed
            // by a Details section. That section holds a single grid item whose entries open the
            // detail screens.
            Show(Periods(DateTime.Today).Select(p => Section(p.Title, HeadacheFigures(p.Contains).Concat(MedicationFigures(p.Contains)))).Append(Section("Details", new[] { new AnalysisCategoriesViewItem { Categories = new[]
            {
                Link<AnalysisDetailViewModel>("Für Ärztinnen und Ärzte"),
                Link<HeadacheAnalysisDetailViewModel>("Kopfschmerzen"),
                Link<MedicationAnalysisDetailViewModel>("Medikamente"),
                Link<AnalysisDailyViewModel>("Tagesübersicht")
            } } })));
        }

        /// <summary>
        /// Each link's command navigates to the view model type T.
        /// </summary>
        private TitleTextIconViewItem Link<T>(string title) where T : IMvxViewModel => new TitleTextIconViewItem { Title = title, Command = new MvxCommand(() => ShowViewModel<T>()) };
    }

    public class AnalysisDetailViewModel : AbstractDetailViewModel
    {
        public override void Start()
        {
            base.Start();
            // The tab titles are listed in the same order as the pages shown below, headaches
            // first.
            EntryCategoryBarViewItems = new[] { "Kopfschmerzen", "Medikamente" }
                .Select(t => new EntryCategoryBarViewItem { Title = t, ImageResource = new ImageResource { ResourceName = "ic_diary_category" }, ColorResource = new MvxColor(0, 0, 0) }).ToList();
            ShowViewModel<HeadacheAnalysisDetailPageViewModel>();
            ShowViewModel<MedicationAnalysisDetailPageViewModel>();
        }
    }

    public abstract class AbstractAnalysisDetailPageViewModel : AnalysisSectionsViewModel
    {
        protected AbstractAnalysisDetailPageViewModel()
        {
            // One section per period, its rows supplied by the subclass.
            Show(Periods(DateTime.Today).Select(p => Section(p.Title, Rows(p.Contains))));
        }

        protected abstract IEnumerable<BaseViewItem> Rows(Period period);
    }

    public class HeadacheAnalysisDetailPageViewModel : AbstractAnalysisDetailPageViewModel
    {
        /// <summary>
        /// After the general figures, one row per level from 2 to 4 (leicht, mittel, stark) with
        /// the number of headaches at that level in the period.
        /// </summary>
        protected override IEnumerable<BaseViewItem> Rows(Period period) => HeadacheFigures(period).Concat(Enumerable.Range(2, 3).Select(l => Row(Levels[l], In(period).Count(e => (int)e.Level == l))));
    }

    public class MedicationAnalysisDetailPageViewModel : AbstractAnalysisDetailPageViewModel
    {
        protected override IEnumerable<BaseViewItem> Rows(Period period) => MedicationFigures(period);
    }

    public class HeadacheAnalysisDetailViewModel : AnalysisSectionsViewModel
    {
        public HeadacheAnalysisDetailViewModel()
        {
            Title = "Kopfschmerzen";
            // DiaryRepository returns headaches ordered by From, so reversing lists the latest
            // first. Grouping by the formatted month keeps that order within and between months.
            // The header's day count uses a period matching that month name, so days a headache
            // spilled into count in the month they fall in. Row colour is level−2, floored at 0:
            // levels up to leicht are green, mittel is yellow and stark is red.
            Show(Headaches.Reverse().GroupBy(e => e.Date.ToString("MMMM yyyy")).Select(g => new Section(g.Select(e => new HeadacheAnalysisDetailViewItem
            {
                Title = $"{e.From:dd.MM. HH:mm}–{e.Until:HH:mm}", Text = Levels[(int)e.Level],
                RowStyle = (HeadacheAnalysisDetailViewItem.Style)Math.Max(0, (int)e.Level - 2)
            })) { Header = new HeadacheAnalysisDetailHeaderViewItem { Title = g.Key + ", Kopfschmerztage: " + HeadacheDays(Headaches, d => d.ToString("MMMM yyyy") == g.Key) } }));
        }
    }

    public class MedicationAnalysisDetailViewModel : AnalysisSectionsViewModel
    {
        public MedicationAnalysisDetailViewModel()
        {
            Title = "Medikamente";
            // Periods(...)[0] is the last-30-days period. The first section has a header but no
            // rows. Then each medication name gets a section of its intakes, newest day first,
            // with the total count in the header.
            Show(new[] { new Section { Header = new MedicationAnalysisDetailHeaderViewItem { Title = "Medikamententage, letzte 30 Tage", Text = MedicationDays(Medications, Periods(DateTime.Today)[0].Contains).ToString() } } }
                .Concat(Medications.Reverse().SelectMany(e => e.MedicationsList.Select(m => (e.Date, m))).GroupBy(i => i.m.Name)
                .Select(g => new Section(g.Select(i => new TextViewItem { Text = $"{i.Date:dd.MM.yyyy} {Intake(i.m)}" })) { Header = new TitleTextIconHeaderViewItem { Title = g.Key, Text = g.Count() + "×" } })));
        }
    }

    public abstract class AbstractAnalysisCategoryDailyViewModel : AnalysisSectionsViewModel
    {
    }

    public class AnalysisDailyViewModel : AbstractAnalysisCategoryDailyViewModel
    {
        public AnalysisDailyViewModel()
        {
            Title = "Tagesübersicht";
            // Every day that has any entry appears once, newest first. Within a day the rows are
            // headaches, then medication intakes, then category answers. Headaches and intakes are
            // matched on the date without its time, while answers are compared on their stored
            // date as is.
            Show(Headaches.Select(e => e.Date.Date).Union(Medications.Select(e => e.Date.Date)).Union(Answers.Select(e => e.Date)).OrderByDescending(d => d).Select(d => Section(d.ToString("ddd, dd.MM.yyyy"),
                In(d.Equals).Select(e => Row("Kopfschmerz", $"{e.From:HH:mm}–{e.Until:HH:mm}, {Levels[(int)e.Level]}")).Concat(Intakes(d.Equals).Select(m => Row(m.Name, Intake(m))))
                .Concat(Answers.Where(e => e.Date == d).Select(Answer)))));
        }

        // A note as itself, the other answers as the diary shows them.
        private static BaseViewItem Answer(CategoryEntry e) => e.Category == 5 ? new NoteViewItem { Text = e.Answer } : Row(DiaryCategoryViewModel.Titles[e.Category],
            e.Category == 2 ? string.Join("–", e.Answer.Split('|').Select(t => new DateTime(long.Parse(t)).ToString("HH:mm"))) : e.Category == 3 ? (e.Answer == "Yes" ? "Ja" : "Nein") : DiaryCategoryViewModel.Drinks[int.Parse(e.Answer)]);
    }
    #endregion

    #region View items
    public class TitleTextIconViewItem : BaseViewItem
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public IMvxCommand Command { get; set; }
    }

    /// <summary>
    /// The overview's categories, shown as a grid.
    /// </summary>
    public class AnalysisCategoriesViewItem : BaseViewItem
    {
        public IList<TitleTextIconViewItem> Categories { get; set; }
    }

    public class NoteViewItem : TextViewItem
    {
    }

    public class HeadacheAnalysisDetailHeaderViewItem : HeaderViewItem
    {
        public string Title { get; set; }
    }

    public class MedicationAnalysisDetailHeaderViewItem : TitleTextIconHeaderViewItem
    {
    }

    public class HeadacheAnalysisDetailViewItem : TitleTextIconViewItem
    {
        /// <summary>
        /// Set from the headache level in HeadacheAnalysisDetailViewModel: green up to leicht,
        /// yellow for mittel, red for stark.
        /// </summary>
        public enum Style { Green, Yellow, Red }

        public Style RowStyle { get; set; }
    }
    #endregion
}
