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
        void ShowAlert(string title, string message);
    }
    #endregion

    #region DoctorsReportViewModel
    /// <summary>
    /// The doctor's report: the stored headache and medication entries, newest first, as a PDF to share.
    /// </summary>
    public class DoctorsReportViewModel : BaseViewModel
    {
        public const string FileName = "Arztbericht.pdf";

        public DoctorsReportViewModel(IDiaryRepository diaryRepository, IPdfGeneratorService pdfGeneratorService, ISharingService sharingService)
        {
            Title = "Arztbericht";
            CreateReportCommand = new MvxCommand(async () =>
            {
                var path = await pdfGeneratorService.GeneratePdf(FileName, "Kopfschmerz-Tagebuch: Arztbericht",
                    diaryRepository.GetHeadacheEntries().OrderByDescending(e => e.From).ToList(),
                    diaryRepository.GetMedicationEntries().OrderByDescending(e => e.Date).ToList());
                sharingService.SharePdfFile(Title, path);
            });
        }

        public IMvxCommand CreateReportCommand { get; }
    }
    #endregion

    #region DatabaseExportViewModel
    /// <summary>
    /// The database export: a copy of the diary database in a zip file that opens only with a generated
    /// password (AES-256), shared as a binary file; the password is shown once.
    /// </summary>
    public class DatabaseExportViewModel : BaseViewModel
    {
        public const string FileName = "Datenexport.zip";
        private const int PasswordLength = 12;

        // The repository is taken so that the database file exists before it is copied.
        public DatabaseExportViewModel(IDiaryRepository diaryRepository, IMvxFileStore fileStore, IPasswordGeneratorService passwordGeneratorService, ISharingService sharingService, ICustomAlertService customAlertService)
        {
            Title = "Datenexport";
            ExportCommand = new MvxCommand(async () =>
            {
                var copy = fileStore.NativePath("Datenexport.db3");
                await FileUtils.CopyFileAsync(fileStore.NativePath(DiaryRepository.DatabaseFileName), copy);
                var password = passwordGeneratorService.GenerateRandomHumanReadablePassword(PasswordLength);
                var export = fileStore.NativePath(FileName);
                using (var zip = new ZipOutputStream(File.Create(export)) { Password = password })
                using (var source = File.OpenRead(copy))
                {
                    zip.PutNextEntry(new ZipEntry(DiaryRepository.DatabaseFileName) { AESKeySize = 256 });
                    source.CopyTo(zip);
                }
                File.Delete(copy);
                sharingService.ShareBinaryFile(Title, export);
                customAlertService.ShowAlert("Passwort", "Der Datenexport öffnet sich nur mit diesem Passwort: " + password);
            });
        }

        public IMvxCommand ExportCommand { get; }
    }
    #endregion
}
