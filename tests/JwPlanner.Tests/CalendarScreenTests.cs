/*
 * Exercises the month, year and day screens by running Phone command lists and matching the
 * printed text with substrings and regular expressions. Cell turns a date into the grid index that
 * "row" and "longrow" take. Dots extracts the event dots under one day number. Month builds the
 * heading the month view is expected to show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace JwPlanner.Tests
{
    public class CalendarScreenTests
    {
        static readonly DateTime Today = Phone.Today;

        // The week view's row of today (Monday first).
        internal static string TodayRow => "row listview " + (((int)Today.DayOfWeek + 6) % 7);

        // Commands that add an event from the day view through the event editor.
        internal static string[] Add(string button, string time, string title = null) => title == null
            ? new[] { "tap " + button, "type timePickerEventDateTime " + time, "tap btnAddEvent" }
            : new[] { "tap " + button, "type timePickerEventDateTime " + time, "type tbEventTitle " + title, "back", "tap btnAddEvent" };

        /// <summary>
        /// The grid starts on Monday, so (DayOfWeek + 6) % 7 gives the column of the 1st, with
        /// Sunday becoming 6; the day is then added. If the 1st is a Wednesday (3), its offset is
        /// 2, and the 10th sits in cell 2 + 9 = 11.
        /// </summary>
        internal static int Cell(DateTime d) => ((int)new DateTime(d.Year, d.Month, 1).DayOfWeek + 6) % 7 + d.Day - 1;

        /// <summary>
        /// Captures the consecutive "•" lines under the eventsCount layout of the first matching
        /// day number. When nothing matches, the group value is an empty string.
        /// </summary>
        internal static string Dots(string screen, int day) =>
            Regex.Match(screen, "#dayNumberTextView \"" + day + "\"[^\n]*\n\\s+LinearLayout #eventsCount\n((\\s+TextView \"•\"[^\n]*\n)*)").Groups[1].Value;

        static string Month(DateTime d) => CultureInfo.CurrentCulture.TextInfo.ToTitleCase(d.ToString("MMMM")) + " " + d.Year;

        // Dots for expired, planned and completed events; arrows; a long tap opens the day, a tap its week.
        [Fact]
        public void MonthViewShowsTheDotsAndOpensDays()
        {
            DateTime yesterday = Today.AddDays(-1), tomorrow = Today.AddDays(1);
            var c = new List<string> { TodayRow, "swipe left" };
            c.AddRange(Add("calendariActionItemService", "10:00"));
            c.AddRange(new[] { "swipe right", "swipe right" });
            c.AddRange(Add("calendariActionItemService", "10:00"));
            c.AddRange(Add("calendariActionItemVisit", "11:00"));
            c.AddRange(new[] { "row eventList 1", "tap calendariEditPanelItemActivate", "tap calendariActionItemBack", "tap titleContainer", "tap frameMonthBtnNxet" });
            c.AddRange(new[] { "tap frameMonthBtnPrev", "longrow frameMonthGridView " + Cell(yesterday), "back", "tap titleContainer", "row frameMonthGridView " + Cell(yesterday) });
            string[] s = new Phone().Run(c.ToArray());
            // IndexOf finds the first "tap titleContainer", so s[month] is the month view. The
            // offsets follow the commands after it: +1 is the next month, +2 the month back, +3
            // yesterday's day view from the long tap, and +6 the week after the plain tap.
            int month = c.IndexOf("tap titleContainer") + 1;

            Assert.Contains("#frameMonthDate \"" + Month(yesterday) + "\"", s[month]);
            // Yesterday holds two events in this order: the unfinished 10:00 service, shown grey,
            // and the 11:00 visit, marked done through row 1.
            Assert.Matches("^\\s+TextView \"•\" color=mark_grey\n\\s+TextView \"•\" color=event_completed\n$", Dots(s[month], yesterday.Day));
            Assert.Contains("#frameMonthDate \"" + Month(yesterday.AddMonths(1)) + "\"", s[month + 1]);
            // Tomorrow's dot is on the next month's screen when tomorrow falls in a different
            // month from yesterday.
            Assert.Contains("color=event_planned", Dots(s[tomorrow.Month == yesterday.Month ? month : month + 1], tomorrow.Day));
            Assert.Contains("#frameMonthDate \"" + Month(yesterday) + "\"", s[month + 2]);
            Assert.Contains("#textDayOfMonth \"" + yesterday.Day + "\"", s[month + 3]);
            Assert.Contains("#titleView \"Return visit\"", s[month + 3]);
            Assert.Matches("ImageView #editedCircle\n\\s+TextView #weekDay \"[^\"]+\"\n\\s+TextView #day \"" + yesterday.Day + "\"", s[month + 6]);
        }

        // Twelve mini months with today marked; swipes change the year; a month tap opens it.
        [Fact]
        public void YearViewBrowsesYearsAndOpensAMonth()
        {
            // s[2] is this year, s[3] the next year and s[5] the year before. Row 2 of the year
            // grid is that year's third month.
            string[] s = new Phone().Run("tap titleContainer", "tap frameMonthPickYear", "swipe left", "swipe right", "swipe right", "row frameMonthGridView 2");
            Assert.Contains("#frameYearDate \"" + Today.Year + "\"", s[2]);
            Assert.Equal(12, Regex.Matches(s[2], "TextView #frameMonthDate").Count);
            Assert.Contains("TextView \"" + Today.Day + "\" bg=CurrentMonthViewColor", s[2]);
            Assert.Contains("#frameYearDate \"" + (Today.Year + 1) + "\"", s[3]);
            Assert.DoesNotContain("bg=CurrentMonthViewColor", s[3]);
            Assert.Contains("#frameYearDate \"" + (Today.Year - 1) + "\"", s[5]);
            Assert.Contains("#frameMonthDate \"" + Month(new DateTime(Today.Year - 1, 3, 1)) + "\"", s[6]);
        }

        // The day's date and pictures and its events; a row tap swaps in the edit panel; Back, swipes, the today link.
        [Fact]
        public void DayViewShowsTheDayAndItsEvents()
        {
            var c = new List<string> { TodayRow };
            c.AddRange(Add("calendariActionItemService", "09:00"));
            c.AddRange(new[] { "row eventList 0", "back", "swipe left", "tap textCurrentDateLink", "back" });
            string[] s = new Phone().Run(c.ToArray());
            Assert.Contains("#textDayOfMonth \"" + Today.Day + "\"", s[1]);
            Assert.Contains("#monthImage img=month_" + Today.Month.ToString("00"), s[1]);
            Assert.Contains("#seasonImage img=season_", s[1]);
            Assert.DoesNotContain("textCurrentDateLink", s[1]);
            Assert.Matches("#timeView \"09:00\"[^\n]*\n\\s+TextView #titleView \"Stand\"", s[4]);
            // Selecting a row marks it checked and swaps the action bar for the edit panel. Back
            // in s[6] restores the bar.
            Assert.Contains("- row 0 [checked]", s[5]);
            Assert.Contains("calendariEditPanelItemEdit", s[5]);
            Assert.DoesNotContain("calendariActionItemBack", s[5]);
            Assert.Contains("calendariActionItemBack", s[6]);
            Assert.DoesNotContain("[checked]", s[6]);
            Assert.Contains("#textDayOfMonth \"" + Today.AddDays(1).Day + "\"", s[7]);
            Assert.Contains("#textCurrentDateLink \"Today\"", s[7]);
            Assert.Contains("#textDayOfMonth \"" + Today.Day + "\"", s[8]);
            // After Back from the day view, the event appears as a text with a leading space.
            Assert.Contains("TextView \" Stand\"", s[9]);
        }
    }
}
