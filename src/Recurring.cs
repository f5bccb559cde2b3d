/*
 * Holds a date with an event's recurrence settings and tests whether another event's stored
 * settings match them. The constructor copies the type and finish date and loads the weekly or
 * monthly detail from Session.Instance.SQL only for those types. Equals reads the other event's
 * records from the same database and compares them field by field.
 */
using System;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public class Recurring
	{
		private DateTime date;

		private readonly EveryWeekModel everyWeek;

		private readonly EveryMonthModel everyMonth;

		public DateTime Date => date;

		public RecurringType RecurringType { get; set; }

		public DateTime? FinishDate { get; set; }

		public EveryWeekModel EveryWeek => everyWeek;

		public EveryMonthModel EveryMonth => everyMonth;

		public Recurring(DateTime date, EventModel item)
		{
			this.date = date;
			RecurringType = item.RecurringType;
			FinishDate = item.FinishDate;
			// Only the detail matching RecurringType is loaded; the other gets a new default
			// model.
			everyWeek = ((RecurringType == RecurringType.EveryWeek) ? Session.Instance.SQL.GetEventEveryWeek(item.EventId) : new EveryWeekModel());
			everyMonth = ((RecurringType == RecurringType.EveryMonth) ? Session.Instance.SQL.GetEventEveryMonth(item.EventId) : new EveryMonthModel());
		}

		public void SetDate(DateTime date)
		{
			this.date = date;
		}

		/// <summary>
		/// An overload taking EventModel, not an override of object.Equals. A type mismatch returns
		/// false at once. Once-events compare their stored date with Date.Date. The other types
		/// compare item's hour, minute and finish date with its stored record. Weekly then also
		/// compares all 7 weekday flags with everyWeek, and monthly compares Day and WeekDay with
		/// everyMonth. Any other type returns false.
		/// </summary>
		public bool Equals(EventModel item)
		{
			EventModel eventModel = null;
			bool result = item.RecurringType == RecurringType;
			if (!result)
			{
				return result;
			}
			if (result)
			{
				switch (RecurringType)
				{
				case RecurringType.EventOnce:
					return Session.Instance.SQL.GetEventOnce(item.EventId).Date == Date.Date;
				case RecurringType.EveryDay:
					eventModel = Session.Instance.SQL.GetEvent(item.EventId);
					result = ((eventModel.Hour == item.Hour && eventModel.Minute == item.Minute && eventModel.FinishDate == item.FinishDate) ? true : false);
					return result;
				case RecurringType.EveryWeek:
				{
					eventModel = Session.Instance.SQL.GetEvent(item.EventId);
					result = ((eventModel.Hour == item.Hour && eventModel.Minute == item.Minute && eventModel.FinishDate == item.FinishDate) ? true : false);
					if (!result)
					{
						return result;
					}
					EveryWeekModel eventEveryWeek = Session.Instance.SQL.GetEventEveryWeek(item.EventId);
					for (int j = 0; j < 7; j++)
					{
						result = result && eventEveryWeek.WeekDays[j] == everyWeek.WeekDays[j];
					}
					return result;
				}
				case RecurringType.EveryMonth:
				{
					eventModel = Session.Instance.SQL.GetEvent(item.EventId);
					result = ((eventModel.Hour == item.Hour && eventModel.Minute == item.Minute && eventModel.FinishDate == item.FinishDate) ? true : false);
					if (!result)
					{
						return result;
					}
					EveryMonthModel eventEveryMonth = Session.Instance.SQL.GetEventEveryMonth(item.EventId);
					result = result && ((eventEveryMonth.Day == everyMonth.Day && eventEveryMonth.WeekDay == everyMonth.WeekDay) ? true : false);
					return result;
				}
				}
			}
			return false;
		}
	}
}
