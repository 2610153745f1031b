/*
 * Holds one notification action: its identifier, displayed title, background flag and Android icon
 * resource id.
 */
namespace QuasaDex.Notifications.Core
{
	public class NMNotificationActionConfig
	{
		#region Properties
		public string Identifier { get; set; }
		public string Title { get; set; }

		public bool IsPerformedInBackground { get; set; }

		public int AndroidIconResourceId { get; set; }
		#endregion
	}
}
