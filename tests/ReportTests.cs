/*
 * Covers the report screens' share button. Share seeds the diary with headache and medication
 * entries and returns to the root view. It then shows the given view model, taps share, and finds
 * the shared file under the phone's data folder. The doctor's report PDF is parsed by Rows into
 * one text line per table row and compared with the expected layout. The database export zip is
 * opened with the password shown on the screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvraLio.Core;
using EvraLio.UI.Droid;
using ICSharpCode.SharpZipLib.Zip;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using SQLite;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class ReportTests
    {
        // Headaches on these days of 2030 (levels from none up, kept as many hours after midnight), 27 medications on the last one's day; the screen after its button, the file shared.
        static (string Screen, string File) Share<T>(params int[] days)
        {
            var phone = StartApp();
            var diary = Mvx.Resolve<IDiaryRepository>();
            // For example, days (0, 60, 29) give 1 January, 2 March and 30 January 2030, at
            // indices 0, 1 and 2.
            var dates = days.Select(day => new DateTime(2030, 1, 1).AddDays(day)).ToList();
            // IndexOf returns a day's first position, so a repeated day shares the hour and level
            // of its first occurrence.
            dates.ForEach(date => diary.SaveHeadacheEntry(new HeadacheEntry { Date = date.AddHours(dates.IndexOf(date)), From = date.AddHours(8), Until = date.AddHours(9), Level = (HeadacheLevel)dates.IndexOf(date) + 1 }));
            diary.SaveMedicationEntry(new MedicationEntry { Date = dates.Last(), MedicationsList = Enumerable.Range(1, 27).Select(i => new Medication { Name = "M" + i, Comments = "K", PainReliefLevel = PainReliefLevel.Medium }).ToList() });
            // Presses back until the root view is on top, so the report is shown from a known
            // screen.
            for (phone.Command("screen"); !(phone.TopActivity is RootView); phone.Command("back")) { }
            phone.Post(() => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(T))));
            phone.Command("screen");
            var screen = phone.Command("tap ShareView_Button");
            // The file path is the part of the shared stream URI after the package name, up to the
            // end of that line, appended to the data folder.
            return (screen, phone.DataFolder + screen.Split("kopfschmerzwissen")[1].Split('\n')[0]);
        }

        // A page's rows of texts (each in the cell filled before it); below the header a text is named after its column's option, zeros left out.
        static string[] Rows(PdfPage page)
        {
            // Walks the page's content operators in order: each "re" remembers a rectangle, and
            // each "Tj" text takes that rectangle's x and y. Text drawn before any rectangle gets
            // null coordinates.
            var content = ContentReader.ReadContent(page);
            var cells = new List<(string X, string Y, string Text)>();
            CSequence cell = null;
            foreach (var op in Enumerable.Range(0, content.Count).Select(i => (COperator)content[i]))
                if (op.Name == "re")
                    cell = op.Operands;
                else if (op.Name == "Tj")
                    cells.Add((cell?[0].ToString(), cell?[1].ToString(), ((CString)op.Operands[0]).Value));
            // Texts with the same y form one row, and rows keep the order of their first text.
            var rows = cells.GroupBy(c => c.Y).ToList();
            // The third row holds the option labels, keyed by x. ToDictionary throws if two labels
            // share an x.
            var options = rows[2].ToDictionary(c => c.X, c => c.Text + ":");
            // The first three rows are joined plainly. Later rows drop "0" texts and prefix each
            // text with its column's option, for example "leicht:X"; a text whose x has no option
            // gets no prefix.
            return rows.Select((row, i) => string.Join(" ", row.Where(c => i < 3 || c.Text != "0").Select(c => (i < 3 ? "" : options.GetValueOrDefault(c.X)) + c.Text))).ToArray();
        }

        [Fact]
        public void DoctorsReport_SharesAPdf_MarksAndTotalsOf30DaysUnderTheirOptions_MedicationPagesOf26Rows()
        {
            var (screen, file) = Share<DoctorsReportViewModel>(0, 60, 29);
            Assert.Contains("Teilen – application/pdf\n  STREAM: content://de.ixravik_frankfurt.kopfschmerzwissen/files/cache/Arztbericht.pdf", screen);
            using var pdf = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            var pages = pdf.Pages.Cast<PdfPage>().Select(Rows).ToList();
            // Rows run newest first and are grouped into 30-day spans. 2 March stands alone with
            // its own total, while 30 January and 1 January, 29 days apart, share a total of 2.
            Assert.Equal(new[] { "Kopfschmerz-Tagebuch: Arztbericht",
                "Datum Uhrzeit Stärke Ort Art Schlim- mer bei Aktivität Übelkeit, Erbrechen Licht- empfind- lich Lärm- empfind- lich Aura Medika- mente",
                "keine leicht mittel stark einseitig beidseitig stechend drückend ja nein ja nein ja nein ja nein ja nein unsicher ja nein",
                "02.03.30- 02.03.30 08:00-09:00 leicht:X nein:X", "Total 1 x Kopfschmerz leicht:1 nein:1",
                "30.01.30- 30.01.30 08:00-09:00 mittel:X ja:X", "01.01.30- 01.01.30 08:00-09:00 keine:X nein:X",
                "Total 2 x Kopfschmerzen keine:1 mittel:1 ja:1 nein:1" }, pages[0]);
            // The 27 medications fill page 1 with the 3 header rows plus 26 rows, and page 2 with
            // 3 plus 1. Only a page's first medication row carries the date.
            Assert.Equal((29, 4, "30.01.30 00:00 M1 mittel:X K", "00:00 M27 mittel:X K"), (pages[1].Length, pages[2].Length, pages[1][3], pages[2][3]));
            // Every page is 842 points high, the height of A4.
            Assert.All(pdf.Pages.Cast<PdfPage>(), page => Assert.Equal(842, page.Height.Point));
        }

        [Fact]
        public void DatabaseExport_SharesTheDiary_ThatOpensOnlyWithTheShownPassword()
        {
            // One headache on day 3, that is 4 January, at index 0, so no hours are added.
            var (screen, file) = Share<DatabaseExportViewModel>(3);
            Assert.Contains("Teilen – application/binary\n  STREAM: content://de.ixravik_frankfurt.kopfschmerzwissen/files/cache/Datenexport.zip", screen);
            // The password is read from the screen, up to the end of its line.
            var password = screen.Split("Der Datenexport öffnet sich nur mit diesem Passwort: ")[1].Split('\n')[0];
            // Reading the first entry fails with no password and with a wrong one.
            foreach (var wrong in new[] { null, password + "x" })
                Assert.Throws<ZipException>(() => new ZipFile(file) { Password = wrong }.GetInputStream(0).ReadByte());
            using (var zip = new ZipFile(file) { Password = password })
                zip.GetInputStream(zip.GetEntry("Diary.db3")).CopyTo(File.Create(file + ".db3"));
            // The extracted database holds the single seeded entry with its date unchanged.
            Assert.Equal(new DateTime(2030, 1, 4), new SQLiteConnection(file + ".db3").Table<HeadacheEntry>().Single().Date);
        }
    }
}
