using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using MvvmCross.Platform;
using Xunit;

namespace Tests
{
    [Collection("Phone")]
    public class AnalysisTests
    {
        [Fact]
        public void Screens_ShowTheEntriesFigures_OrTheirEmptyState()
        {
            var phone = new Phone();
            phone.Start(typeof(Setup).Assembly);
            // The output of up is joined with that of the command; the greedy pattern takes, on
            // each line, everything from the first quote to the last, so A "x" B "y" gives x" B
            // "y.
            string Run(string command) => string.Join(" ", Regex.Matches(phone.Command("up") + phone.Command(command), "\"(.*)\"").Select(m => m.Groups[1].Value));
            Assert.Matches("Tage Noch keine Einträge.*Tagesübersicht Noch keine Einträge", Run("tap title 16"));

            var today = DateTime.Today;
            var diary = Mvx.Resolve<IDiaryRepository>();
            diary.SaveCategoryEntry(new CategoryEntry { Date = today, Category = 3, Answer = "Yes" });
            diary.SaveCategoryEntry(new CategoryEntry { Date = today, Category = 5, Answer = "Notiz" });
            Run("back");
            phone.Command("nav headache");
            // The category entries alone are enough to end the empty state on home.
            Assert.DoesNotContain("Noch keine", Run("nav home"));
            diary.SaveHeadacheEntry(new HeadacheEntry { Date = today, From = today.AddHours(8), Until = today.AddHours(10), Level = HeadacheLevel.High });
            // With no From and an Until two days after Date, this entry covers 40, 39 and 38 days
            // ago.
            diary.SaveHeadacheEntry(new HeadacheEntry { Date = today.AddDays(-40), Until = today.AddDays(-38), Level = HeadacheLevel.Low });
            diary.SaveMedicationEntry(new MedicationEntry { Date = today, MedicationsList = { new Medication { Name = "Ibu", PainReliefLevel = PainReliefLevel.Medium, Comments = "gut" } } });
            Run("back"); Run("back"); // the awarded dialogs
            phone.Command("nav headache");
            // The total of 4 headache days is today plus the older entry's three days; the total
            // mean of 2 of 3 mixes the high and the low entry, while the first block holds only
            // today's high entry and shows 3 of 3.
            Assert.Matches("Tage Kopfschmerztage 1 Kopfschmerzen 1 Mittlere Stärke 3 von 3 Medikamententage 1 Ibu 1× Dieser.*Gesamt Kopfschmerztage 4 Kopfschmerzen 2 Mittlere Stärke 2 von 3", Run("nav home"));
            Assert.Matches("Stärke 3 von 3 leicht 0 mittel 0 stark 1", Run("tap title 16"));
            Assert.Matches($", Kopfschmerztage: 1 {today:dd.MM.} 08:00–10:00 stark", Run("tap title 17"));
            Assert.Single(Regex.Matches(phone.Command("screen"), "marker"));
            // The medication entry has only a Date, today at midnight, so its time reads 00:00.
            Assert.Matches($"Tage 1 Ibu 1× {today:dd.MM.yyyy} 00:00, Linderung: mittel, gut", Run("tap title 18"));
            Assert.Matches("Kopfschmerz 08:00–10:00, stark Ibu 00:00, Linderung: mittel, gut Stress Ja Notiz", Run("tap title 19"));
        }
    }
}
