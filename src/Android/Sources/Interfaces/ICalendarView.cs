using Android.Content;
using Android.Views;

using System;

namespace Org.Fenvivel.JwPlanner
{
    public interface ICalendarView
    {
        void CreateMonthView(ViewGroup view, DateTime dt);
        Context Context { get; }
    }
}
