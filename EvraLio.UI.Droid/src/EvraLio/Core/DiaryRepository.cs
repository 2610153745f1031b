/*
 * Stores the diary in one SQLite file opened in the constructor, with a table per entry type
 * created if missing. Each save method raises EntrySaved after writing, which AchievementService
 * listens to. Headache saves always insert. Medication and category saves insert or update by Id,
 * and a category entry with no answer is deleted instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Plugins.File;
using SQLite;

namespace EvraLio.Core
{
    #region DiaryRepository
    /// <summary>
    /// The diary's entries in one database file in the app's files folder.
    /// </summary>
    public class DiaryRepository : IDiaryRepository
    {
        public const string DatabaseFileName = "Diary.db3";
        private readonly SQLiteConnection _connection;

        public DiaryRepository(IMvxFileStore fileStore)
        {
            // The empty path refers to the file store's base folder, which must exist before the
            // database file can be opened in it.
            fileStore.EnsureFolderExists(string.Empty);
            _connection = new SQLiteConnection(fileStore.NativePath(DatabaseFileName));
            _connection.CreateTable<HeadacheEntry>();
            _connection.CreateTable<MedicationEntry>();
            _connection.CreateTable<CategoryEntry>();
        }

        public event EventHandler EntrySaved;

        public void SaveHeadacheEntry(HeadacheEntry entry)
        {
            // Always inserted, never updated.
            _connection.Insert(entry);
            EntrySaved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ordered by start time, which the analysis screens reverse to list the latest first.
        /// </summary>
        public IList<HeadacheEntry> GetHeadacheEntries() => _connection.Table<HeadacheEntry>().OrderBy(e => e.From).ToList();

        /// <summary>
        /// A day keeps one medication entry: saving it again replaces it.
        /// </summary>
        public void SaveMedicationEntry(MedicationEntry entry) => Save(entry, entry.Id);

        public IList<MedicationEntry> GetMedicationEntries() => _connection.Table<MedicationEntry>().OrderBy(e => e.Date).ToList();

        /// <summary>
        /// An entry without an answer is removed.
        /// </summary>
        public void SaveCategoryEntry(CategoryEntry entry)
        {
            // Only deletion raises no EntrySaved. A delete that finds no row (Id 0) leaves the
            // entry as it is.
            if (entry.Answer != null)
                Save(entry, entry.Id);
            else if (_connection.Delete(entry) > 0)
                entry.Id = 0;
        }

        public IList<CategoryEntry> GetCategoryEntries() => _connection.Table<CategoryEntry>().OrderBy(e => e.Date).ToList();

        private void Save(object entry, int id)
        {
            // Id 0 marks an entry never stored. With an auto-increment key the insert assigns it,
            // so saving the same object again updates it.
            if (id == 0)
                _connection.Insert(entry);
            else
                _connection.Update(entry);
            EntrySaved?.Invoke(this, EventArgs.Empty);
        }
    }
    #endregion
}
