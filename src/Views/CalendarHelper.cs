/*
 * Calendar helpers for the app's views, working on epoch-millisecond longs and converting through
 * Java Date, Calendar and SimpleDateFormat. Each Calendar and formatter here uses the device's
 * default time zone and locale. Week starts come from GetFirstDayOfWeek, which honors
 * Session.ConfigIsAmericanCalendar; the Last... methods look at the week's seventh day, so a week
 * spanning two months is labeled by the month and year in which it ends.
 */
using System;

using Java.Util;

namespace Org.Fenvivel.JwPlanner.Views
{
    public class CalendarHelper
    {
        public const string FORMAT_DATE = "yyyy-MM-dd";
        public const string FORMAT_YEAR_MONTH = "yyyy-MM";

        /// <summary>
        /// 86,400,000 ms; SubDays divides by it.
        /// </summary>
        const long millisInDay = 24 * 60 * 60000L;

        const int ZoneOffset = 0;

        /// <summary>
        /// Day of month of the current moment, 1 to 31.
        /// </summary>
        public static int TodayDay
        {
            get
            {
                using (var calendar = Calendar.Instance)
                {
                    return calendar.Get(CalendarField.DayOfMonth);
                }
            }
        }

        /// <summary>
        /// Parses yyyy-MM-dd as local midnight and returns its epoch milliseconds; input that does
        /// not match throws a parse exception.
        /// </summary>
        public static long StrToTime(string dt)
        {
            using (var format = new Java.Text.SimpleDateFormat(FORMAT_DATE))
            {
                using (var date = format.Parse(dt))
                {
                    return date.Time;
                }
            }
        }

        public static Java.Util.Date StrToDate(string dt)
        {
            using (var format = new Java.Text.SimpleDateFormat(FORMAT_DATE))
            {
                return format.Parse(dt);
            }
        }

