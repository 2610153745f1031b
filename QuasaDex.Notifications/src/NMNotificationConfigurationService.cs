/*
 * Looks up notification categories and actions in ActionCategories, which callers assign after
 * construction; both lookups return null while it is unset. FindCategoryConfig returns the first
 * category whose Identifiers contain the identifier. FindActionConfig scans each category's
 * actions in list order, skips categories without an action list, and returns the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuasaDex.Notifications.Core
{
	public class NMNotificationConfigurationService : INMNotificationConfigurationService
	{
		#region Interface
		public NMNotificationConfigurationService()
		{
		}
		#endregion

		#region Properties
		public IList<NMNotificationActionCategoryConfig> ActionCategories { get; set; }
		#endregion

		#region Interface implementation
		public NMNotificationActionCategoryConfig FindCategoryConfig(string identifier)
		{
			return ActionCategories == null ? null : ActionCategories.FirstOrDefault(c => c.Identifiers.Contains(identifier));
		}

		public NMNotificationActionConfig FindActionConfig(string identifier)
		{
			if (ActionCategories != null)
			{
				foreach (var category in ActionCategories)
				{
					if (category.Actions != null)
					{
						foreach (var action in category.Actions)
						{
							// If two categories share an action identifier, the action from the
							// earlier category wins.
							if (action.Identifier == identifier)
								return action;
						}
					}
				}
			}

			return null;
		}
		#endregion
	}
}
