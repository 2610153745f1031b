using System.IO;
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using MvvmCross.Platform;
using QuasaDex.Misc.Core.TimeOfDay;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class DiaryTests
    {
        static Phone Today(string data = null)
        {
            var phone = new Phone(data);
            phone.Start(typeof(Setup).Assembly);
            Run(phone, "screen", "nav diary", "tap list_item_category_date_header_date 1");
            return phone;
        }

        [Fact]
        public void MedicationAndNote_AreKept_ButNothingEnteredIsNot()
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            Assert.Contains("\"08:15 Ibuprofen, Linderung: gut\"", Run(Today(data), "tab 5", "tap list_item_okay_button", "tab 2", "tap list_item_okay_button",
                "tap list_item_okay_button", "tap list_item_okay_button", "type list_item_text_entry Ibuprofen", "tap TimeOfDayValueTextView",
                "time 8:15", "seek RangeQuestionItemView_SeekBar 3", "tap list_item_okay_button", "back", "back"));
            Run(Today(data), "tab 6", "type list_item_text_entry Viel Wasser", "done list_item_text_entry");

            var diary = Mvx.Resolve<IDiaryRepository>();
            var medication = Assert.Single(Assert.Single(diary.GetMedicationEntries()).MedicationsList);
            Assert.Equal(("Ibuprofen", new TimeOfDay(8, 15, 0), PainReliefLevel.High), (medication.Name, medication.MedicationTimeOfDay, medication.PainReliefLevel));
            Assert.Equal("Viel Wasser", Assert.Single(diary.GetCategoryEntries()).Answer);
        }

        [Fact]
        public void Back_LeavesTheEntryModeFirst_ThenThePager()
        {
            var phone = Today();
            var screen = Run(phone, "tab 2", "tap list_item_okay_button", "back");
            Assert.Contains("page 2/6", screen);
            Assert.Contains("\"Medikament hinzufügen\"", screen);
            Assert.Contains("toolbar \"Tagebuch\"", phone.Command("back"));
        }

        [Fact]
        public void Tab_MovesThePager_AndThePagerTheTab()
        {
            var phone = Today();
            Assert.Contains("page 3/6", phone.Command("tab 3"));
            Assert.Contains("tab 5*", phone.Command("page 5"));
        }
    }
}