        /// <summary>
        /// Week of month as defined by the default locale's first day of week and minimal days in
        /// the first week.
        /// </summary>
        public static int GetWeekNumber(long time)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                return calendar.Get(CalendarField.WeekOfMonth);
            }
        }

        /// <summary>
        /// Week of month of the week's last day, its first day plus six days.
        /// </summary>
        public static int GetLastWeekNumber(long time)
        {
            using (var date = new Java.Util.Date(CalendarHelper.AddDays(CalendarHelper.GetFirstDayOfWeek(time), 6)))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                return calendar.Get(CalendarField.WeekOfMonth);
            }
        }

        /// <summary>
        /// month is zero-based like Calendar.Month; genetive true takes the full name from the
        /// default locale's DateFormatSymbols, otherwise Session.GetMonthName supplies it.
        /// </summary>
        public static string GetMonthName(int month, bool genetive = false)
        {
            if (genetive)
            {
                using (var dateFormatSymbols = Java.Text.DateFormatSymbols.Instance)
                {
                    return dateFormatSymbols.GetMonths()[month];
                }
            }
            return Session.GetMonthName(month);
        }

        public static string GetShortMonthName(int month)
        {
            using (var dateFormatSymbols = Java.Text.DateFormatSymbols.Instance)
            {
                return dateFormatSymbols.GetShortMonths()[month];
            }
        }

        /// <summary>
        /// format receives the month name as {0} and the year as {1}; with "{0} {1}" a week ending
        /// in the next month shows that month and its year.
        /// </summary>
        public static string GetLastMonthAndYearNames(long time, string format, bool IsShort = false, bool genetive = false)
        {
            var month = String.Empty;
            var year = String.Empty;
            using (var date = new Java.Util.Date(CalendarHelper.AddDays(CalendarHelper.GetFirstDayOfWeek(time), 6)))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                var monthIndex = calendar.Get(CalendarField.Month);
                if (IsShort)
                {
                    month = CalendarHelper.GetShortMonthName(monthIndex);
                }
                else
                {
                    month = CalendarHelper.GetMonthName(monthIndex, genetive);
                }
                year = calendar.Get(CalendarField.Year).ToString();
            }
            return String.Format(format, month, year);
        }

        public static string GetLastMonthName(long time, bool IsShort = false, bool genetive = false)
        {
            var month = String.Empty;
            using (var date = new Java.Util.Date(CalendarHelper.AddDays(CalendarHelper.GetFirstDayOfWeek(time), 6)))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                var monthIndex = calendar.Get(CalendarField.Month);
                if (IsShort)
                {
                    month = CalendarHelper.GetShortMonthName(monthIndex);
                }
                else
                {
                    month = CalendarHelper.GetMonthName(monthIndex, genetive);
                }
            }
            return month;
        }

        public static string GetLastYearName(long time)
        {
            var year = String.Empty;
            using (var date = new Java.Util.Date(CalendarHelper.AddDays(CalendarHelper.GetFirstDayOfWeek(time), 6)))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                year = calendar.Get(CalendarField.Year).ToString();
            }
            return year;
        }

        /// <summary>
        /// Returns local midnight of the week's first day. In American mode the week starts on
        /// Sunday and any day maps to its preceding Sunday. Otherwise Sunday (value 1) counts as
        /// the week's last day and moves back six days to Monday, while other days are set to the
        /// calendar's locale first day of week, e.g. a Wednesday maps to that week's Monday when
        /// the locale starts weeks on Monday.
        /// </summary>
        public static long GetFirstDayOfWeek(long time)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                var day = calendar.Get(CalendarField.DayOfWeek);
                if (Session.ConfigIsAmericanCalendar)
                {
                    calendar.FirstDayOfWeek = Calendar.Sunday;
                    calendar.Set(CalendarField.DayOfWeek, 1);
                }
                else
                {
                    if (day != 1)
                    {
                        calendar.Set(CalendarField.DayOfWeek, calendar.FirstDayOfWeek);
                    }
                    else
                    {
                        calendar.Add(CalendarField.DayOfWeek, -1 * 6);
                    }
                }
                // Clearing minute, second and millisecond after setting the hour leaves the time
                // at 00:00:00.000.
                calendar.Set(CalendarField.HourOfDay, 0);
                calendar.Clear(CalendarField.Minute);
                calendar.Clear(CalendarField.Second);
                calendar.Clear(CalendarField.Millisecond);
                return calendar.Time.Time;
            }
        }

        /// <summary>
        /// The get... string helpers format in the default time zone; getYear and getMonth parse
        /// those strings back into ints, the month as 1 to 12.
        /// </summary>
        public static string getYearString(long time)
        {
            var date = new Java.Util.Date(time);
            return new Java.Text.SimpleDateFormat("yyyy").Format(date);
        }

        public static int getYear(long time)
        {
            return Convert.ToInt32(CalendarHelper.getYearString(time));
        }

        public static int getMonth(long time)
        {
            return Convert.ToInt32(CalendarHelper.getMonthString(time));
        }

        public static string getMonthString(long time)
        {
            var date = new Java.Util.Date(time);
            return new Java.Text.SimpleDateFormat("MM").Format(date);
        }

        public static string getDateString(long time, string format)
        {
            var date = new Java.Util.Date(time);
            return new Java.Text.SimpleDateFormat(format).Format(date);
        }

        /// <summary>
        /// Rebuilds the month's first day from year and 1-based month, subtracting one for
        /// Calendar's zero-based Month; other fields start from now and the time fields are cleared
        /// to midnight.
        /// </summary>
        public static long GetFirstDayOfMonth(long time)
        {
            var year = CalendarHelper.getYear(time);
            var month = CalendarHelper.getMonth(time);
            using (var calendar = Calendar.Instance)
            {
                calendar.Set(CalendarField.Year, year);
                calendar.Set(CalendarField.Month, month - 1);
                calendar.Set(CalendarField.DayOfMonth, 1);
                calendar.Clear(CalendarField.Hour);
                calendar.Clear(CalendarField.HourOfDay);
                calendar.Clear(CalendarField.Minute);
                calendar.Clear(CalendarField.Second);
                calendar.Clear(CalendarField.Millisecond);
                return calendar.Time.Time;
            }
        }

        /// <summary>
        /// Moves to day 1 of the year with hour 0; minutes, seconds and milliseconds of the input
        /// are kept.
        /// </summary>
        public static long GetFirstDayOfYear(long time)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                calendar.Set(CalendarField.DayOfYear, 1);
                calendar.Set(CalendarField.HourOfDay, 0);
                return calendar.Time.Time;
            }
        }

        /// <summary>
        /// Actual length of the month containing time, e.g. 28 or 29 for February depending on the
        /// year.
        /// </summary>
        public static int GetDaysInMonth(long time)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                return calendar.GetActualMaximum(CalendarField.DayOfMonth);
            }
        }

        /// <summary>
        /// Java values: 1 for Sunday through 7 for Saturday.
        /// </summary>
        public static int GetDayOfWeek(long time)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                return calendar.Get(CalendarField.DayOfWeek);
            }
        }

        /// <summary>
        /// Adding to DayOfWeek shifts by whole days and rolls over months and years; being
        /// calendar-based, it keeps the wall-clock time across a daylight-saving change, unlike
        /// adding millisInDay. Negative values go back.
        /// </summary>
        public static long AddDays(long time, int days)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                calendar.Add(CalendarField.DayOfWeek, days);
                return calendar.Time.Time;
            }
        }

        /// <summary>
        /// Clamps the day when the target month is shorter: the 31st plus one month into a 30-day
        /// month gives the 30th.
        /// </summary>
        public static long AddMonths(long time, int months)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                calendar.Add(CalendarField.Month, months);
                return calendar.Time.Time;
            }
        }

        public static long AddYears(long time, int years)
        {
            using (var date = new Java.Util.Date(time))
            using (var calendar = Calendar.Instance)
            {
                calendar.Time = date;
                calendar.Add(CalendarField.Year, years);
                return calendar.Time.Time;
            }
        }

        /// <summary>
        /// Compares yyyy-MM-dd renderings of time and now, so any moment of the current local day
        /// matches.
        /// </summary>
        public static bool IsToday(long time)
        {
            using (var format = new Java.Text.SimpleDateFormat(FORMAT_DATE))
            using (var date = new Java.Util.Date(time))
            using (var calendar = Java.Util.Calendar.Instance)
            {
                return format.Format(date) == format.Format(calendar.Time);
            }
        }

        /// <summary>
        /// True when time falls in the same week as now, as GetFirstDayOfWeek defines it.
        /// </summary>
        public static bool HasWeekToday(long time)
        {
            using (var date = new Java.Util.Date())
            {
                return CalendarHelper.GetFirstDayOfWeek(date.Time) == CalendarHelper.GetFirstDayOfWeek(time);
            }
        }

        /// <summary>
        /// Same string comparison at yyyy-MM level.
        /// </summary>
        public static bool IsCurrentMonth(long time)
        {
            using (var format = new Java.Text.SimpleDateFormat(CalendarHelper.FORMAT_YEAR_MONTH))
            using (var date = new Java.Util.Date(time))
            using (var calendar = Java.Util.Calendar.Instance)
            {
                return format.Format(date) == format.Format(calendar.Time);
            }
        }

        /// <summary>
        /// Local midnight of the current day, obtained by formatting now as yyyy-MM-dd and parsing
        /// it back.
        /// </summary>
        public static long Today
        {
            get
            {
                using (var date = new Java.Util.Date())
                {
                    return CalendarHelper.StrToTime(CalendarHelper.getDateString(date.Time, FORMAT_DATE));
                }
            }
        }

        /// <summary>
        /// Whole days between two times, truncated toward zero by integer division: 36 hours gives
        /// 1, minus 36 hours gives -1, and two midnights only 23 hours apart across a
        /// daylight-saving change give 0.
        /// </summary>
        public static long SubDays(long time1, long time2)
        {
            return (time1 - time2) / millisInDay;
        }
    }
}
