using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using Section = QuasaDex.Core.Core.NMListSectionViewItem<EvraLio.Core.BaseViewItem, EvraLio.Core.HeaderViewItem>;

namespace EvraLio.Core
{
    #region AnalysisFigures
    /// <summary>
    /// The periods of the analysis and the figures counted from the diary's entries.
    /// </summary>
    public static class AnalysisFigures
    {
        public static readonly string[] Levels = { "–", "keine", "leicht", "mittel", "stark" };
        public static readonly string[] Reliefs = { "–", "keine", "gering", "mittel", "stark" };

        /// <summary>
        /// The last 30 days and this month end with today; all time takes every day.
        /// </summary>
        public static IList<(string Title, Func<DateTime, bool> Contains)> Periods(DateTime today) => new (string, Func<DateTime, bool>)[]
        {
            ("Letzte 30 Tage", d => d > today.AddDays(-30) && d <= today),
            ("Dieser Monat", d => d.Year == today.Year && d.Month == today.Month && d <= today),
            ("Gesamt", d => true)
        };

        /// <summary>
        /// A headache counts on every day from its date to the day it ended.
        /// </summary>
        public static int HeadacheDays(IEnumerable<HeadacheEntry> entries, Func<DateTime, bool> period) => entries
            .SelectMany(e => Enumerable.Range(0, Math.Max(1, (e.Until.Date - e.Date.Date).Days + 1)).Select(i => e.Date.Date.AddDays(i)))
            .Distinct().Count(period);

        public static int MedicationDays(IEnumerable<MedicationEntry> entries, Func<DateTime, bool> period) => entries
            .Where(e => e.MedicationsList.Any()).Select(e => e.Date.Date).Distinct().Count(period);

        /// <summary>
        /// The mean level from 0 (none) to 3 (strong) of the headaches whose level was given.
        /// </summary>
        public static string AverageLevel(IEnumerable<HeadacheEntry> entries)
        {
            var levels = entries.Where(e => e.Level > HeadacheLevel.Undefined).Select(e => (int)e.Level - 1).ToList();
            return levels.Any() ? levels.Average().ToString("0.#") + " von 3" : "–";
        }
    }
    #endregion

    #region AnalysisSectionsViewModel
    /// <summary>
    /// Base of the analysis screens: the diary's entries as they were when the screen was made,
    /// and the sections it lists.
    /// </summary>
    public abstract class AnalysisSectionsViewModel : BaseViewModel
    {
        protected const string NoEntries = "Noch keine Einträge.";
        protected readonly IList<HeadacheEntry> Headaches = Mvx.Resolve<IDiaryRepository>().GetHeadacheEntries();
        protected readonly IList<MedicationEntry> Medications = Mvx.Resolve<IDiaryRepository>().GetMedicationEntries();
        protected readonly IList<(string Title, Func<DateTime, bool> Contains)> Periods = AnalysisFigures.Periods(DateTime.Today);

        public IList<Section> Sections { get; protected set; }

        protected static Section Section(string title, IEnumerable<BaseViewItem> rows) => new Section(rows) { Header = new CategoryDateHeaderViewItem { Title = title } };

        protected static TitleTextIconViewItem Row(string title, object text) => new TitleTextIconViewItem { Title = title, Text = text.ToString() };

        /// <summary>
        /// Figures of a diary without entries are headed by a note that there are none.
        /// </summary>
        protected IList<Section> Figures(IEnumerable<Section> sections)
        {
            var list = sections.ToList();
            if (!Headaches.Any() && !Medications.Any())
                list[0].Insert(0, new TextViewItem { Text = NoEntries });
            return list;
        }

        protected static IList<Section> OrEmpty(IEnumerable<Section> sections) => sections.DefaultIfEmpty(new Section { new TextViewItem { Text = NoEntries } }).ToList();
    }
    #endregion

