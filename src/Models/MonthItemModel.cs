/*
 * Plain data for one day: its date, day number, three event counts, and weekend and today flags.
 */
using System;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class MonthItemModel
	{
		public DateTime Date { get; set; }
		public int Day { get; set; }
		public int ExpiredEventsCount { get; set; }
		public int PlannedEventsCount { get; set; }
		public int CompletedEventsCount { get; set; }
		public bool IsWeekEnd { get; set; }
		public bool IsToday { get; set; }
	}
}
