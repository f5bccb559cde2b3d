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
			switch (recurringType)
			{
			case RecurringType.EventOnce:
				return context.Resources.GetString(2131558563);
			case RecurringType.EveryDay:
				return context.Resources.GetString(2131558553);
			case RecurringType.EveryWeek:
				return context.Resources.GetString(2131558567);
			case RecurringType.EveryMonth:
				return context.Resources.GetString(2131558561);
			default:
				return "";
			}
		}
	}
}