    #region AnalysisViewModel
    /// <summary>
    /// Root of the first tab: the figures of each period and the rows that open the details.
    /// </summary>
    public class AnalysisViewModel : AnalysisSectionsViewModel
    {
        public AnalysisViewModel()
        {
            Title = "Auswertung";
            Sections = Figures(Periods.Select(p => Section(p.Title, new[]
            {
                Row("Kopfschmerztage", AnalysisFigures.HeadacheDays(Headaches, p.Contains)),
                Row("Medikamententage", AnalysisFigures.MedicationDays(Medications, p.Contains)),
                Row("Kopfschmerzen", Headaches.Count(e => p.Contains(e.Date.Date))),
                Row("Mittlere Stärke", AnalysisFigures.AverageLevel(Headaches.Where(e => p.Contains(e.Date.Date))))
            })).Append(Section("Details", new[]
            {
                Link<AnalysisDetailViewModel>("Für Ärztinnen und Ärzte"),
                Link<HeadacheAnalysisDetailViewModel>("Kopfschmerzen"),
                Link<MedicationAnalysisDetailViewModel>("Medikamente"),
                Link<AnalysisDailyViewModel>("Tagesübersicht")
            })));
        }

        private TitleTextIconViewItem Link<T>(string title) where T : IMvxViewModel => new TitleTextIconViewItem { Title = title, Command = new MvxCommand(() => ShowViewModel<T>()) };
    }
    #endregion

    #region AnalysisDetailViewModel
    /// <summary>
    /// The pager "for physicians": the headache and the medication page.
    /// </summary>
    public class AnalysisDetailViewModel : AbstractDetailViewModel
    {
        public AnalysisDetailViewModel()
        {
            EntryCategoryBarViewItems = new[] { "Kopfschmerzen", "Medikamente" }.Select(t => new EntryCategoryBarViewItem
            {
                Title = t, ImageResource = new ImageResource { ResourceName = t }, ColorResource = new MvxColor(0, 0, 0)
            }).ToList();
        }

        public override void Start()
        {
            base.Start();
            ShowViewModel<HeadacheAnalysisDetailPageViewModel>();
            ShowViewModel<MedicationAnalysisDetailPageViewModel>();
        }
    }

    /// <summary>
    /// A page of the pager for physicians: its figures for each period.
    /// </summary>
    public abstract class AbstractAnalysisDetailPageViewModel : AnalysisSectionsViewModel
    {
        protected AbstractAnalysisDetailPageViewModel()
        {
            Sections = Figures(Periods.Select(p => Section(p.Title, Rows(p.Contains))));
        }

        protected abstract IEnumerable<BaseViewItem> Rows(Func<DateTime, bool> period);
    }

    public class HeadacheAnalysisDetailPageViewModel : AbstractAnalysisDetailPageViewModel
    {
        protected override IEnumerable<BaseViewItem> Rows(Func<DateTime, bool> period)
        {
            var entries = Headaches.Where(e => period(e.Date.Date)).ToList();
            return new[] { Row("Kopfschmerztage", AnalysisFigures.HeadacheDays(Headaches, period)) }
                .Concat(Enumerable.Range(2, 3).Select(l => Row(AnalysisFigures.Levels[l], entries.Count(e => (int)e.Level == l))))
                .Append(Row("mit Übelkeit", entries.Count(e => e.DidNauseaOrVomitingOccur == YesNoUndefined.Yes)))
                .Append(Row("mit Aura", entries.Count(e => e.DidAuraSymptomsOccur == YesNoUnsureUndefined.Yes)));
        }
    }

    public class MedicationAnalysisDetailPageViewModel : AbstractAnalysisDetailPageViewModel
    {
        protected override IEnumerable<BaseViewItem> Rows(Func<DateTime, bool> period) => new[] { Row("Medikamententage", AnalysisFigures.MedicationDays(Medications, period)) }
            .Concat(Medications.Where(e => period(e.Date.Date)).SelectMany(e => e.MedicationsList).GroupBy(m => m.Name).Select(g => Row(g.Key, g.Count() + "×")));
    }
    #endregion

