using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Org.Fenvivel.JwPlanner.Views
{
    /// <summary>
    /// A month grid (layout calendar_swipe): the month of Date, built as the year view builds its months.
    /// </summary>
    public class CalendarMonthView : LinearLayout
    {
        public CalendarMonthView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// The first day of the month, in Java epoch milliseconds.
        /// </summary>
        public long Date
        {
            set
            {
                RemoveAllViews();
                // value is read as UTC epoch milliseconds and turned into a local date. Views are
                // removed first so that repeated sets don't stack grids.
                new CalendarView().CreateMonthView(this, DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime.Date);
            }
        }
    }
}
