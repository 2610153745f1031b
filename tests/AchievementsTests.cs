using System;
using System.IO;
using System.Linq;
using Android.StandIn;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class AchievementsTests
    {
        /// <summary>
        /// Counts the sport-screen lines that, once trimmed, are a sticker view at alpha 0.2; a
        /// sticker at any other alpha is not counted.
        /// </summary>
        static int Dimmed(Phone phone) => phone.Command("nav sport").Split('\n').Count(line => line.Trim() == "AchievementStickerItemView alpha=0.2");

        [Fact]
        public void FirstEntry_ShowsTheAwardedDialogOnce_AndItsStickerStaysEarnedAfterARestart()
        {
            // Passing this same fresh folder to the second StartApp makes that start read the data
            // saved by the first.
            var data = Directory.CreateTempSubdirectory().FullName;
            var phone = StartApp(data);
            Assert.Equal(8, Dimmed(phone));

            var screen = Run(phone, "nav diary", "tap list_item_category_date_header_date", "tab 4", "tap YesNoQuestionItemView_YesRadioButton", "tap list_item_okay_button");
            Assert.StartsWith("[AchievementAwardedView]", screen);
            Assert.Contains("AchievementAwardedView_Title \"Erster Eintrag\"", screen);
            Assert.Contains("animation=confetti.json playing", screen);
            phone.Command("back");
            Assert.Equal(7, Dimmed(phone));

            phone = StartApp(data);
            Assert.Equal(7, Dimmed(phone));
            phone.Command("nav headache");
            // The next save lands on the root view, so the awarded dialog is not shown a second
            // time.
            Assert.StartsWith("[RootView]", phone.Command("tap GeneralFooterView_OkayButton"));
        }

        [Fact]
        public void EntryAndDayRules_AreEarnedAtTheirCount_AndOneShortEarnsNothing()
        {
            var phone = StartApp();
            string Headache(int daysAgo)
            {
                var day = "date " + DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");
                return Run(phone, "nav headache", "tap DateTimeDateView 1", day, "tap DateTimeDateView 2", day, "tap GeneralFooterView_OkayButton");
            }

            Headache(0);
            phone.Command("back");
            // Days 0 and 2 leave a gap, so nothing is earned and the save returns to the root
            // view.
            Assert.StartsWith("[RootView]", Headache(2));
            Assert.Contains("\"3 Tage in Folge eingetragen\"", Headache(1));
            phone.Command("back");
            // Both of these entries fall on day 9: the fourth entry earns nothing and the fifth
            // earns the five-entry award, so several entries on one day each count.
            Assert.StartsWith("[RootView]", Headache(9));
            Assert.Contains("\"5 Einträge\"", Headache(9));
        }
    }
}
