/*
 * Rebuilds a month-grid adapter. It adds blank leading cells up to the weekday of the 1st, then
 * one item per day carrying its date, its today and weekend flags, and the expired, planned and
 * completed event counts read from the database. CreateMonthAdapter attaches a new adapter and
 * fills it through Update.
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
	public static class MonthAdapterHelper
	{
		public static MonthAdapter ToMonthAdapter(this IListAdapter adapter)
		{
			return adapter as MonthAdapter;
		}
		
		public static void CreateMonthAdapter(this AbsListView listView, FragmentActivity context, DateTime dt)
		{
			listView.Adapter = new MonthAdapter(context, new List<MonthItemModel>(35));
			(listView.Adapter).ToMonthAdapter().Update(dt);
		}
		
		public static void Update(this MonthAdapter adapter, DateTime dt)
		{
			DateTime dtStart = dt.AddDays(-dt.Day+1);
			var daysInMonth = DateTime.DaysInMonth(dtStart.Year, dtStart.Month);
			// Blank cell count is the 1st's weekday index, with Sunday first in the American
			// layout and Monday first otherwise; a month starting on Wednesday gets 3 or 2 blanks.
			var daysCount = Session.ConfigIsAmericanCalendar? (int)(dtStart.DayOfWeek) : dtStart.DayOfWeek == DayOfWeek.Sunday ? 6 : (int)(dtStart.DayOfWeek) - 1;
			adapter.items.Clear();
			for (int i = 0; i < daysCount; i++)
			{
				var mm = new MonthItemModel();
				mm.Day = 0;
				mm.IsToday = false;
				mm.IsWeekEnd = false;
				mm.ExpiredEventsCount = 0;
				mm.PlannedEventsCount = 0;
				mm.CompletedEventsCount = 0;
				adapter.items.Add(mm);
			}
			for (int i = 0; i < daysInMonth; i++)
			{
				var mm = new MonthItemModel();
				mm.Date = dtStart;
				mm.Day = dtStart.Day;
				// Today is found by comparing the short date strings of both dates.
				mm.IsToday = dtStart.ToShortDateString() == DateTime.Now.ToShortDateString();
				mm.IsWeekEnd = dtStart.DayOfWeek == DayOfWeek.Sunday || dtStart.DayOfWeek == DayOfWeek.Saturday;
				mm.ExpiredEventsCount = Session.Instance.SQL.GetExpiredEventsCount(dtStart.Date);
				mm.PlannedEventsCount = Session.Instance.SQL.GetPlannedEventsCount(dtStart.Date);
				mm.CompletedEventsCount = Session.Instance.SQL.GetCompletedEventsCount(dtStart.Date);
				adapter.items.Add(mm);
				dtStart = dtStart.AddDays(1);
			}
		}
	}
}
