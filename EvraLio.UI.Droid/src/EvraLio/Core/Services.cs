/*
 * Interfaces that the view models receive through their constructors for configuration, assets,
 * audio, screen lock, sharing, the diary, PDF reports and passwords. The view models call only
 * through these contracts. AbstractConfigurationService leaves BuildConfig to its subclasses.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvraLio.Core
{
    #region Configuration
    public interface IConfigurationService
    {
        AppBuildConfig BuildConfig { get; }
    }

    public abstract class AbstractConfigurationService : IConfigurationService
    {
        public abstract AppBuildConfig BuildConfig { get; }
    }
    #endregion

    #region Platform services
    public interface IAssetService
    {
        string GetLocalizedAssetPathForAssetAtPath(string assetPath);

        /// <summary>
        /// MoreViewModel passes the result as the web page's url for imprint.html and privacy.html.
        /// </summary>
        string GetFileUrlForAssetAtPath(string relativeAssetPath);
    }

    public interface IAppLaunchService
    {
        void LaunchApp();
    }

    public interface INMAudioPlayerService
    {
        /// <summary>
        /// Read after each relaxation command to decide whether auto lock is turned off.
        /// </summary>
        bool IsPlaying { get; }

        void LoadAudioFile(string relativeAssetFilePath);

        void StartPlayback();

        void PausePlayback();

        void StopPlayback();
    }

    public interface INMDeviceScreenAutoLockService
    {
        void DisableAutoLock();

        void EnableAutoLock();
    }

    public interface ISharingService
    {
        /// <summary>
        /// filePath is the native path that GeneratePdf returned. ShareBinaryFile gets the export
        /// zip's path.
        /// </summary>
        void SharePdfFile(string subject, string filePath);

        void ShareBinaryFile(string subject, string filePath);

        void ShareText(string subject, string text);
    }
    #endregion

    #region Diary
    public interface IDiaryRepository
    {
        event EventHandler EntrySaved;

        void SaveHeadacheEntry(HeadacheEntry entry);

        /// <summary>
        /// The report sorts what this returns, so the returned order does not matter there.
        /// </summary>
        IList<HeadacheEntry> GetHeadacheEntries();

        void SaveMedicationEntry(MedicationEntry entry);

        IList<MedicationEntry> GetMedicationEntries();

        void SaveCategoryEntry(CategoryEntry entry);

        IList<CategoryEntry> GetCategoryEntries();
    }
    #endregion

    #region Report and export
    public interface IPdfGeneratorService
    {
        /// <summary>
        /// Writes the report to the file store and returns the file's native path.
        /// </summary>
        Task<string> GeneratePdf(string filename, string title, IList<HeadacheEntry> headacheEntries, IList<MedicationEntry> medicationEntries);
    }

    public interface IPasswordGeneratorService
    {
        /// <summary>
        /// The export asks for 12 characters and shows the password to the user in an alert.
        /// </summary>
        string GenerateRandomHumanReadablePassword(int numberOfCharacters);
    }
    #endregion
}
