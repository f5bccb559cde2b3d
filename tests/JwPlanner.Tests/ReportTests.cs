/*
 * Checks that a month of service is reported in two ways. It is sent by e-mail, SMS and WhatsApp
 * to the recipient set in the settings, and it is gathered into a service-year view with totals
 * and an average of studies. Day from ServiceTests expands field entries into an Add, typed
 * fields, OK sequence, which shifts the indexes asserted on.
 */
using System;
using System.Globalization;
using Xunit;
using static JwPlanner.Tests.ServiceTests;

namespace JwPlanner.Tests
{
    public class ReportTests
    {
        // The month report goes to the recipient by e-mail, SMS and WhatsApp (installed); Telegram and Viber are not offered.
        [Fact]
        public void MonthReportIsSent()
        {
            // Day adds seven commands, s[7] to s[13]. The three sends end at s[22], s[25] and
            // s[28], picked by s[^7], s[^4] and s[^1], and s[^2] is the last send menu.
            string[] s = new Phone().Run([ "tap navSettings", "row lstSetting 4", "type setting_recipient_et_phone +15550404",
                "type setting_recipient_et_email sec@example.org", "tap setting_recipient_btn_dlg_positive", "tap navReport",
                .. Day("etSecHours 2", "etSecMins 15", "etSecMag 5", "etSecVideo 1", "etSecVis 3"),
                "type monthStudyEditText 2", "done monthStudyEditText", "tap btnOptions", "menu Comment", "type ET_Note All well", "tap Btn_Right",
                "tap btnReports", "menu menu_report_send", "menu menu_report_email",
                "tap btnReports", "menu menu_report_send", "menu menu_report_sms",
                "tap btnReports", "menu menu_report_send", "menu menu_report_WhatsApp" ]);
            // The en-US "Y" pattern gives the month name and year of Phone.Today, the month the
            // day was recorded in.
            string subject = "Field service report for " + Phone.Today.ToString("Y", CultureInfo.GetCultureInfo("en-US"));
            // The \\t and \\n are printed escapes of tabs and line breaks. The 2 hours 15 minutes
            // appear as Hours 2, with the minutes dropped, and the closing quote ends the text
            // extra.
            string body = "\\tPublications\\t\\t\\t5\\n\\tVideos\\t\\t\\t1\\n\\tHours\\t\\t\\t2\\n\\tReturn visits\\t\\t\\t3\\n\\tBible studies\\t\\t\\t2\\n\\nAll well\\nAnna Publisher\"";
            Assert.DoesNotContain("Telegram", s[^2]);
            Assert.DoesNotContain("Viber", s[^2]);
            Assert.Contains("action=android.intent.action.SEND type=message/rfc822 extra.android.intent.extra.EMAIL=[\"sec@example.org\"] extra.android.intent.extra.SUBJECT=\"" + subject + "\" extra.android.intent.extra.TEXT=\"" + body, s[^7]);
            // For SMS and WhatsApp the subject leads the text, followed by an escaped line break.
            // E-mail carries the subject in its own SUBJECT extra instead.
            Assert.Contains("action=android.intent.action.SENDTO data=smsto:+15550404 extra.sms_body=\"" + subject + "\\n" + body, s[^4]);
            Assert.Contains("type=text/plain package=com.whatsapp extra.android.intent.extra.TEXT=\"" + subject + "\\n" + body + " (chooser)", s[^1]);
        }

        // The service year lists its months with the totals and the average of studies; swipes change the year,
        // a month opens its sheet, the header and Back return to the sheet.
        [Fact]
        public void ServiceYearShowsTheMonthsAndTotals()
        {
            // another month of the same service year (September to August)
            string other = Phone.Today.Month == 9 ? "swipe left" : "swipe right";
            // In September the previous month would fall in the last service year, hence the swipe
            // left there. back reverses other, so the report is opened from this month.
            string back = Phone.Today.Month == 9 ? "swipe right" : "swipe left";
            // Day costs four and then five commands, so the report view opens at s[18] (s[^10])
            // and s[19] shows the year before.
            string[] s = new Phone().Run([ "tap navReport", .. Day("etSecHours 2", "etSecMag 2"),
                "type monthStudyEditText 3", "done monthStudyEditText", other, .. Day("etSecHours 2", "etSecMins 5", "etSecVis 1"),
                "type monthStudyEditText 2", "done monthStudyEditText", back, "tap btnReports", "menu menu_report_view",
                "swipe right", "swipe left", "row timelineListview 0", "tap btnReports", "menu menu_report_view", "tap month",
                "tap btnReports", "menu menu_report_view", "back" ]);
            // The service year takes the calendar year of its September: in March of year Y it is
            // Y-1/Y, and in October it is Y/Y+1.
            int year = Phone.Today.Month >= 9 ? Phone.Today.Year : Phone.Today.Year - 1;
            string report = s[^10];
            Assert.Contains(Shows("month", "SERVICE YEAR " + year + "/" + (year + 1)), report);
            Assert.Contains("- row 1", report);
            // 2:00 plus 2:05 gives 4:05. Studies average (3 + 2) / 2 = 2.50 over the two months.
            Assert.Contains(Shows("totalHours", "4:05"), report);
            Assert.Contains(Shows("totalPublications", "2"), report);
            Assert.Contains(Shows("totalVisits", "1"), report);
            Assert.Contains(Shows("totalStudies", "2.50"), report);
            Assert.Contains(Shows("month", "SERVICE YEAR " + (year - 1) + "/" + year), s[^9]);
            Assert.DoesNotContain("- row 0", s[^9]);
            // Row 0 is the earlier month. After a swipe right that is the other month with 2
            // studies; in September it is this month with 3.
            Assert.Contains("#monthStudyEditText \"" + (other == "swipe right" ? "2" : "3") + "\"", s[^7]);
            // s[^4] follows the tap on the header month and s[^1] follows Back from the report;
            // both land on the month sheet with its report button.
            Assert.Contains("#btnReports", s[^4]);
            Assert.Contains("#btnReports", s[^1]);
        }
    }
}