    #region HeadacheAnalysisDetailViewModel
    /// <summary>
    /// The headaches by month, newest first, a strong one marked red and a medium one yellow.
    /// </summary>
    public class HeadacheAnalysisDetailViewModel : AnalysisSectionsViewModel
    {
        public HeadacheAnalysisDetailViewModel()
        {
            Title = "Kopfschmerzen";
            Sections = OrEmpty(Headaches.Reverse().GroupBy(e => e.Date.ToString("MMMM yyyy")).Select(g => new Section(g.Select(e => new HeadacheAnalysisDetailViewItem
            {
                Title = $"{e.From:dd.MM. HH:mm}–{e.Until:HH:mm}",
                Text = AnalysisFigures.Levels[(int)e.Level],
                RowStyle = (HeadacheAnalysisDetailViewItem.Style)Math.Max(0, (int)e.Level - 2)
            }))
            {
                Header = new HeadacheAnalysisDetailHeaderViewItem { Title = g.Key, Text = "Kopfschmerztage: " + AnalysisFigures.HeadacheDays(Headaches, d => d.ToString("MMMM yyyy") == g.Key) }
            }));
        }
    }
    #endregion

    #region MedicationAnalysisDetailViewModel
    /// <summary>
    /// The medication days of the last 30 days, then each medication with its intakes, newest first.
    /// </summary>
    public class MedicationAnalysisDetailViewModel : AnalysisSectionsViewModel
    {
        public MedicationAnalysisDetailViewModel()
        {
            Title = "Medikamente";
            var intakes = Medications.Reverse().SelectMany(e => e.MedicationsList.Select(m => (e.Date, m))).ToList();
            Sections = OrEmpty(intakes.Select(_ => new Section
            {
                Header = new MedicationAnalysisDetailHeaderViewItem { Title = "Medikamententage, letzte 30 Tage", Text = AnalysisFigures.MedicationDays(Medications, Periods[0].Contains).ToString() }
            }).Take(1).Concat(intakes.GroupBy(i => i.m.Name).Select(g => new Section(g.Select(i => new TextViewItem
            {
                Text = $"{i.Date:dd.MM.yyyy} {i.m.MedicationTimeOfDay}, Linderung: {AnalysisFigures.Reliefs[(int)i.m.PainReliefLevel]}, {i.m.Comments}".TrimEnd(',', ' ')
            }))
            {
                Header = new TitleTextIconHeaderViewItem { Title = g.Key, Text = g.Count() + "×" }
            })));
        }
    }
    #endregion

    #region Daily
    public abstract class AbstractAnalysisCategoryDailyViewModel : AnalysisSectionsViewModel
    {
    }

    /// <summary>
    /// Each day with entries, newest first: its headaches and medications, and their notes.
    /// </summary>
    public class AnalysisDailyViewModel : AbstractAnalysisCategoryDailyViewModel
    {
        public AnalysisDailyViewModel()
        {
            Title = "Tagesübersicht";
            var rows = Headaches.Select(e => (e.Date.Date, (BaseViewItem)Row("Kopfschmerz", $"{e.From:HH:mm}–{e.Until:HH:mm}, {AnalysisFigures.Levels[(int)e.Level]}")))
                .Concat(Medications.SelectMany(e => e.MedicationsList.SelectMany(m => new BaseViewItem[]
                {
                    Row(m.Name, $"{m.MedicationTimeOfDay}, Linderung: {AnalysisFigures.Reliefs[(int)m.PainReliefLevel]}"),
                    string.IsNullOrEmpty(m.Comments) ? null : new NoteViewItem { Text = m.Comments }
                }).Where(r => r != null).Select(r => (e.Date.Date, r)))).ToList();
            Sections = rows.GroupBy(r => r.Item1).OrderByDescending(g => g.Key).Select(g => Section(g.Key.ToString("ddd, dd.MM.yyyy"), g.Select(r => r.Item2)))
                .DefaultIfEmpty(Section(NoEntries, new BaseViewItem[0])).ToList();
        }
    }
    #endregion

    #region View items
    public class TitleTextIconViewItem : BaseViewItem
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public IMvxCommand Command { get; set; }
    }

    public class NoteViewItem : BaseViewItem
    {
        public string Text { get; set; }
    }

    public class HeadacheAnalysisDetailHeaderViewItem : HeaderViewItem
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class MedicationAnalysisDetailHeaderViewItem : HeaderViewItem
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class HeadacheAnalysisDetailViewItem : BaseViewItem
    {
        public string Title { get; set; }
        public string Text { get; set; }

        public enum Style
        {
            Green,
            Yellow,
            Red
        }

        public Style RowStyle { get; set; }
    }
    #endregion
}
