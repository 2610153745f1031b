using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.StandIn;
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

namespace Tests
{
    /// <summary>
    /// The doctor's report and the database export, from their screens to the shared files.
    /// </summary>
    [Collection("Phone")]
    public class ReportTests
    {
        static HeadacheEntry Headache(int day, HeadacheLevel level, HeadachePainArea area = 0) =>
            new HeadacheEntry { Date = new DateTime(2030, 1, 1).AddDays(day), From = new DateTime(2030, 1, 1, 8, 0, 0).AddDays(day), Until = new DateTime(2030, 1, 1, 9, 30, 0).AddDays(day), Level = level, Area = area };

        // Saves the entries, taps the screen's button and gives the screen and the file the chooser shares.
        static (string Screen, string File) Share<TViewModel>(string button, IEnumerable<HeadacheEntry> headaches = null, MedicationEntry medications = null)
        {
            var phone = new Phone();
            phone.Start(typeof(Setup).Assembly);
            phone.Command("screen");
            var diary = Mvx.Resolve<IDiaryRepository>();
            foreach (var entry in headaches ?? new HeadacheEntry[0])
                diary.SaveHeadacheEntry(entry);
            if (medications != null)
                diary.SaveMedicationEntry(medications);
            phone.Post(() => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel))));
            phone.Command("screen");
            var screen = phone.Command("tap " + button);
            var uri = screen.Split('\n').Single(l => l.Contains("STREAM: content://")).Split('/', 4)[3];
            return (screen, Path.Combine(phone.DataFolder, uri));
        }

        static double Number(CObject number) => double.Parse(number.ToString(), CultureInfo.InvariantCulture);

        // Each row's texts left to right (a text stands in the cell filled before it, texts outside cells in a first row);
        // below the header rows, a text in an option's column is named after the option, zeros left out.
        static List<string> Rows(PdfPage page)
        {
            var cells = new List<(double X, double Y, string Text)>();
            var content = ContentReader.ReadContent(page);
            CSequence cell = null;
            foreach (var op in Enumerable.Range(0, content.Count).Select(i => content[i]).OfType<COperator>())
                if (op.Name == "re")
                    cell = op.Operands;
                else if (op.Name == "Tj")
                    cells.Add((cell == null ? 0 : Number(cell[0]), cell == null ? double.MaxValue : Number(cell[1]), ((CString)op.Operands[0]).Value));
            var rows = cells.GroupBy(c => c.Y).OrderByDescending(r => r.Key).Select(r => r.OrderBy(c => c.X).ToList()).ToList();
            var options = rows.Count > 2 ? rows[2].ToDictionary(c => c.X, c => c.Text + ":") : null;
            return rows.Select((row, i) => string.Join(" ", row.Where(c => i < 3 || c.Text != "0").Select(c => (i < 3 ? "" : options.GetValueOrDefault(c.X)) + c.Text))).ToList();
        }

        static PdfDocument Report(params HeadacheEntry[] headaches)
        {
            var medications = new MedicationEntry { Date = new DateTime(2030, 1, 20), MedicationsList = Enumerable.Range(1, 27).Select(i => new Medication { Name = "M" + i, PainReliefLevel = PainReliefLevel.Medium }).ToList() };
            var (screen, file) = Share<DoctorsReportViewModel>("DoctorsReportView_Button", headaches, headaches.Length > 0 ? medications : null);
            Assert.Contains("Teilen: Teilen – application/pdf\n  STREAM: content://de.ixravik_frankfurt.kopfschmerzwissen/files/cache/Arztbericht.pdf", screen);
            return PdfReader.Open(file, PdfDocumentOpenMode.Import);
        }

        [Fact]
        public void DoctorsReport_SharesAPdf_WithEachMarkAndTotalUnderItsOption_AndMedicationPagesOf26Rows()
        {
            using var pdf = Report(Headache(1, HeadacheLevel.None, HeadachePainArea.Unilateral), Headache(19, HeadacheLevel.High), Headache(78, HeadacheLevel.Low));
            var pages = pdf.Pages.Cast<PdfPage>().Select(Rows).ToList();
            Assert.All(pdf.Pages.Cast<PdfPage>(), page => Assert.Equal((595d, 842d), (page.Width.Point, page.Height.Point)));
            Assert.Equal(new[] { "Kopfschmerz-Tagebuch: Arztbericht",
                "Datum Uhrzeit Stärke Ort Art Schlim- mer bei Aktivität Übelkeit, Erbrechen Licht- empfind- lich Lärm- empfind- lich Aura Medika- mente",
                "keine leicht mittel stark einseitig beidseitig stechend drückend ja nein ja nein ja nein ja nein ja nein unsicher ja nein",
                "20.03.30- 20.03.30 08:00-09:30 leicht:X nein:X", "Total 1 x Kopfschmerz leicht:1 nein:1",
                "20.01.30- 20.01.30 08:00-09:30 stark:X ja:X", "02.01.30- 02.01.30 08:00-09:30 keine:X einseitig:X nein:X",
                "Total 2 x Kopfschmerzen keine:1 stark:1 einseitig:1 ja:1 nein:1" }, pages[0]);
            Assert.Equal((3 + 26, 3 + 1), (pages[1].Count, pages[2].Count));
            Assert.Equal(new[] { "Datum Uhrzeit Medikament Linderung Bemerkungen", "gering mittel stark", "20.01.30 00:00 M1 mittel:X", "00:00 M2 mittel:X" }, pages[1].Skip(1).Take(4));
            Assert.Equal("00:00 M27 mittel:X", pages[2][3]);
        }

        [Fact]
        public void DoctorsReport_TotalsEach30DaysFromTheEarliestHeadache()
        {
            using var pdf = Report(Headache(0, HeadacheLevel.Low), Headache(29, HeadacheLevel.Low), Headache(30, HeadacheLevel.Low), Headache(95, HeadacheLevel.Low));
            Assert.Equal(new[] { "06.04.30-", "Total 1 x", "31.01.30-", "Total 1 x", "30.01.30-", "01.01.30-", "Total 2 x" },
                Rows(pdf.Pages[0]).Skip(3).Select(row => string.Join(" ", row.Split(' ').Take(row.StartsWith("Total") ? 3 : 1))));
        }

        [Fact]
        public void DoctorsReport_WithoutEntries_SaysSoOnItsPages()
        {
            using var pdf = Report();
            Assert.Equal(new[] { "Kopfschmerz-Tagebuch: Arztbericht Keine Kopfschmerzen eingetragen.", "Kopfschmerz-Tagebuch: Arztbericht Keine Medikamente eingetragen." },
                pdf.Pages.Cast<PdfPage>().Select(page => Assert.Single(Rows(page))));
        }

        [Fact]
        public void DatabaseExport_SharesTheDiaryInAFile_ThatOpensOnlyWithTheShownPassword()
        {
            var (screen, file) = Share<DatabaseExportViewModel>("DatabaseExportView_Button", new[] { Headache(3, HeadacheLevel.High) });
            Assert.Contains("Teilen: Teilen – application/binary\n  STREAM: content://de.ixravik_frankfurt.kopfschmerzwissen/files/cache/Datenexport.zip", screen);
            var password = screen.Split('\n').Single(line => line.Contains("Passwort: Der Datenexport öffnet sich nur mit diesem Passwort: ")).Split(": ")[2];
            Assert.Matches("^[A-HJ-NP-Za-km-z2-9]{12}$", password);
            foreach (var wrong in new[] { null, password.ToLowerInvariant() + "x" })
                using (var zip = new ZipFile(file) { Password = wrong })
                    Assert.Throws<ZipException>(() => zip.GetInputStream(0).ReadByte());
            using (var zip = new ZipFile(file) { Password = password })
            using (var copy = File.Create(file + ".db3"))
                zip.GetInputStream(zip.GetEntry("Diary.db3")).CopyTo(copy);
            using var database = new SQLiteConnection(file + ".db3");
            Assert.Equal(new DateTime(2030, 1, 4), database.Table<HeadacheEntry>().Single().Date);
        }
    }
}
