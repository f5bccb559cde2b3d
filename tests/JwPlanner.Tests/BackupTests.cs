/*
 * Checks Google Drive backup by running Phone command lists and reading the returned screens,
 * where s[0] comes before any command and s[k] after the k-th. The first test builds its list from
 * AddEventToday, imported from SettingTests. The second reuses one Phone across several Run calls,
 * so settings and backups carry over between them.
 */
using System.IO;
using System.Linq;
using Xunit;
using static JwPlanner.Tests.SettingTests;

namespace JwPlanner.Tests
{
    public class BackupTests
    {
        // An empty Drive has no backups; data and settings saved to Drive, then changed, come back at once when the copy is loaded.
        [Fact]
        public void SavedDataComesBackFromDrive()
        {
            // Two AddEventToday sequences. The first adds Alpha, tries a load from the empty
            // Drive, then saves. The second adds Beta, sets settings row 1 to its first option,
            // and loads the first saved copy.
            string[] s = new Phone().Run(AddEventToday("Alpha", "9:00", "tap calendariActionItemBack", "tap navSettings",
                "row lstSetting 8", "menu Load from Google Drive", "row lstSetting 8", "menu Save to Google Drive", "tap navCalendar")
                .Concat(AddEventToday("Beta", "10:00", "tap calendariActionItemBack", "tap navSettings", "row lstSetting 1", "menu 0",
                "row lstSetting 8", "menu Load from Google Drive", "menu 0", "tap navCalendar")).ToArray());
            Assert.Contains("toast: No backups on Google Drive", s[9]);
            Assert.Contains("toast: The backup was saved to Google Drive", s[11]);
            Assert.Contains("Beta", s[18]);
            Assert.Contains("#textDescription \"Sunday\"", s[21]);
            // Loading restores the state saved before: the description goes from Sunday back to
            // Monday, week row 0 again reads MONDAY, and only Alpha, which was in the copy,
            // remains.
            Assert.Contains("toast: The backup was loaded", s[24]);
            Assert.Contains("#textDescription \"Monday\"", s[24]);
            Assert.Contains("Alpha", s[25]);
            Assert.DoesNotContain("Beta", s[25]);
            Assert.Matches("row 0\\s+(ImageView #editedCircle\\s+)?TextView #weekDay \"MONDAY\"", s[25]);
        }

        // Automatic backup on leaving the app keeps the chosen number of copies; switching it off signs out.
        [Fact]
        public void AutomaticBackupKeepsTheNumberOfCopies()
        {
            var phone = new Phone();
            // Cancelling the count dialog keeps 3 copies (s[5]). Picking "2 backups" sets 2
            // (s[7]). Tapping lvBackup switches automatic backup on (s[8]), and Back after
            // confirming saves once (s[10]).
            string[] s = phone.Run("tap navSettings", "row lstSetting 8", "menu Automatic backup settings", "tap lvCount", "button negative",
                "tap lvCount", "menu 2 backups", "tap lvBackup", "button positive", "back");
            Assert.Contains("\"Backups kept: 3\"", s[5]);
            Assert.Contains("\"Backups kept: 2\"", s[7]);
            Assert.Contains("#imgChk img=checkbox_checked_green_material", s[8]);
            Assert.Contains("toast: The backup was saved to Google Drive", s[10]);
            phone.Run("back");
            phone.Run("back");
            // Still the same Phone. The load list in s[3] has rows 0 and 1 but no row 2, so only
            // the two chosen copies are kept. Tapping lvBackup again (s[7]) switches automatic
            // backup off.
            s = phone.Run("tap navSettings", "row lstSetting 8", "menu Load from Google Drive", "button negative",
                "row lstSetting 8", "menu Automatic backup settings", "tap lvBackup");
            Assert.Contains("row 1", s[3]);
            Assert.DoesNotContain("row 2", s[3]);
            Assert.Contains("#imgChk img=checkbox_unchecked_green_material", s[7]);
            Assert.False(File.Exists(Path.Combine(phone.Home, ".google_account")));
        }
    }
}
