/*
 * Covers the headache tab's questionnaire and its from/until DateTimeView pair. Answers are set by
 * commands that address views by name and occurrence. One test saves, restarts on the same data
 * folder and reads the entries back from IDiaryRepository. Another test checks that each time is
 * limited by the other only while both fall on the same day, and that the hint shows the allowed
 * range. A third checks that single-choice groups start empty and keep exactly one answer
 * selected.
 */
using System;
using System.IO;
using Android.App;
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using MvvmCross.Platform;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class HeadacheTests
    {
        /// <summary>
        /// Starts on the headache tab, optionally on a given data folder so a later start sees the
        /// saved entries.
        /// </summary>
        static Phone StartOnHeadacheTab(string data = null) => StartApp(data, "nav headache");

        // From 2030-01-02 14:30 until 16:00 the same day.
        static readonly string[] SameDay = { "tap DateTimeDateView 2", "date 2030-01-02", "tap TimeOfDayValueTextView 2", "time 16:00",
            "tap DateTimeDateView 1", "date 2030-01-02", "tap TimeOfDayValueTextView 1", "time 14:30" };

        [Fact]
        public void Questionnaire_IsSavedWithItsOkayButton_AndIsInTheDiaryAfterARestart()
        {
            // A new temporary folder shared by the two starts in this test.
            var data = Directory.CreateTempSubdirectory().FullName;
            var phone = StartOnHeadacheTab(data);
            Run(phone, SameDay);
            // Sets the seek bar to 3 ("stark") and picks the second area answer. It answers yes to
            // the first yes/no question and no to the second, leaves the third unanswered, and
            // picks "Unsicher" in the only group that has a third answer.
            var screen = Run(phone, "seek RangeQuestionItemView_SeekBar 3", "tap RadioButton2 1", "tap YesNoQuestionItemView_YesRadioButton 1",
                "tap YesNoQuestionItemView_NoRadioButton 2", "tap RadioButton3");
            Assert.Contains("RangeQuestionItemView_ValueTextView \"stark\"", screen);
            Assert.Contains("RadioButton3 (x) \"Unsicher\"", screen);

            // Saving resets the form, so the seek bar shows 0/3. After back, the second okay saves
            // that reset form as well, giving two entries.
            Assert.Contains("RangeQuestionItemView_SeekBar 0/3", Run(phone, "tap GeneralFooterView_OkayButton", "back", "tap GeneralFooterView_OkayButton"));

            StartOnHeadacheTab(data);
            var entries = Mvx.Resolve<IDiaryRepository>().GetHeadacheEntries();
            // The reset form's entry is expected first, with no level, and the filled one second.
            Assert.Equal(HeadacheLevel.None, entries[0].Level);
            var entry = entries[1];
            // Date holds the day at midnight, while From and Until carry the chosen times.
            Assert.Equal((new DateTime(2030, 1, 2), new DateTime(2030, 1, 2, 14, 30, 0), new DateTime(2030, 1, 2, 16, 0, 0)), (entry.Date, entry.From, entry.Until));
            Assert.Equal((HeadacheLevel.High, HeadachePainArea.Bilateral, HeadachePainDescription.None), (entry.Level, entry.Area, entry.PainDescription));
            // The third yes/no question was never answered, so it is stored as Undefined.
            Assert.Equal((YesNoUndefined.Yes, YesNoUndefined.No, YesNoUndefined.Undefined), (entry.DidActivityWorsenTheHeadache, entry.DidNauseaOrVomitingOccur, entry.DidHeadacheAccompaniedByPhotoSensitivity));
            Assert.Equal(YesNoUnsureUndefined.Unsure, entry.DidAuraSymptomsOccur);
        }

        [Fact]
        public void DateTimeView_LimitsTheTimeOnlyOnTheOtherTimesDay()
        {
            var phone = StartOnHeadacheTab();
            Run(phone, SameDay);

            // Until cannot go before from on the same day. The hint gives the range 14:30 to
            // 23:59, and the until value stays at 16:00.
            var screen = Run(phone, "tap TimeOfDayValueTextView 2", "time 14:29");
            Assert.Contains("Hinweis: Bitte eine Uhrzeit von 14:30 bis 23:59 wählen.", screen);
            Assert.Contains("TimeOfDayTypeLabelTextView \"Uhrzeit\"\n          TimeOfDayValueTextView \"16:00\"\n          HoursLabelTextView \"Std.\"\n          MinutesLabelTextView \"Min.\"", screen);
            // Likewise, from cannot pass until; 16:01 is refused with a hint naming 16:00.
            Assert.Contains("Hinweis: Bitte eine Uhrzeit bis 16:00 wählen.", Run(phone, "tap TimeOfDayValueTextView 1", "time 16:01"));

            // Once until falls on the next day, from 23:00 and until 10:00 are both accepted with
            // no hint.
            screen = Run(phone, "tap DateTimeDateView 2", "date 2030-01-03", "tap TimeOfDayValueTextView 1", "time 23:00", "tap TimeOfDayValueTextView 2", "time 10:00");
            Assert.DoesNotContain("Hinweis", screen);
            Assert.Contains("TimeOfDayValueTextView \"23:00\"", screen);
            Assert.Contains("TimeOfDayValueTextView \"10:00\"", screen);

            // Set at seconds past 23:59 on a day with no limit of its own: kept at that day's 23:59.
            var view = new DateTimeView(Application.Context) { MaximumValue = new DateTime(2030, 1, 3, 10, 0, 0), Value = new DateTime(2030, 1, 1, 23, 59, 30) };
            Assert.Equal(new DateTime(2030, 1, 1, 23, 59, 0), view.Value);
        }

        [Fact]
        public void SingleChoice_StartsUnselected_ShowsOnlyItsAnswers_AndKeepsOneSelected()
        {
            var phone = StartOnHeadacheTab();
            var screen = phone.Command("screen");
            // No radio button is selected at start, and only one question shows a third answer.
            Assert.DoesNotContain("(x)", screen);
            Assert.Single(screen.Split('\n'), line => line.Contains("RadioButton3"));

            // Picking the second answer clears the first, so the group keeps one selection.
            screen = Run(phone, "tap RadioButton1 1", "tap RadioButton2 1");
            Assert.Contains("RadioButton1 ( ) \"einseitig\"", screen);
            Assert.Contains("RadioButton2 (x) \"beidseitig\"", screen);
        }
    }
}
