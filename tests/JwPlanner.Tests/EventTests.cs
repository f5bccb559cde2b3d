/*
 * Drives the event editor and day views through Phone command lists and compares the printed rows.
 * Commands may be single strings or arrays from Add and Recurring, which Run flattens in order.
 * Rows reduces a day screen to "time title" pairs, marking done events, so a whole day can be
 * checked as one string. Screen s[k] is the one after the k-th command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static JwPlanner.Tests.CalendarScreenTests;

namespace JwPlanner.Tests
{
    public class EventTests
    {
        static readonly DateTime Today = Phone.Today;

        static string[] Run(params object[] commands) => Run(new Phone(), commands);

        /// <summary>
        /// Each argument must be a string or a string[]. Arrays are spliced in place, and anything
        /// else fails the cast. For example, Run("a", new[] { "b", "c" }) sends a, b, c.
        /// </summary>
        static string[] Run(Phone phone, params object[] commands) =>
            phone.Run(commands.SelectMany(x => x as string[] ?? new[] { (string)x }).ToArray());

        /// <summary>
        /// Opens the recurrence dialog, picks the kind from the menu, applies the extra choices and
        /// confirms. That is 3 + choices.Length commands, which shifts every later screen index.
        /// </summary>
        static string[] Recurring(string kind, params string[] choices) =>
            new[] { "tap btnReccuring", "menu " + kind }.Concat(choices).Concat(new[] { "tap btn_ok" }).ToArray();

        /// <summary>
        /// A struck time marks a done event, written as "07:00(done) Walk". A day with no events
        /// gives an empty string.
        /// </summary>
        static string Rows(string screen) => string.Join(" ", Regex.Matches(screen, "#timeView \"([^\"]+)\"( \\[struck\\])?[^\n]*\n\\s+TextView #titleView \"([^\"]+)\"")
            .Select(m => m.Groups[1].Value + (m.Groups[2].Success ? "(done)" : string.Empty) + " " + m.Groups[3].Value));

        // An event of each type, one-time; an empty title is refused; the alarm is re-armed.
        [Fact]
        public void AddsAnEventOfEachType()
        {
            // s[2] is tomorrow's day view. Saving with no title is refused (s[4]), and dismissing
            // the message returns to the editor (s[5]). The three Add calls fill s[9] to s[18], so
            // s[18] lists all four events and s[19] is the alarm dump.
            string[] s = Run(TodayRow, "swipe left", "tap calendariActionItemActivity", "tap btnAddEvent", "button positive",
                "type timePickerEventDateTime 08:00", "type tbEventTitle Meeting", "back", "tap btnAddEvent",
                Add("calendariActionItemService", "09:00"), Add("calendariActionItemVisit", "10:00"), Add("calendariActionItemCong", "11:00"),
                "alarms", "tap calendariActionItemBack");
            Assert.Contains("Enter a title for the event.", s[4]);
            Assert.Contains("[dialog EventDlgEdit]", s[5]);
            Assert.Contains("#tvReccuringGlobalCaption \"ONCE\"", s[8]);
            Assert.Equal("08:00 Meeting 09:00 Stand 10:00 Return visit 11:00 Field service", Rows(s[18]));
            // Four events were added, yet one alarm is pending, aimed at AlarmReceiver.
            Assert.Matches("\\[alarms\\] 1\nalarm 0: .* component=Org.Fenvivel.JwPlanner.App.AlarmReceiver", s[19]);
            Assert.Matches("#day \"" + Today.AddDays(1).Day + "\"[^-]+\"08:00\"\n\\s+TextView \" Meeting\"", s[20]);
        }

        // Edit a one-time event; a recurring one edited on a later date changes from that date on; a cancelled recurrence dialog changes nothing.
        [Fact]
        public void EditsOneTimeAndRecurringEvents()
        {
            string[] s = Run(TodayRow, Add("calendariActionItemService", "09:00"), "row eventList 0", "tap calendariEditPanelItemEdit",
                "type tbEventTitle Cart", "back", "tap btnAddEvent",
                "tap calendariActionItemActivity", "type timePickerEventDateTime 07:00", "type tbEventTitle Walk", "back", Recurring("Daily"), "tap btnAddEvent",
                "swipe left", "row eventList 0", "tap calendariEditPanelItemEdit", "type timePickerEventDateTime 17:00", "tap btnAddEvent", "menu 0", "swipe right",
                "swipe left", "row eventList 0", "tap calendariEditPanelItemEdit", "tap btnReccuring", "menu Daily", "tap btn_cancel", "tap btnAddEvent");
            Assert.Equal("09:00 Cart", Rows(s[9]));
            // Saving the recurring Walk edited on tomorrow raises this question. Menu 0 changes it
            // from tomorrow on (s[23]), while today keeps 07:00 (s[24]).
            Assert.Contains("The whole series", s[22]);
            Assert.Equal("17:00 Walk", Rows(s[23]));
            Assert.Equal("07:00 Walk 09:00 Cart", Rows(s[24]));
            Assert.Equal("17:00 Walk", Rows(s[^1]));
        }

        // Weekly on chosen days (boxes Monday first) until an end date.
        [Fact]
        public void WeeklyEventFallsOnItsDaysUntilTheEndDate()
        {
            DateTime end = Today.AddDays(8), monday = Today.AddDays(-(((int)Today.DayOfWeek + 6) % 7));
            // box is today's column in a Monday-first week. The second box is two days later and
            // wraps past Sunday through % 7.
            int box = (Today - monday).Days;
            string[] s = Run(TodayRow, "tap calendariActionItemActivity", "type tbEventTitle Walk", "back",
                Recurring("Weekly", "check week_checkbox_" + box, "check week_checkbox_" + (box + 2) % 7, "check rd_has_exp_date", "tap txt_exp_date", "type date_calendar " + end.ToString("yyyy-MM-dd"), "tap btn_ok"),
                "tap btnAddEvent", "tap calendariActionItemBack", "swipe left", "swipe left");
            Assert.Contains("\"until " + end.ToString("dd.MM.yyyy") + "\"", s[13]);
            for (int week = 0; week < 3; week++)
            {
                // Splitting on the "- row N" lines drops the text before row 0 and leaves one
                // chunk per weekday.
                string[] rows = Regex.Split(s[15 + week], "\n\\s+- row \\d\n").Skip(1).ToArray();
                for (int i = 0; i < 7; i++)
                {
                    DateTime d = monday.AddDays(7 * week + i);
                    // If today is Thursday, the boxes are 3 and 5, and the end is next Friday.
                    // Walk then falls on this Thursday and Saturday and on next Thursday, but not
                    // on next Saturday, nine days on.
                    bool expected = d >= Today && d <= end && (d.DayOfWeek == Today.DayOfWeek || d.DayOfWeek == Today.AddDays(2).DayOfWeek);
                    Assert.True(expected == rows[i].Contains(" Walk"), d.ToShortDateString());
                }
            }
        }

        // Monthly on the same day number, or on the same week day in the first week of the month.
        [Fact]
        public void MonthlyEventFallsOnTheSameDayOrWeekDay()
        {
            DateTime first = new DateTime(Today.Year, Today.Month, 1).AddMonths(1), after = first.AddMonths(1);
            string[] s = Run("tap titleContainer", "tap frameMonthBtnNxet", "longrow frameMonthGridView " + Cell(first),
                "tap calendariActionItemActivity", "type tbEventTitle Rent", "back", Recurring("Monthly", "check rd_month_day"), "tap btnAddEvent",
                "tap calendariActionItemActivity", "type tbEventTitle Meeting", "back", Recurring("Monthly", "check rd_month_weekday"), "tap btnAddEvent",
                "tap calendariActionItemBack", "tap titleContainer", "tap frameMonthBtnNxet");
            // The first day of the month after next with the same week day as first; it always
            // lies in days 1 to 7.
            DateTime weekDay = Enumerable.Range(0, 7).Select(i => after.AddDays(i)).First(d => d.DayOfWeek == first.DayOfWeek);
            for (int day = 1; day <= 14; day++)
            {
                // Day 1 gets Rent's dot and weekDay gets Meeting's; one day gets both when the
                // month starts on that week day. If first is a Tuesday and after starts on a
                // Friday, Meeting falls on day 5.
                int dots = (day == 1 ? 1 : 0) + (day == weekDay.Day ? 1 : 0);
                Assert.Equal(dots, Regex.Matches(Dots(s.Last(), day), "color=event_planned").Count);
            }
        }

        // The reminder offset, with the field limits and the plus button; the button that saves reads "Save".
        [Fact]
        public void SetsTheReminderOffset()
        {
            // The filter refuses the 5 of 75 (s[5]). Hour 1 and minute 10 then give 1:10, which
            // plus[1] raises to 1:15 (s[8]).
            string[] s = Run(TodayRow, "swipe left", "tap calendariActionItemCong", "tap btnNotification", "type minute 75", "type hour 1", "type minute 10",
                "tap plus[1]", "back", "tap deleteButton", "tap btnAddEvent", "row eventList 0", "tap calendariEditPanelItemEdit");
            Assert.Contains("Button #deleteButton \"Save\"", s[4]);
            Assert.Contains("input filter rejected \"5\"", s[5]);
            Assert.Contains("#minute \"15\"", s[8]);
            Assert.Contains("\"Reminder: 1 Hours. 15 Minutes. before the event\"", s[10]);
            // s[13] reopens the saved event, so the offset was stored with it.
            Assert.Contains("\"Reminder: 1 Hours. 15 Minutes. before the event\"", s[13]);
        }

        // Done and undone for a one-time event; a daily one done "all before" on one day (the day before shows it at once) and "only this" on the next.
        [Fact]
        public void MarksEventsDoneAcrossDays()
        {
            // Walk repeats daily from today. At today+2, "all before" (menu 1) marks it done, and
            // today+1 shows this at once (s[15]). At today+3, "only this" is chosen (menu 0). A
            // one-time Stand on today+4 is toggled done, undone and done again.
            string[] s = Run(TodayRow, "tap calendariActionItemActivity", "type timePickerEventDateTime 07:00", "type tbEventTitle Walk", "back", Recurring("Daily"), "tap btnAddEvent",
                "swipe left", "swipe left", "row eventList 0", "tap calendariEditPanelItemActivate", "menu 1", "swipe right", "swipe left",
                "swipe left", "row eventList 0", "tap calendariEditPanelItemActivate", "menu 0",
                "swipe left", Add("calendariActionItemService", "09:00"), "row eventList 1", "tap calendariEditPanelItemActivate",
                "row eventList 1", "tap calendariEditPanelItemActivate", "row eventList 1", "tap calendariEditPanelItemActivate",
                "tap textCurrentDateLink", "swipe left", "swipe left", "swipe left", "swipe left");
            Assert.Contains("This one and all before it", s[13]);
            Assert.Equal("07:00(done) Walk", Rows(s[15]));
            Assert.Equal("07:00 Walk 09:00(done) Stand", Rows(s[26]));
            Assert.Equal("07:00 Walk 09:00 Stand", Rows(s[28]));
            // After the today link, s[31] to s[34] are today to today+3, all done. s[35] is
            // today+4, where Walk stays open.
            for (int day = 0; day < 4; day++)
            {
                Assert.Equal("07:00(done) Walk", Rows(s[31 + day]));
            }
            Assert.Equal("07:00 Walk 09:00(done) Stand", Rows(s[35]));
        }

        // A weekly event done "all before" on next week's day is done today too, also after a restart.
        [Fact]
        public void MarksAWeeklyEventDoneWithAllBefore()
        {
            var phone = new Phone();
            string[] s = Run(phone, TodayRow, "tap calendariActionItemActivity", "type timePickerEventDateTime 07:00", "type tbEventTitle Walk", "back", Recurring("Weekly"), "tap btnAddEvent",
                Enumerable.Repeat("swipe left", 7).ToArray(), "row eventList 0", "tap calendariEditPanelItemActivate", "menu 1", "tap textCurrentDateLink");
            Assert.Equal("07:00 Walk", Rows(s[9]));
            Assert.Equal("07:00(done) Walk", Rows(s[^1]));
            // A new Run on the same Phone still shows today done after TodayRow.
            Assert.Equal("07:00(done) Walk", Rows(phone.Run(TodayRow)[1]));
        }

        // Move by the moment menu and to another day through the custom dialog.
        [Fact]
        public void MovesAnEvent()
        {
            string[] s = Run(TodayRow, "swipe left", Add("calendariActionItemService", "09:00"), "row eventList 0", "tap calendariEditPanelItemMoment", "menu action_eventmoment1h",
                "row eventList 0", "tap calendariEditPanelItemMoment", "menu action_eventmomentCustom", "type NP_Days 3", "type TP_Time 09:10", "tap Btn_Right", "swipe left");
            // The event is tomorrow at 09:00. The moment menu lists "Tomorrow at 10:00", and the
            // 1h choice moves it there (s[8]).
            Assert.Contains("#action_eventmoment10 \"Tomorrow at 10:00\"", s[7]);
            Assert.Equal("10:00 Stand", Rows(s[8]));
            Assert.Contains("[dialog EventDlgMove", s[11]);
            // After the custom move, the event is gone from tomorrow (s[14]) and appears at 09:10
            // on the next day.
            Assert.Equal(string.Empty, Rows(s[14]));
            Assert.Equal("09:10 Stand", Rows(s[15]));
        }

        // Cancel keeps the events; Delete removes them, a recurring one as a whole series.
        [Fact]
        public void DeletesEvents()
        {
            string[] s = Run(TodayRow, "tap calendariActionItemActivity", "type tbEventTitle Walk", "back", Recurring("Daily"), "tap btnAddEvent", "swipe left",
                "row eventList 0", "tap calendariEditPanelItemDelete", "button negative", "tap calendariEditPanelItemDelete", "button positive", "tap calendariActionItemBack");
            Assert.Contains("Delete the selected events?", s[11]);
            Assert.Contains("Walk", s[12]);
            // s[14] is the day after Delete is confirmed and s[15] the week view. The Daily series
            // is gone from every day shown.
            Assert.DoesNotContain("Walk", s[14]);
            Assert.DoesNotContain("Walk", s[15]);
        }
    }
}
