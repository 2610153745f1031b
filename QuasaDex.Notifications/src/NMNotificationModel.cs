namespace QuasaDex.Notifications.Core
{
    #region Enums
    /// <summary>
    /// Source of a notification; Unknown when it cannot be told.
    /// </summary>
    public enum NMNotificationType
    {
        Unknown,
        Local,
        Push
    }

    /// <summary>
    /// Authorization status for notifications.
    /// </summary>
    public enum NMNotificationAuthorizationStatus
    {
        /// <summary>
        /// Never requested status.
        /// </summary>
        NotRequestedPlatformAuthorization,

        /// <summary>
        /// Denied status.
        /// </summary>
        DeniedPlatformAuthorization,

        /// <summary>
        /// Granted status.
        /// </summary>
        GrantedPlatformAuthorization
    }

	/// <summary>
	/// This enum defines how would the app handle notifications received while it's running in foreground.
	/// </summary>
	public enum NotificationHandlingType
    {
        /// <summary>
        /// This is the default OS notification handling (iOS - app is not notified of the notification, Android - new notification is shown) 
        /// </summary>
        Default,

        /// <summary>
        /// This will make the notification to be shown in notification center even if received while app is running in foreground.
        /// </summary>
        ShowInNotificationCenter
    }

    /// <summary>
    /// Which sound usage a category's sound plays under.
    /// </summary>
    public enum NMNotificationSoundUsageType
    {
        /// <summary>
        /// Ordinary notification sound.
        /// </summary>
        Notification,
        /// <summary>
        /// Sound played as an alarm.
        /// </summary>
        Alarm
    }
    #endregion
}
