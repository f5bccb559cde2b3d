/*
 * Builds month grids as vertical stacks of seven-cell rows of centered TextViews. CalendarView
 * caches twelve MonthView objects for one year and rebuilds them only when the year changes. Each
 * MonthView lays out its grid once by calling back into CreateMonthView. AddMonthView shows a
 * cached grid for the requested month, or builds one straight into the target when that month is
 * not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Text.Format;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using AndroidX.Fragment.App;
using Org.Fenvivel.JwPlanner.App;

namespace Org.Fenvivel.JwPlanner
{
	public class CalendarView : ICalendarView
	{
		private IList<MonthView> mvList = new List<MonthView>(12);
		/// <summary>
		/// 0 means no year is cached; DestroyMonthViews resets it so that the next CreateCalendar
		/// call rebuilds.
		/// </summary>
		private int year = 0;
		
		public void DestroyMonthViews()
		{
			year = 0;
			foreach (var mv in mvList)
				mv.Dispose();
			mvList.Clear();
		}
		
		public void CreateCalendar(int Year)
		{
			if (year != Year)
			{
				DestroyMonthViews();
			
				year = Year;
			
				var dt = new DateTime(year, 1, 1);
				for (int i = 0; i < 12; i++)
				{
					var mv = new MonthView(this, dt);
					mvList.Add(mv);
					dt = dt.AddMonths(1);
				}
			}
		}
		
		private ViewGroup CreateLineView(ViewGroup.LayoutParams layoutParams)
		{
			var result = new LinearLayout(Application.Context);
			result.Orientation = Orientation.Horizontal;
			result.LayoutParameters = layoutParams;
			return result;
		}
		
		private TextView CreateTextView(ViewGroup.LayoutParams layoutParams)
		{
			return new TextView(Application.Context) { LayoutParameters = layoutParams, Gravity=GravityFlags.Center };
		}
		
		public void CreateMonthView(ViewGroup view, DateTime dt)
		{
			var dtStart = dt.AddDays(-dt.Day+1);
			var daysInMonth = DateTime.DaysInMonth(dtStart.Year, dtStart.Month);
			var today = DateTime.Today;
			var todayColor = Application.Context.Resources.GetColor(Resource.Color.CurrentMonthViewColor);
			
			// Blank cells before the 1st: Sunday first in the American layout, Monday first
			// otherwise, so a month starting on Wednesday gets 3 or 2 blanks.
			int dayIdx = Session.ConfigIsAmericanCalendar ? (int)dtStart.DayOfWeek : dtStart.DayOfWeek == DayOfWeek.Sunday ? 6 : (int)dtStart.DayOfWeek - 1;
			
			using (var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent))
			using (var cellLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1))
			{
				var lView = CreateLineView(layoutParams);
					
				for (int i = 0, sum = dayIdx + daysInMonth; i < sum; i++)
				{
					using (var textView = CreateTextView(cellLayoutParams))
					{
						if (i >= dayIdx)
						{
							textView.Text = dtStart.Day.ToString();
							if (dtStart.Date == today)
							{
								textView.SetTextAppearance(Application.Context, Resource.Style.CurrentMonthViewStyle);
								textView.SetBackgroundColor(todayColor);
							}
							else
							{
								// ChildCount is the column this cell will take. Columns 0 and 6
								// (Sunday, Saturday) are off days in the American layout, and
								// columns 5 and 6 (Saturday, Sunday) otherwise; today's style
								// takes precedence.
								if (Session.ConfigIsAmericanCalendar ?
								    lView.ChildCount >= 6 || lView.ChildCount == 0 :
								        lView.ChildCount >= 5)
									textView.SetTextAppearance(Application.Context, Resource.Style.OffDaysMonthViewStyle);
								else
									textView.SetTextAppearance(Application.Context, Resource.Style.MonthViewStyle);
							}
							dtStart = dtStart.AddDays(1);
						}
						else
							textView.SetTextAppearance(Application.Context, Resource.Style.MonthViewStyle);

						lView.AddView(textView);
					}
					// A full row is added to the month and a new row is started; disposing lView
					// drops only the managed wrapper, since the parent still holds the view.
					if (lView.ChildCount == 7)
					{
						view.AddView(lView);
						lView.Dispose();
						lView = CreateLineView(layoutParams);
					}
				}
				
				// Pads a partial last row with empty cells so its seven weighted cells line up
				// with the rows above.
				if (lView.ChildCount > 0)
				{
					while (lView.ChildCount < 7)
					{
						using (var textView = CreateTextView(cellLayoutParams))
						{
							textView.Text = "";
							textView.SetTextAppearance(Application.Context, Resource.Style.MonthViewStyle);
							lView.AddView(textView);
						}
					}
					view.AddView(lView);
					lView.Dispose();
					lView = null;
				}
			}
		}
		
		public Android.Content.Context Context {get{return Application.Context;}}
		
		public void AddMonthView(ViewGroup view, DateTime dt)
		{
			DateTime dateStart = dt.AddDays(-dt.Day+1).Date;
			MonthView mv = mvList.FirstOrDefault(x => x.date == dateStart);
			if (mv != null)
			{
				// A view can have only one parent, so a cached grid still shown elsewhere is
				// detached first; RemoveAllViews clears every child of that old parent.
				if (mv.monthView.Parent != null)
					((mv.monthView.Parent as ViewGroup)).RemoveAllViews();
				view.AddView(mv.monthView);
			}
			else
				CreateMonthView(view, dt);
		}
	}
	
	public class MonthView : IDisposable
	{
		private ICalendarView iCalendarView;
		public DateTime date;
		public MonthView(ICalendarView calendarView, DateTime dt)
		{
			iCalendarView = calendarView;
			// Normalised to midnight on the 1st so that AddMonthView can find it by exact
			// comparison.
			date = dt.AddDays(-dt.Day+1).Date;
			monthView = new LinearLayout(Application.Context);
			monthView.Orientation = Orientation.Vertical;
			monthView.SetBackgroundResource(Resource.Drawable.CalendarBackgroundStyle);
			monthView.LayoutParameters = new AbsListView.LayoutParams( AbsListView.LayoutParams.MatchParent, AbsListView.LayoutParams.MatchParent);
			
			iCalendarView.CreateMonthView(monthView, dt);
		}
		
		/// <summary>
		/// Clears and disposes the grid and then nulls the field, so a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (monthView != null)
			{
				monthView.RemoveAllViews();
				monthView.Dispose();
				monthView = null;
			}
		}
		
		public LinearLayout monthView;
	}
	
	public interface ICalendarView
	{
		void DestroyMonthViews();
		void AddMonthView(ViewGroup view, DateTime dt);
		void CreateMonthView(ViewGroup view, DateTime dt);
		void CreateCalendar(int Year);
		Context Context {get;}
	}
}
