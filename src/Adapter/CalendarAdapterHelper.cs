/*
 * Builds the seven-day item list of a week adapter for the week containing a given date, marking
 * today and the edited date, and records the month name of that week's last day.
 * CreateCalendarAdapter attaches a new adapter to a list view and then fills it through Update.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using AndroidX.AppCompat.App;
using Android.Widget;
using Android.Views;
using AndroidX.Fragment.App;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public static class CalendarAdapterHelper
	{
		public static string LastMonth;
		
		public static CalendarAdapter ToCalendarAdapter(this IListAdapter adapter)
		{
			if (adapter is CalendarAdapter)
				return adapter as CalendarAdapter;
			else
				return (adapter as HeaderViewListAdapter).WrappedAdapter as CalendarAdapter;
		}

		public static void CreateCalendarAdapter(this AbsListView listView, FragmentActivity context, DateTime dt, DateTime editedDate)
		{
			listView.Adapter = new CalendarAdapter(context, new List<CalendarItemModel>(7));
			(listView.Adapter).ToCalendarAdapter().Update(dt, editedDate);
		}
		
		public static void Update(this CalendarAdapter adapter, DateTime dt, DateTime editedDate)
		{
			var today = DateTime.Today;
			adapter.items.Clear();
			DayOfWeek dow = dt.DayOfWeek;
			// Moves dt back to the week's first day: Sunday in the American layout, otherwise
			// Monday, so a Sunday goes back six days.
			if (Session.ConfigIsAmericanCalendar)
				dt = dt.AddDays((-1)*(int)(dow));
			else if (dow == DayOfWeek.Sunday)
				dt = dt.AddDays(-6);
			else
				dt = dt.AddDays((-1)*(int)(dow) + 1);
			for (int i = 0; i < 7; i++)
			{
				adapter.items.Add(new CalendarItemModel(dt){Selected = dt.Date == today, IsEdited = dt.Date == editedDate.Date});
				dt = dt.AddDays(1);
			}
			// Read from the week's last day, so a week spanning two months records the later
			// month.
			LastMonth = dt.AddDays(-1).ToString("MMMM");
		}
	}
}
