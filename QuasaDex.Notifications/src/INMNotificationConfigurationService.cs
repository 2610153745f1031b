/*
 * Contract for a settable list of notification categories, with lookups of a category or action by
 * identifier.
 */
using System.Collections.Generic;

namespace QuasaDex.Notifications.Core
{
	public interface INMNotificationConfigurationService
	{
		IList<NMNotificationActionCategoryConfig> ActionCategories { get; set; }
		NMNotificationActionCategoryConfig FindCategoryConfig(string identifier);
		NMNotificationActionConfig FindActionConfig(string identifier);
	}
}
