/*
 * Serializable local notification record whose JSON field names are fixed by attributes. Equality
 * and hashing rest on Id alone, so two notifications with the same Id but a different Guid, time
 * or text compare equal.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuasaDex.Notifications.Core.LocalNotifications
{
    public class NMLocalNotification
    {
        #region Properties
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        /// <summary>
        /// Each new instance gets a fresh Guid; deserializing JSON that contains a "guid" field
        /// sets the property to that value instead.
        /// </summary>
        [JsonProperty(PropertyName = "guid")]
        public Guid Guid { get; set; } = Guid.NewGuid();
        [JsonProperty(PropertyName = "dateTime")]
        public DateTime DateTime { get; set; }
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }
        [JsonProperty(PropertyName = "categoryIdentifier")]
        public string CategoryIdentifier { get; set; }
        [JsonProperty(PropertyName = "userInfo")]
        public IDictionary<string, string> UserInfo { get; set; }
        #endregion

        #region Object overrides
        public override bool Equals (object obj)
		{
			var other = obj as NMLocalNotification;

			// Two notifications whose Id is null are equal to each other.
			return other != null && String.Equals (this.Id, other.Id);
		}

		public override int GetHashCode ()
		{
			// Null Id hashes to 0, which keeps hashing consistent with Equals.
			return this.Id == null ? 0 : this.Id.GetHashCode ();
		}
		#endregion
	}
}
