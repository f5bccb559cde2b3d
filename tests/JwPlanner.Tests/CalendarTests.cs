using System;
using System.Linq;
using Xunit;

namespace JwPlanner.Tests
{
    public class CalendarTests
    {
        private static DateTime Monday(DateTime day)
        {
            // This gives the days since Monday: Sunday (0) maps to 6, so a Sunday steps back six
            // days.
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
        }

        private static bool ShowsWeek(string screen, DateTime monday)
        {
            // Only checks that the seven day numbers appear, not their order.
            return Enumerable.Range(0, 7).All(i => screen.Contains("#day \"" + monday.AddDays(i).Day + "\""));
        }

        // The app starts on this week; swipes move a week, the top bar returns to today, a row opens its day.
        [Fact]
        public void WeekCalendarBrowsesWeeksAndOpensADay()
        {
            DateTime monday = Monday(Phone.Today);
            // s[i] is the screen after command i; s[0] is the start screen.
            string[] s = new Phone().Run("swipe left", "swipe right", "swipe right", "tap next", "row listview 0");
            Assert.True(ShowsWeek(s[0], monday), s[0]);
            Assert.True(ShowsWeek(s[1], monday.AddDays(7)), s[1]);
            Assert.True(ShowsWeek(s[3], monday.AddDays(-7)), s[3]);
            Assert.True(ShowsWeek(s[4], monday), s[4]);
            Assert.Contains("#textDayOfMonth \"" + monday.Day + "\"", s[5]);
        }

        // The navigation panel opens each screen; a rotation keeps the screen that is open.
        [Fact]
        public void NavigationPanelOpensEachScreenAndRotationKeepsIt()
        {
            // s[2] follows the rotation and must still be the report screen.
            string[] s = new Phone().Run("tap navReport", "rotate", "tap navDeliveries", "tap navSettings", "tap navCalendar");
            Assert.Contains("#txtMonth", s[1]);
            Assert.Contains("#txtMonth", s[2]);
            Assert.Contains("#NavTextViewTitle", s[3]);
            Assert.Contains("#lstSetting", s[4]);
            Assert.True(ShowsWeek(s[5], Monday(Phone.Today)), s[5]);
        }
    }
}
