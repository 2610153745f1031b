/*
 * Describes a notification category: the identifiers it matches, its channel name and sound, and
 * its actions. The constructor derives a versioned channel id from the base id; for example, base
 * "alerts" with version 3 gives "alerts_v3".
 */
using System;
using System.Collections.Generic;

namespace QuasaDex.Notifications.Core
{
	public class NMNotificationActionCategoryConfig
	{
		#region Interface
		public NMNotificationActionCategoryConfig(string baseChannelId, int version)
		{
			this.BaseChannelId = baseChannelId;
			this.ChannelId = this.GetChannelIdForVersion(baseChannelId, version);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Must be non-null for a category held by the configuration service, because
		/// FindCategoryConfig calls Contains on it.
		/// </summary>
		public List<string> Identifiers { get; set; }
		public string ChannelName { get; set; }
		public string BaseChannelId { get; private set; }
		public string ChannelId { get; private set; }
		public string SoundName { get; set; }
		public NMNotificationSoundUsageType SoundUsageType { get; set; }
		public IList<NMNotificationActionConfig> Actions { get; set; }
		#endregion
		#region Public methods
		/// <summary>
		/// Builds the same versioned format for another version from the stored base id, leaving
		/// ChannelId unchanged.
		/// </summary>
		public string GetBaseChannelIdForVersion(int version)
		{
			return this.GetChannelIdForVersion(BaseChannelId, version);
		}
		#endregion
		#region Private methods
		string GetChannelIdForVersion(string channelId, int version)
		{
			return String.Format("{0}_v{1}", channelId, version);
		}
		#endregion
	}
}
