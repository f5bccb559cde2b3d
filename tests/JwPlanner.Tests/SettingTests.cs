using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace JwPlanner.Tests
{
    public class SettingTests
    {
        // Opens today's day view from the week calendar (Monday first).
        internal static readonly string OpenToday = "row listview " + ((int)Phone.Today.DayOfWeek + 6) % 7;

        // Adds an event on the open day view, then the other commands.
        internal static string[] AddEvent(string title, string time, params string[] then) =>
            new[] { "tap calendariActionItemActivity", "type timePickerEventDateTime " + time, "type tbEventTitle " + title, "tap btnAddEvent" }.Concat(then).ToArray();

        /// <summary>
        /// OpenToday and the four event commands come first, so the outputs of "then" start at [6].
        /// </summary>
        internal static string[] AddEventToday(string title, string time, params string[] then) =>
            new[] { OpenToday }.Concat(AddEvent(title, time, then)).ToArray();

        // Each chooser stores its value, the row shows it, and the app follows it (day names, first day, orientation).
        [Fact]
        public void SettingsAreStoredShownAndFollowed()
        {
            var phone = new Phone();
            // Row 3 toggles without a menu ("Off" at s[8]). Rotate at s[14] shows the chosen
            // orientation lock.
            string[] s = phone.Run("tap navSettings", "row lstSetting 0", "menu 1", "row lstSetting 1", "menu 0",
                "row lstSetting 2", "menu 2", "row lstSetting 3", "row lstSetting 5", "menu 1",
                "row lstSetting 4", "type setting_recipient_et_phone 555 0199", "tap setting_recipient_btn_dlg_positive", "rotate");
            Assert.Contains("#textDescription \"10 minutes\"", s[7]);
            Assert.Contains("#textDescription \"Off\"", s[8]);
            Assert.Contains("orientation locked", s[14]);
            // A new Run restarts the app, so the values at [1] were read back from storage. The
            // week then starts on Sunday.
            s = phone.Run("tap navSettings", "tap navCalendar");
            foreach (string shown in new[] { "\"Español\"", "\"Domingo\"", "\"10 minutes\"", "\"Off\"", "\"Portrait\"", "555 0199" })
                Assert.Contains(shown, s[1]);
            Assert.Matches("row 0\\s+TextView #weekDay \"DOMINGO\"", s[2]);
        }

        // Feedback sends the e-mail Intent built from the feedback setting.
        [Fact]
        public void FeedbackSendsAnEmail()
        {
            string[] s = new Phone().Run("tap navSettings", "row lstSetting 6");
            Assert.Contains("action=android.intent.action.SEND type=message/rfc822 extra.android.intent.extra.EMAIL=[\"feedback@example.org\"]", s[2]);
        }

        // Cancel keeps the data; Delete empties it and the settings list keeps its rows.
        [Fact]
        public void RemoveAllDataAfterConfirmation()
        {
            var phone = new Phone();
            phone.Run(AddEventToday("Alpha", "9:00"));
            string[] s = phone.Run("tap navSettings", "row lstSetting 7", "button negative", "tap navCalendar", "tap navSettings",
                "row lstSetting 7", "button positive", "tap navCalendar");
            // s[4] is the calendar after the cancelled delete; s[7] the settings after the
            // confirmed one.
            Assert.Contains("Alpha", s[4]);
            Assert.Contains("toast: All data were removed", s[7]);
            Assert.Contains("\"Backup\"", s[7]);
            Assert.DoesNotContain("Notification light", s[7]);
            Assert.DoesNotContain("Alpha", s[8]);
        }

        // Leaving the app after 45 days with events and service months asks once: yes opens the market, no the feedback.
        [Fact]
        public void RatingIsAskedOnceOnExit()
        {
            var phone = new Phone();
            // Starting the app once with no commands creates the database before sqlite3 edits it.
            phone.Run();
            // The stored date is 60 days back, past the 45 days, and there are events and service
            // months as the question requires.
            Sql(phone, "UPDATE Storage SET Date = date('now', '-60 day') WHERE StorageId = 0; INSERT INTO Event (EventId, Title) VALUES ('a', 'A'), ('b', 'B'), ('c', 'C'); INSERT INTO Service (ServiceId, Date) VALUES ('s1', '2026-01-01'), ('s2', '2026-02-01');");
            string[] s = phone.Run("back", "button positive", "button positive");
            Assert.Contains("Do you like JW Planner?", s[1]);
            Assert.Contains("intent: action=android.intent.action.VIEW data=market://details?id=org.fenvivel.jwplanner", s[3]);
            Assert.Contains("app closed", s[3]);
            // Once answered, leaving again asks nothing.
            Assert.DoesNotContain("Do you like", phone.Run("back")[1]);
            // Removing this row lets the question be asked again on the next exit.
            Sql(phone, "DELETE FROM Storage WHERE StorageId = 3;");
            s = phone.Run("back", "button negative", "button positive");
            Assert.Contains("Tell us what to improve?", s[2]);
            Assert.Contains("type=message/rfc822", s[3]);
        }

        private static void Sql(Phone phone, string sql)
        {
            // The arguments go in as a list, so the SQL reaches sqlite3 without shell quoting.
            using (var p = Process.Start(new ProcessStartInfo("sqlite3", new[] { Path.Combine(phone.Home, "jwplanner.db"), sql })))
            {
                // The edit must be complete before the next Run opens the same database.
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }
}
