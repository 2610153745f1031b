/*
 * Runs the diary: a list of days, and for a chosen day a pager with one page per category.
 * DiaryViewModel builds the day list on each appearance, and a tap passes the date to
 * DiaryCategoryPagingViewModel. That view model opens one DiaryCategoryViewModel per title in
 * Titles, whose index is the category number used throughout. Each page rebuilds its sections from
 * the repository. Headaches are shown only. Medications switch between a list and an add form
 * through EntryMode. Sleep, stress, drinks and notes edit a single CategoryEntry per day and
 * category, saved with the footer button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.UI;
using QuasaDex.Core.Core;
using QuasaDex.Misc.Core.TimeOfDay;
using SQLite;

namespace EvraLio.Core
{
    using Section = NMSectionViewItem<BaseViewItem, CategoryDateHeaderViewItem, OkayButtonViewItem>;

    #region DiaryViewModel
    public enum EntryMode
    {
        None,
        Medication
    }

    /// <summary>
    /// Answer is stored per category: for 2 it is "fromTicks|untilTicks", for 3 the YesNoUndefined
    /// name, for 4 an index into Drinks, and for 5 the note text. A null Answer makes the
    /// repository delete the row on save.
    /// </summary>
    public class CategoryEntry
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public int Category { get; set; }
        public string Answer { get; set; }
    }

    public class DiaryViewModel : BaseViewModel
    {
        private readonly IDiaryRepository _diaryRepository;

        public DiaryViewModel(IDiaryRepository diaryRepository)
        {
            _diaryRepository = diaryRepository;
            Title = "Tagebuch";
        }

        private IList<CategoryDateHeaderViewItem> _days;
        public IList<CategoryDateHeaderViewItem> Days
        {
            get { return _days; }
            private set { SetProperty(ref _days, value); }
        }

        /// <summary>
        /// Passes the tapped header's date as the navigation parameter "date", read by
        /// DiaryCategoryPagingViewModel.Init.
        /// </summary>
        public IMvxCommand ShowDayCommand => new MvxCommand<CategoryDateHeaderViewItem>(day => ShowViewModel<DiaryCategoryPagingViewModel>(new { date = day.Date }));

        public override void OnViewModelWillAppear()
        {
            // Collects one (date, label) pair per headache, per medication taken and per category
            // answer. Medications contribute one pair per listed medication, not one per entry.
            var entries = _diaryRepository.GetHeadacheEntries().Select(e => (e.Date, $"Kopfschmerz {e.From:HH:mm}–{e.Until:HH:mm}"))
                .Concat(_diaryRepository.GetMedicationEntries().SelectMany(e => e.MedicationsList.Select(m => (e.Date, m.Name))))
                .Concat(_diaryRepository.GetCategoryEntries().Select(e => (e.Date, DiaryCategoryViewModel.Titles[e.Category]))).ToList();
            // Today is always listed, even with no entries, so there is a day to start from. Dates
            // are compared exactly, and a day's title joins its labels, such as "Kopfschmerz
            // 08:00–10:00, Ibuprofen".
            Days = entries.Select(e => e.Date).Append(DateTime.Today).Distinct().OrderByDescending(date => date).Select(date => new CategoryDateHeaderViewItem
            {
                Date = date,
                Title = string.Join(", ", entries.Where(e => e.Date == date).Select(e => e.Item2))
            }).ToList();
        }
    }
    #endregion

    #region DiaryCategoryPagingViewModel
    public class DiaryCategoryPagingViewModel : AbstractDetailViewModel
    {
        private static readonly int[] Colors = { 0xE35D5D, 0xF2994A, 0xF2C94C, 0x6FCF97, 0x56CCF2, 0x9B51E0 };
        private DateTime _date;

        public DiaryCategoryPagingViewModel()
        {
            // One tab per title, so tab index i is category i.
            EntryCategoryBarViewItems = DiaryCategoryViewModel.Titles.Select((title, i) => new EntryCategoryBarViewItem
            {
                Title = title,
                ImageResource = new ImageResource { ResourceName = "ic_diary_category" },
                ColorResource = new MvxColor(Colors[i] >> 16, Colors[i] >> 8, Colors[i])
            }).ToList();
        }

        /// <summary>
        /// Called by MvvmCross with the navigation parameter before Start runs, so _date is set
        /// when the pages are opened.
        /// </summary>
        public void Init(DateTime date) => _date = date;

        public override void Start()
        {
            base.Start();

            // Page i is opened with category i, matching the tab built for the same index.
            for (var i = 0; i < EntryCategoryBarViewItems.Count; i++)
                ShowViewModel<DiaryCategoryViewModel>(new { date = _date, category = i });
        }
    }
    #endregion

    #region DiaryCategoryViewModel
    public class DiaryCategoryViewModel : BaseViewModel
    {
        private const string NoEntries = "Keine Einträge";
        public static readonly string[] Titles = { "Kopfschmerz", "Medikamente", "Schlaf", "Stress", "Trinken", "Notizen" };
        /// <summary>
        /// Reliefs is indexed by PainReliefLevel's numeric value, with "offen" as the unset level.
        /// Drinks is indexed by the stored drinks answer.
        /// </summary>
        public static readonly string[] Reliefs = { "offen", "gar nicht", "wenig", "mittel", "gut" }, Drinks = { "wenig", "mittel", "viel" };
        private readonly IDiaryRepository _diaryRepository;
        private DateTime _date;
        private int _category;

        public DiaryCategoryViewModel(IDiaryRepository diaryRepository)
        {
            _diaryRepository = diaryRepository;
            // Switching mode rebuilds every section, which is how the medication page moves
            // between its list and its form.
            UpdateEntryModeCommand = new MvxCommand<EntryMode>(mode =>
            {
                EntryMode = mode;
                CreateSections();
            });
        }

        /// <summary>
        /// Starts as None, so a medication page first shows its list.
        /// </summary>
        public EntryMode EntryMode { get; protected set; }

        public IMvxCommand UpdateEntryModeCommand { get; protected set; }

        private IList<Section> _sections;
        public IList<Section> Sections
        {
            get { return _sections; }
            private set { SetProperty(ref _sections, value); }
        }

        /// <summary>
        /// Called with the navigation parameters from DiaryCategoryPagingViewModel, and builds the
        /// page's first sections.
        /// </summary>
        public void Init(DateTime date, int category)
        {
            _date = date;
            _category = category;
            CreateSections();
        }

        private void CreateSections()
        {
            // The category-titled section is used by every branch except headaches that have
            // entries.
            var section = new Section { Header = Header(Titles[_category]) };
            IList<Section> sections = new List<Section> { section };
            if (_category == 0)
            {
                // Headaches are read only here: one header-only section per headache on exactly
                // this date. If there are none, the titled section with "Keine Einträge" takes
                // their place.
                sections = _diaryRepository.GetHeadacheEntries().Where(e => e.Date == _date)
                    .Select(e => new Section { Header = Header($"{e.From:HH:mm} – {e.Until:HH:mm} Uhr") }).ToList();
                if (sections.Count == 0)
                {
                    section.Items.Add(new EmptyStatusTextViewItem { Text = NoEntries });
                    sections.Add(section);
                }
            }
            else if (_category == 1)
                CreateMedicationRows(section);
            else
            {
                // The day's existing entry, or a new unsaved one with Id 0 that the repository
                // will insert.
                var entry = _diaryRepository.GetCategoryEntries().FirstOrDefault(e => e.Date == _date && e.Category == _category) ?? new CategoryEntry { Date = _date, Category = _category };
                // One command serves both the footer and the note's Done action, and saves
                // whatever the question row has written into entry.Answer.
                var save = new MvxCommand(() => _diaryRepository.SaveCategoryEntry(entry));
                section.Items.Add(CreateQuestionRow(entry, save));
                section.Footer = new OkayButtonViewItem { Title = "Speichern", Command = save };
            }
            Sections = sections;
        }

        private CategoryDateHeaderViewItem Header(string title) => new CategoryDateHeaderViewItem { Date = _date, Title = title };

        private void CreateMedicationRows(Section section)
        {
            var entries = _diaryRepository.GetMedicationEntries();
            // A day without a saved entry gets a new one with Id 0, so the repository inserts it
            // instead of updating.
            MedicationEntry Day(DateTime date) => entries.FirstOrDefault(e => e.Date == date) ?? new MedicationEntry { Date = date };
            var entry = Day(_date);
            if (EntryMode == EntryMode.None)
            {
                // List mode: the day's medications sorted by time, or "Keine Einträge" if there
                // are none. The footer then switches to the form.
                foreach (var medication in entry.MedicationsList.OrderBy(m => m.MedicationTimeOfDay))
                    section.Items.Add(new MedicationEntryViewItem { Text = $"{medication.MedicationTimeOfDay.ToString("HH:mm")} {medication.Name}, Linderung: {Reliefs[(int)medication.PainReliefLevel]}" });
                if (section.Items.Count == 0)
                    section.Items.Add(new EmptyStatusTextViewItem { Text = NoEntries });
                section.Footer = new OkayButtonViewItem { Title = "Medikament hinzufügen", Command = new MvxCommand(() => UpdateEntryModeCommand.Execute(EntryMode.Medication)) };
                return;
            }

            var relief = PainReliefLevel.None;
            var comment = new TextEntryViewItem { Hint = "Bemerkung" };
            // The form starts at this page's day with the current time of day, so a time picked in
            // the form can move the entry to another day.
            var nameAndTime = new TextAndDatePickerViewItem { Hint = "Medikament", Date = _date + DateTime.Now.TimeOfDay };
            nameAndTime.DoneCommand = new MvxCommand(() =>
            {
                // A blank name saves nothing, but the form still closes back to the list.
                if (!string.IsNullOrWhiteSpace(nameAndTime.Text))
                {
                    // The entry is looked up again for the picked date, since that date can differ
                    // from the page's own day.
                    entry = Day(nameAndTime.Date.Date);
                    entry.MedicationsList.Add(new Medication { MedicationTimeOfDay = nameAndTime.Date.GetTimeOfDay(), Name = nameAndTime.Text.Trim(), PainReliefLevel = relief, Comments = comment.Text });
                    _diaryRepository.SaveMedicationEntry(entry);
                }
                UpdateEntryModeCommand.Execute(EntryMode.None);
            });
            section.Items.Add(nameAndTime);
            // Every distinct name ever entered becomes a quick pick, and picking one fills the
            // name field.
            var names = entries.SelectMany(e => e.MedicationsList).Select(m => m.Name).Distinct().Select(name => new TextViewItem { Text = name }).ToList();
            if (names.Count > 0)
                section.Items.Add(new MedicationNamesViewItem { Names = names, SelectNameCommand = new MvxCommand<TextViewItem>(name => nameAndTime.Text = name.Text) });
            // Options skip "offen", so slider position v maps to level v+1. For example, v = 3 is
            // "gut". Untouched, relief stays None.
            section.Items.Add(new QuestionWithOptionsSliderViewItem("Wie gut hat es geholfen?", Reliefs.Skip(1).ToList(), v => relief = (PainReliefLevel)(v + 1)));
            section.Items.Add(comment);
            // The save button runs the same command as the picker's Done, so both paths save and
            // close the form identically.
            section.Footer = new OkayButtonViewItem { Title = "Speichern", Command = nameAndTime.DoneCommand };
        }

        private BaseViewItem CreateQuestionRow(CategoryEntry entry, IMvxCommand save)
        {
            // The answer as loaded, before the row's callbacks change entry.Answer.
            var kept = entry.Answer;
            switch (_category)
            {
                case 2:
                    // Without a saved answer, sleep defaults to 2 hours before the page's date and
                    // 6 hours after it. For a date at midnight that is 22:00 the evening before
                    // until 06:00.
                    var times = kept?.Split('|').Select(long.Parse).ToArray() ?? new[] { _date.AddHours(-2).Ticks, _date.AddHours(6).Ticks };
                    var sleep = new FromToDatePickerViewItem { From = new DateTime(times[0]), Until = new DateTime(times[1]) };
                    sleep.PropertyChanged += (s, e) => entry.Answer = sleep.From.Ticks + "|" + sleep.Until.Ticks;
                    // The answer is written at once, so the default times are saved even if the
                    // pickers are never touched.
                    entry.Answer = string.Join("|", times);
                    return sleep;
                case 3:
                    var stress = new YesNoQuestionViewItem("Hatten Sie Stress?", a => entry.Answer = a.ToString());
                    // Replays the stored answer through the row's command so the row shows it;
                    // unparsable or missing answers leave it unset.
                    if (Enum.TryParse(kept, out YesNoUndefined answer))
                        stress.AnswerCommand.Execute(answer);
                    return stress;
                case 4:
                    var drinks = new RangeQuestionViewItem("Wie viel haben Sie getrunken?", Drinks, v => entry.Answer = v.ToString());
                    // Shows the stored index, or the first option when there is none or it does
                    // not parse.
                    drinks.ValueSelectedCommand.Execute(int.TryParse(kept, out var value) ? value : 0);
                    return drinks;
                default:
                    var note = new TextEntryViewItem { Hint = "Notiz", MaxLines = 5, Text = kept, DoneCommand = save };
                    // Clearing the note sets Answer to null, which makes the next save delete the
                    // entry.
                    note.PropertyChanged += (s, e) => entry.Answer = note.Text == "" ? null : note.Text;
                    return note;
            }
        }
    }

    public class EmptyStatusTextViewItem : BaseViewItem
    {
        public string Text { get; set; }
    }

    public class QuestionWithOptionsSliderViewItem : RangeQuestionViewItem
    {
        public QuestionWithOptionsSliderViewItem(string question, IList<string> options, Action<int> answered) : base(question, options, answered)
        {
            // The options joined into one label, such as "gar nicht | wenig | mittel | gut".
            Options = string.Join(" | ", options);
        }

        public string Options { get; }
    }

    public class TextAndDatePickerViewItem : BaseViewItem
    {
        public string Hint { get; set; }
        public int MaxLines { get; set; } = 1;

        private string _text;
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        public DateTime Date { get; set; }
        /// <summary>
        /// Each read yields a new command, which writes the typed text into Text and raises its
        /// change notification.
        /// </summary>
        public IMvxCommand TextChangedCommand => new MvxCommand<string>(text => Text = text);
        public IMvxCommand DoneCommand { get; set; }
    }

    public class TextEntryViewItem : TextAndDatePickerViewItem
    {
    }

    public class MedicationEntryViewItem : BaseViewItem
    {
        public string Text { get; set; }
    }

    public class MedicationNamesViewItem : BaseViewItem
    {
        public IList<TextViewItem> Names { get; set; }
        public IMvxCommand SelectNameCommand { get; set; }
    }
    #endregion
}
