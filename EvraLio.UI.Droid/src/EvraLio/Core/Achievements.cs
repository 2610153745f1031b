/*
 * Defines achievements as a title plus a rule over the diary's headache, medication and category
 * entries, and awards them. Categories is the one shared table: AchievementService walks it after
 * every saved entry, and AchievementsViewModel turns it into stickers. An achievement counts as
 * awarded once a boolean preference keyed by "Erfolg: " plus its title is set. This means titles
 * double as storage keys and must stay unique and unchanged across all categories. Awarding stores
 * the flag and then navigates to AchievementAwardedViewModel with the title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using QuasaDex.Data.Core.UserPreferences;

namespace EvraLio.Core
{
    #region Achievement
    /// <summary>
    /// An achievement, earned when its rule holds for the diary's entries.
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// The order here is the order of the stickers on screen and the order in which
        /// achievements are checked and announced.
        /// </summary>
        public static readonly (string Title, Achievement[] Achievements)[] Categories =
        {
            ("Tagebuch", new[] { new Achievement("Erster Eintrag", (h, m, c) => h.Count + m.Count + c.Count >= 1), Entries(5), Entries(25) }),
            ("Ausdauer", new[] { DaysInARow(3), DaysInARow(7), DaysInARow(30) }),
            ("Medikamente", new[] { MedicationDays(1, "Erste Medikamente eingetragen"), MedicationDays(10, "Medikamente an 10 Tagen eingetragen") })
        };

        public Achievement(string title, Func<IList<HeadacheEntry>, IList<MedicationEntry>, IList<CategoryEntry>, bool> isEarnedBy)
        {
            Title = title;
            IsEarnedBy = isEarnedBy;
        }

        public string Title { get; }

        public Func<IList<HeadacheEntry>, IList<MedicationEntry>, IList<CategoryEntry>, bool> IsEarnedBy { get; }

        /// <summary>
        /// For example, Entries(5) is earned once the three lists together hold at least 5 entries,
        /// whatever their kind.
        /// </summary>
        private static Achievement Entries(int count) => new Achievement(count + " Einträge", (h, m, c) => h.Count + m.Count + c.Count >= count);

        /// <summary>
        /// Counts medication entries that list at least one medication, not distinct dates.
        /// </summary>
        private static Achievement MedicationDays(int count, string title) => new Achievement(title, (h, m, c) => m.Count(e => e.MedicationsList.Count > 0) >= count);

        private static Achievement DaysInARow(int count) => new Achievement(count + " Tage in Folge eingetragen", (h, m, c) =>
        {
            // Headache and medication dates are cut to the day, and category dates are used as
            // stored. The set removes duplicates so several entries on one day count once.
            var days = new HashSet<DateTime>(h.Select(e => e.Date.Date).Concat(m.Select(e => e.Date.Date)).Concat(c.Select(e => e.Date)));
            // Earned when some day is followed by the next count−1 days. For count 3 and days
            // {1st, 2nd, 3rd}, day 1st finds 2nd and 3rd. For count 1 the range is empty, so any
            // single day earns it.
            return days.Any(day => Enumerable.Range(1, count - 1).All(i => days.Contains(day.AddDays(i))));
        });
    }
    #endregion

    #region AchievementService
    /// <summary>
    /// On each saved entry shows every newly earned achievement once; the awarded ones are kept in
    /// the user preferences.
    /// </summary>
    public class AchievementService
    {
        private readonly IDiaryRepository _diaryRepository;
        private readonly INMUserPreferencesService _preferences;

        public AchievementService(IDiaryRepository diaryRepository, INMUserPreferencesService preferences)
        {
            _diaryRepository = diaryRepository;
            _preferences = preferences;
            // Checks run only while this service exists, and the handler is never removed.
            _diaryRepository.EntrySaved += (sender, e) => CheckAchievements();
        }

        /// <summary>
        /// A missing preference reads as false, so every achievement starts unearned.
        /// </summary>
        public bool IsAwarded(Achievement achievement) => _preferences.GetBool("Erfolg: " + achievement.Title, false);

        private void CheckAchievements()
        {
            var headacheEntries = _diaryRepository.GetHeadacheEntries();
            var medicationEntries = _diaryRepository.GetMedicationEntries();
            // The query is lazy, so category entries are fetched anew for each achievement whose
            // rule actually runs. The && skips the rule for ones already awarded.
            foreach (var achievement in Achievement.Categories.SelectMany(c => c.Achievements).Where(a => !IsAwarded(a) && a.IsEarnedBy(headacheEntries, medicationEntries, _diaryRepository.GetCategoryEntries())))
            {
                // The flag is stored before the screen is shown, so a later save never announces
                // the same achievement again. Several achievements earned by one save each open
                // their own screen.
                _preferences.PutBool("Erfolg: " + achievement.Title, true);
                Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(MvxViewModelRequest.For(typeof(AchievementAwardedViewModel), new { title = achievement.Title }));
            }
        }
    }
    #endregion

    #region AchievementsViewModel
    public class AchievementStickerViewItem
    {
        public string Title { get; set; }
        public bool IsEarned { get; set; }
    }

    public class AchievementCategoryViewItem
    {
        public string Title { get; set; }
        public IList<AchievementStickerViewItem> Stickers { get; set; }
    }

    /// <summary>
    /// Root of the achievements tab: each category with its stickers.
    /// </summary>
    public class AchievementsViewModel : BaseViewModel
    {
        public AchievementsViewModel(AchievementService achievementService)
        {
            Title = "Erfolge";
            // A snapshot taken once at construction: achievements earned later show only when a
            // new view model is created.
            Categories = Achievement.Categories.Select(c => new AchievementCategoryViewItem
            {
                Title = c.Title,
                Stickers = c.Achievements.Select(a => new AchievementStickerViewItem { Title = a.Title, IsEarned = achievementService.IsAwarded(a) }).ToList()
            }).ToList();
        }

        public IList<AchievementCategoryViewItem> Categories { get; }
    }
    #endregion

    #region AchievementAwardedViewModel
    public class AchievementAwardedViewModel : BaseViewModel
    {
        public string AnimationAssetName => "confetti.json";

        /// <summary>
        /// Receives the title passed by AchievementService's navigation request.
        /// </summary>
        public void Init(string title) => Title = title;
    }
    #endregion
}
