using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

using R = global::Org.Fenvivel.JwPlanner.Resource;

using Java.Lang;
namespace Org.Fenvivel.JwPlanner
{
    public class MonthView:IDisposable
    {
        ICalendarView calendarView;
        public DateTime date;
        public ViewGroup monthView;

        public MonthView(ICalendarView CalendarView, DateTime dt)
        {
            calendarView = CalendarView;


            date = dt.AddDays(-dt.Day + 1).Date;
            monthView = new LinearLayout(calendarView.Context);
            (monthView as LinearLayout).Orientation = Orientation.Vertical;
            using(var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)) //width,height
            {
                monthView.LayoutParameters = layoutParams;
            }
                                               
            calendarView.CreateMonthView(monthView, dt);
        }

        public void Dispose()
        {
            if (monthView != null)
            {
                monthView.RemoveAllViews();
                monthView.Dispose();
                monthView = null;
            }
        }
    }
}
