using System;
using System.Linq;
using Xunit;
using static JwPlanner.Tests.SettingTests;

namespace JwPlanner.Tests
{
    public class ReminderTests
    {
        // An event due today fires its alarm, the notification shows it and opens today's day view, cleared.
        [Fact]
        public void ReminderNotifiesAndOpensToday()
        {
            // Five commands come before the rest, so s[10] is the first "notifications", s[11] the
            // opened notification and s[12] the list again.
            string[] s = new Phone().Run(AddEventToday("Early", "0:00", "tap calendariActionItemBack", "tap navSettings",
                "alarm", "alarm", "notifications", "open-notification 0", "notifications"));
            Assert.Contains("notification 0 (id 11001): channel=CHANNEL_ALERT title=\"Events now: 1\" text=\"Early\"", s[10]);
            Assert.Contains("#textDayOfMonth \"" + Phone.Today.Day + "\"", s[11]);
            Assert.Contains("#titleView \"Early\"", s[11]);
            Assert.Contains("[notifications] 0", s[12]);
        }

        // The alarm of a coming event is armed at its time less its reminder offset (the phone's clock reads daytime).
        [Fact]
        public void AlarmIsArmedAtTheEventTimeLessItsReminder()
        {
            // A 0:30 reminder on a 23:55 event gives 23:25. The phone's clock reads near eleven,
            // so that time is still ahead today.
            string[] s = new Phone().Run(OpenToday, "tap calendariActionItemActivity", "type timePickerEventDateTime 23:55", "tap btnNotification",
                "type hour 0", "type minute 30", "back", "tap deleteButton", "type tbEventTitle Late", "tap btnAddEvent", "alarm", "alarms");
            Assert.Contains(Phone.Today.ToString("yyyy-MM-dd") + " 23:25:00", s[^1]);
        }

        // After a reboot the alarm of today's event is armed again; a day without events, or its last event, arms the next day's check.
        [Fact]
        public void BootArmsTheAlarmAgain()
        {
            // The next day's check is armed one second after midnight.
            string next = "[alarms] 1\nalarm 0: " + Phone.Today.AddDays(1).ToString("yyyy-MM-dd") + " 00:00:01";
            // s[3] is boot's alarms with no events; s[11] comes after the 0:00 event has fired;
            // s[13] is after the second boot.
            string[] s = new Phone().Run(new[] { "boot", "alarm", "alarms" }.Concat(AddEventToday("Early", "0:00", "alarm", "alarm", "alarms", "boot", "alarms")).ToArray());
            Assert.Contains(next, s[3]);
            Assert.Contains(next, s[11]);
            Assert.Contains("[alarms] 1", s[13]);
            Assert.Contains("extra.alarm_text=\"Early\"", s[13]);
        }

        // The widget shows today's date and follows the coming events.
        [Fact]
        public void WidgetListsTheComingEvents()
        {
            // s[1] is the widget before any event; s[8] comes after the event is added on the next
            // day, reached by the swipe.
            string[] s = new Phone().Run(new[] { "widget", OpenToday, "swipe left" }.Concat(AddEvent("Tomorrow", "10:00", "widget")).ToArray());
            Assert.DoesNotContain("- row", s[1]);
            Assert.Contains("#actCurrDay \"" + Phone.Today.Day + "\"", s[8]);
            // "dd" gives the two-digit day of tomorrow in the header row.
            Assert.Matches("#actTitleEvent \"[A-Z]+, " + Phone.Today.AddDays(1).ToString("dd") + " [A-Z]+\"\\s+- row 1\\s+TextView #actTitleEvent \"Tomorrow\"\\s+TextView #actSubTitleEvent \"10:00 \"", s[8]);
        }
    }
}
