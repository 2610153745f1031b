using System;
using System.IO;
using System.Linq;
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class AchievementsTests
    {
        static Phone Start(string data)
        {
            var phone = new Phone(data);
            phone.Start(typeof(Setup).Assembly);
            phone.Command("screen");
            return phone;
        }

        static int Dimmed(Phone phone) => phone.Command("nav sport").Split('\n').Count(line => line.Trim() == "AchievementStickerItemView alpha=0.2");

        [Fact]
        public void FirstEntry_ShowsTheAwardedDialogOnce_AndItsStickerStaysEarnedAfterARestart()
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            var phone = Start(data);
            Assert.Equal(8, Dimmed(phone));

            var screen = Run(phone, "nav diary", "tap list_item_category_date_header_date", "tab 4", "tap YesNoQuestionItemView_YesRadioButton", "tap list_item_okay_button");
            Assert.StartsWith("[AchievementAwardedView]", screen);
            Assert.Contains("AchievementAwardedView_Title \"Erster Eintrag\"", screen);
            Assert.Contains("animation=confetti.json playing", screen);
            phone.Command("back");
            Assert.Equal(7, Dimmed(phone));

            phone = Start(data);
            Assert.Equal(7, Dimmed(phone));
            phone.Command("nav headache");
            Assert.StartsWith("[RootView]", phone.Command("tap GeneralFooterView_OkayButton"));
        }

        [Theory]
        [InlineData("5 Einträge", 5)]
        [InlineData("7 Tage in Folge eingetragen", 7)]
        public void Rule_IsEarnedAtItsCount_AndOneEntryShortEarnsNothing(string title, int count)
        {
            var achievement = Achievement.Categories.SelectMany(c => c.Achievements).Single(a => a.Title == title);
            bool EarnedBy(int days) => achievement.IsEarnedBy(Enumerable.Range(0, days).Select(i => new HeadacheEntry { Date = new DateTime(2030, 1, 1).AddDays(i) }).ToList(), new MedicationEntry[0], new CategoryEntry[0]);

            Assert.False(EarnedBy(count - 1));
            Assert.True(EarnedBy(count));
        }
    }
}
