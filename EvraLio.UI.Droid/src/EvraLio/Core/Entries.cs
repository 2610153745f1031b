/*
 * Rows of the diary's SQLite database: a headache entry holding its questionnaire answers, and a
 * day's medication entry whose list of medications is kept in one JSON text column. Each enum
 * answer holds its first member, value 0, until it is set.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using QuasaDex.Misc.Core.TimeOfDay;
using SQLite;

namespace EvraLio.Core
{
    #region HeadacheEntry
    /// <summary>
    /// A recorded headache with its answers, a row of the diary database.
    /// </summary>
    public class HeadacheEntry
    {
        /// <summary>
        /// Assigned by SQLite when the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public DateTime From { get; set; }
        public DateTime Until { get; set; }
        public HeadacheLevel Level { get; set; }
        public HeadachePainArea Area { get; set; }
        public HeadachePainDescription PainDescription { get; set; }
        public YesNoUndefined DidActivityWorsenTheHeadache { get; set; }
        public YesNoUndefined DidNauseaOrVomitingOccur { get; set; }
        public YesNoUndefined DidHeadacheAccompaniedByPhotoSensitivity { get; set; }
        public YesNoUndefined DidHeadacheAccompaniedByNoiseSensitivity { get; set; }
        public YesNoUnsureUndefined DidAuraSymptomsOccur { get; set; }
    }
    #endregion

    #region MedicationEntry
    /// <summary>
    /// The medications taken on a day, a row of the diary database with its medications as JSON.
    /// </summary>
    public class MedicationEntry
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Kept out of the table; the Medications column below stores the same data.
        /// </summary>
        [Ignore]
        public IList<Medication> MedicationsList { get; set; } = new List<Medication>();
        /// <summary>
        /// The getter serializes the list on every read, and the setter replaces the list with a
        /// newly deserialized one when the row is loaded. Adding to MedicationsList is therefore
        /// enough to change what gets saved.
        /// </summary>
        public string Medications
        {
            get { return JsonConvert.SerializeObject(MedicationsList); }
            set { MedicationsList = JsonConvert.DeserializeObject<List<Medication>>(value); }
        }
    }

    /// <summary>
    /// Serialized as part of MedicationEntry's JSON, so its property names are the JSON keys.
    /// </summary>
    public class Medication
    {
        public TimeOfDay MedicationTimeOfDay { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Undefined (0) until an answer sets it.
        /// </summary>
        public PainReliefLevel PainReliefLevel { get; set; }
        public string Comments { get; set; }
    }
    #endregion
}
