/*
 * Two sharing screens. DoctorsReportViewModel has a PDF generated from all headache and medication
 * entries and shares the returned file. DatabaseExportViewModel copies the database file and
 * writes the copy into a password-protected zip. It then shares the zip and shows the password in
 * an alert.
 */
using System.IO;
using System.Linq;
using EvraLio.UI.Droid;
using ICSharpCode.SharpZipLib.Zip;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.File;

namespace EvraLio.Core
{
    #region ICustomAlertService
    public interface ICustomAlertService
    {
        void ShowAlert(string message);
    }
    #endregion

    #region DoctorsReportViewModel
    public class DoctorsReportViewModel : BaseViewModel
    {
        public DoctorsReportViewModel(IDiaryRepository diary, IPdfGeneratorService pdfGenerator, ISharingService sharing)
        {
            Title = "Arztbericht";
            // Both lists are sorted newest first here, headaches by From and medications by Date.
            // The title also names the file, Arztbericht.pdf.
            ShareCommand = new MvxCommand(async () => sharing.SharePdfFile(Title, await pdfGenerator.GeneratePdf(Title + ".pdf", "Kopfschmerz-Tagebuch: " + Title,
                diary.GetHeadacheEntries().OrderByDescending(e => e.From).ToList(), diary.GetMedicationEntries().OrderByDescending(e => e.Date).ToList())));
        }

        public IMvxCommand ShareCommand { get; }
    }
    #endregion

    #region DatabaseExportViewModel
    // A copy of the diary database (which the diary makes) in a zip file that opens only with a generated password (AES-256).
    public class DatabaseExportViewModel : BaseViewModel
    {
        public DatabaseExportViewModel(IDiaryRepository diary, IMvxFileStore fileStore, IPasswordGeneratorService passwords, ISharingService sharing, ICustomAlertService alert)
        {
            Title = "Datenexport";
            ShareCommand = new MvxCommand(async () =>
            {
                var copy = fileStore.NativePath("Export.db3");
                var export = fileStore.NativePath(Title + ".zip");
                var password = passwords.GenerateRandomHumanReadablePassword(12);
                // The zip is filled from this copy rather than from the database file itself. The
                // copy is deleted once the zip is written.
                await FileUtils.CopyFileAsync(fileStore.NativePath(DiaryRepository.DatabaseFileName), copy);
                // Disposing the stream finishes the archive and closes the file, which has to
                // happen before it is shared. The entry keeps the database's own file name and is
                // AES-encrypted through AESKeySize 256 and the stream's password.
                using (var zip = new ZipOutputStream(File.Create(export)) { Password = password })
                {
                    zip.PutNextEntry(new ZipEntry(DiaryRepository.DatabaseFileName) { AESKeySize = 256 });
                    zip.Write(File.ReadAllBytes(copy));
                }
                File.Delete(copy);
                sharing.ShareBinaryFile(Title, export);
                alert.ShowAlert("Der Datenexport öffnet sich nur mit diesem Passwort: " + password);
            });
        }

        public IMvxCommand ShareCommand { get; }
    }
    #endregion
}
