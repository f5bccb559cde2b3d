/*
 * Extension that maps a RecurringType to its display text from the app's string resources,
 * returning an empty string for any value not listed.
 */
using Android.Content;

namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	///     Recurring type helpers
	/// </summary>
	public static class RecurringTypeHelper
	{
		/// <summary>
		///     To string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="recurringType">Recurring type.</param>
		/// <param name="context">Context.</param>
		public static string ToString(this RecurringType recurringType, Context context)
		{
			// Each listed type reads its text through context.Resources, so the text follows the
			// device's language settings.
			switch (recurringType)
			{
			case RecurringType.EventOnce:
				return context.Resources.GetString(Resource.String.recurring_once);
			case RecurringType.EveryDay:
				return context.Resources.GetString(Resource.String.recurring_daily);
			case RecurringType.EveryWeek:
				return context.Resources.GetString(Resource.String.recurring_weekly);
			case RecurringType.EveryMonth:
				return context.Resources.GetString(Resource.String.recurring_monthly);
			default:
				return "";
			}
		}
	}
}
