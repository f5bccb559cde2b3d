using System;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// A day of the week calendar: its date, whether it is selected and whether it was just edited.
    /// </summary>
    public class CalendarItemModel : CalendarDay
    {
        public bool Selected { get; set; }

        public bool IsEdited { get; set; }

        /// <summary>
        /// Selected and IsEdited both start false; only the date comes from the caller.
        /// </summary>
        public CalendarItemModel(DateTime dt) : base(dt)
        {
        }
    }
}
