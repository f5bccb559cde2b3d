using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace JwPlanner.Tests
{
    public class ServiceTests
    {
        // "tap Add", the fields ("etSecHours 2", ...), OK.
        internal static string[] Day(params string[] fields) =>
            [ "tap Add", .. fields.Select(f => "type " + f), "tap btnSecPositive" ];

        /// <summary>
        /// A view with an id prints as #id "text"; this builds that string.
        /// </summary>
        internal static string Shows(string id, string text) => "#" + id + " \"" + text + "\"";

        // The month sheet lists the days with their totals, swipes change the month, a selected row shows Edit and Delete
        // instead of the navigation, Back hides them again.
        [Fact]
        public void SheetShowsTheDaysAndTotalsOfTheMonth()
        {
            // s[^4] comes after the second day. 1:40 plus 2:30 gives 4:10. The last swipe returns
            // to this month, which has no days and so no totals.
            string[] s = new Phone().Run([ "tap navReport", "swipe right",
                .. Day("etSecHours 1", "etSecMins 40", "etSecMag 2"), .. Day("npDay 1", "etSecHours 2", "etSecMins 30", "etSecVis 1"),
                "row listView 1", "back", "swipe left" ]);
            string last = s[^4];
            Assert.DoesNotContain("#panelEdit", s[1]);
            Assert.Contains(Shows("service_day_t", "3"), last);
            Assert.Contains(Shows("txtTime", "4:10"), last);
            Assert.Contains(Shows("txtpublications", "2"), last);
            Assert.Contains(Shows("txtvisits", "1"), last);
            Assert.Contains("- row 1 [checked]", s[^3]);
            Assert.Matches("#panelEdit\\s+TextView #btnEdit \"Edit\"\\s+TextView #btnDelete \"Delete\"", s[^3]);
            Assert.DoesNotContain("#navBar", s[^3]);
            Assert.DoesNotContain("#panelEdit", s[^2]);
            Assert.Contains("#navBar", s[^2]);
            Assert.DoesNotContain("#totalPanel", s[^1]);
            Assert.Contains("#navBar", s[^1]);
        }

        // The day dialog's checks and counters, then a new day and its edit; the day view opens the same day.
        [Fact]
        public void DayDialogRecordsAndEditsADay()
        {
            // DayOfWeek counts Sunday as 0; adding 6 modulo 7 puts Monday at row 0 and Sunday at
            // row 6.
            int weekRow = ((int)Phone.Today.DayOfWeek + 6) % 7;
            // An empty day and a day without time are refused (s[3], s[6]). The filter rejects the
            // "0" typed after "7", and the plus button then brings the minutes to 10.
            string[] s = new Phone().Run("tap navReport", "tap Add", "tap btnSecPositive", "button positive",
                "type etSecMag 3", "tap btnSecPositive", "button positive", "type etSecMins 70", "tap btnPlus[3]", "tap btnSecPositive",
                "row listView 0", "tap btnEdit", "type etSecHours 2", "tap btnSecPositive",
                "tap navCalendar", "row listview " + weekRow, "tap textNotificationSo", "type etSecVideo 4", "tap btnSecPositive", "tap calendariActionItemBack", "tap navReport");
            Assert.Contains("The report is empty.", s[3]);
            Assert.Contains("Enter the time spent.", s[6]);
            Assert.Contains("input filter rejected \"0\"", s[8]);
            Assert.Contains(Shows("etSecMins", "10"), s[9]);
            Assert.Contains(Shows("service_hours_t", "0:10"), s[10]);
            Assert.Contains(Shows("service_hours_t", "2:10"), s[14]);
            // s[17] opens from the calendar the same day edited to 2 hours.
            Assert.Contains(Shows("etSecHours", "2"), s[17]);
            Assert.Contains(Shows("txtvideos", "4"), s[21]);
            Assert.Contains(Shows("txtpublications", "3"), s[21]);
        }

        // Cancel keeps the day; deleting the month's last day removes the month (no report button, no totals).
        [Fact]
        public void DeletingTheLastDayRemovesTheMonth()
        {
            // s[^3] comes after the cancelled delete, while the day is still listed.
            string[] s = new Phone().Run([ "tap navReport", .. Day("etSecHours 1"),
                "row listView 0", "tap btnDelete", "button negative", "tap btnDelete", "button positive" ]);
            Assert.Contains("- row 0", s[^3]);
            Assert.DoesNotContain("- row 0", s[^1]);
            Assert.DoesNotContain("#btnReports", s[^1]);
            Assert.DoesNotContain("#totalPanel", s[^1]);
            Assert.DoesNotContain("#panelEdit", s[^1]);
        }

        // The Bible studies are saved on Done, on closing the keyboard and on leaving the month.
        [Fact]
        public void StudiesAreSavedOnDoneKeyboardCloseAndSwipe()
        {
            // One Phone is shared, so each Run restarts the app on the same data and [1] shows
            // what the previous Run saved.
            var phone = new Phone();
            // The field keeps 15 of the typed 150.
            phone.Run([ "tap navReport", .. Day("etSecHours 1"), "type monthStudyEditText 150", "done monthStudyEditText" ]);
            Assert.Contains(Shows("monthStudyEditText", "15"), phone.Run("tap navReport", "type monthStudyEditText 7", "back")[1]);
            Assert.Contains(Shows("monthStudyEditText", "7"), phone.Run("tap navReport", "type monthStudyEditText 4", "swipe right")[1]);
            Assert.Contains(Shows("monthStudyEditText", "4"), phone.Run("tap navReport")[1]);
        }

        // The month comment is added from the options menu, edited from the header and cleared.
        [Fact]
        public void MonthCommentIsAddedEditedAndCleared()
        {
            // Before any day, the options menu offers no comment entries (s[2]).
            string[] s = new Phone().Run([ "tap navReport", "tap btnOptions", "back", .. Day("etSecHours 1"),
                "tap btnOptions", "menu Comment", "type ET_Note Good month", "tap Btn_Right",
                "tap txtHeader", "menu menu_comment_edit", "type ET_Note Better month", "tap Btn_Right",
                "tap btnOptions", "menu Comment", "menu menu_comment_clear" ]);
            Assert.DoesNotContain("menu_comment", s[2]);
            Assert.Contains(Shows("txtHeader", "Good month"), s[10]);
            Assert.Contains(Shows("txtHeader", "Better month"), s[14]);
            Assert.DoesNotContain("#txtHeader", s[^1]);
        }

        // The leftover minutes of last month move to this one on a new entry and from the options menu;
        // the totals of both months follow.
        [Fact]
        public void LeftoverMinutesMoveToTheNextMonth()
        {
            // The first entry of this month asks about last month's 40 leftover minutes from 1:40.
            // Yes gives this month 2:40, and last month then shows 1:00 with 40 reduced. "Reduced"
            // then undoes the move (2:00) and "increased" repeats it (2:40).
            string[] s = new Phone().Run([ "tap navReport", "swipe right", .. Day("etSecHours 1", "etSecMins 40"), "swipe left",
                .. Day("etSecHours 2"), "button positive", "swipe right", "swipe left",
                "tap btnOptions", "menu menu_move_minutes", "menu menu_move_minutes_reduced",
                "tap btnOptions", "menu menu_move_minutes", "menu menu_move_minutes_increased" ]);
            Assert.Contains("Add the 40 leftover minutes of last month to this month?", s[10]);
            Assert.Contains(Shows("txtTime", "2:40"), s[11]);
            Assert.Contains(Shows("txtMoveMinutes", "40"), s[11]);
            Assert.Contains(Shows("txtTime", "1:00"), s[12]);
            Assert.Contains(Shows("txtReducedMinutes", "40"), s[12]);
            Assert.Contains(Shows("txtTime", "2:00"), s[16]);
            Assert.DoesNotContain("#txtMoveMinutes", s[16]);
            Assert.Contains(Shows("txtTime", "2:40"), s[^1]);
        }

        // Magazines delivered since the last day recorded are offered as "+N" publications, once.
        [Fact]
        public void NewDeliveriesAddToThePublications()
        {
            // The two checked boxes deliver two magazines, offered as "+2" at s[10]. After the day
            // is saved, a new day offers nothing (s[15]).
            string[] s = new Phone().Run("tap navDeliveries", "tap Add a person", "type txt_full_name Ann", "type txt_address Elm 1",
                "tap btn_ok", "longrow personListView 0", "check chkJan", "check chkJan[1]", "tap bBack",
                "tap calendar_button", "tap tvMagContent", "type etSecHours 1", "tap btnSecPositive", "tap navReport", "tap Add");
            Assert.Contains(Shows("tvMagContent", "+2"), s[10]);
            Assert.Contains(Shows("etSecMag", "2"), s[11]);
            Assert.Contains(Shows("txtpublications", "2"), s[14]);
            Assert.DoesNotContain("#tvMagContent", s[15]);
        }

        // The calendar popup shows this month's days and closes.
        [Fact]
        public void CalendarPopupShowsTheMonth()
        {
            // The month's last day must show and the day after it must not.
            int days = DateTime.DaysInMonth(Phone.Today.Year, Phone.Today.Month);
            string[] s = new Phone().Run("tap navReport", "tap btnCalendar", "tap btnCancel");
            // The month name is taken in en-US and upper-cased, as the popup shows it.
            Assert.Contains(Shows("txtMonth", Phone.Today.ToString("MMMM", CultureInfo.GetCultureInfo("en-US")).ToUpper()), s[2]);
            Assert.Contains("TextView \"" + days + "\"", s[2]);
            Assert.DoesNotContain("TextView \"" + (days + 1) + "\"", s[2]);
            Assert.Contains("#totalview", s[3]);
        }
    }
}
