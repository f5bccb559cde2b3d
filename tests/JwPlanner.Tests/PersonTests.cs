/*
 * Checks the deliveries screen: adding, importing, editing and removing persons, ticking magazine
 * deliveries per year, and its calendar button. Most tests first add Zed at 1 Main St through
 * Then, so their own commands start at s[6].
 */
using System;
using Xunit;

namespace JwPlanner.Tests
{
    public class PersonTests
    {
        /// <summary>
        /// Five commands: after them the list holds one person, Zed, shown at s[5].
        /// </summary>
        static readonly string[] AddZed = { "tap navDeliveries", "tap Add a person", "type txt_full_name Zed", "type txt_address 1 Main St", "tap btn_ok" };

        static string[] Then(params string[] commands)
        {
            // Puts AddZed in front of the caller's commands so a single run of a fresh Phone
            // executes both.
            var all = new string[AddZed.Length + commands.Length];
            AddZed.CopyTo(all, 0);
            commands.CopyTo(all, AddZed.Length);
            return new Phone().Run(all);
        }

        // Add from typing and from a contact (name and postal address), sorted by name; edit; empty and double names refused.
        [Fact]
        public void AddEditAndImportPersons()
        {
            // OK with only a name gives the warning at s[4], and its positive button returns with
            // the empty address focused. Contact 2 fills the address at s[11], where \\n is a
            // printed escape. Saving sorts Peter Brown before Zed.
            string[] s = new Phone().Run("tap navDeliveries", "tap Add a person", "type txt_full_name Zed", "tap btn_ok", "button positive",
                "type txt_address 1 Main St", "tap btn_ok",
                "tap Add a person", "tap btn_person_menu", "menu menu_load_address", "contact 2", "tap btn_ok",
                "tap Add a person", "type txt_full_name peter BROWN", "type txt_address x", "tap btn_ok", "button positive", "tap btn_cancel",
                "row personListView 1", "tap edit_button", "type txt_full_name Adam", "tap btn_ok");
            Assert.Contains("Fill in the full name and the address.", s[4]);
            Assert.Contains("#txt_address \"\" hint=\"Address\" [focused]", s[5]);
            Assert.Contains("#txt_address \"USA,\\nRiverside,\\n7 Oak Avenue\"", s[11]);
            Assert.Matches("(?s)row 0.*\"Peter Brown\".*row 1.*\"Zed\"", s[12]);
            // The duplicate check at s[16] ignores case: peter BROWN is refused as Peter Brown.
            Assert.Contains("A person with this name already exists!", s[16]);
            // Renaming Zed at row 1 to Adam moves it to row 0 with its address kept, and the edit
            // panel closes.
            Assert.Matches("(?s)row 0.*\"Adam\".*\"1 Main St\".*row 1.*\"Peter Brown\"", s[^1]);
            Assert.DoesNotContain("personEditPanel", s[^1]);
        }

        // Removing asks first; Cancel keeps the person, OK removes it.
        [Fact]
        public void RemovePersonsAfterConfirmation()
        {
            // s[7] is the confirmation and s[8], after Cancel, still lists Zed. The last screen,
            // after OK, does not.
            string[] s = Then("row personListView 0", "tap remove_button", "button negative", "tap remove_button", "button positive");
            Assert.Contains("Remove the selected persons?", s[7]);
            Assert.Contains("\"Zed\"", s[8]);
            Assert.DoesNotContain("\"Zed\"", s[^1]);
        }

        // Ticks per issue and year are kept; an untick removes the delivery; Back returns to the persons.
        [Fact]
        public void RecordDeliveries()
        {
            string year = Phone.Today.Year.ToString();
            // The long press opens the sheet at s[6]. The [1] suffix picks the second control with
            // that id, here the one under #lvAwake. Ticking chkFeb[1] twice leaves it unticked,
            // and the swipe at s[11] shows the previous year with no ticks.
            string[] s = Then("longrow personListView 0", "check chkMar", "check chkJan[1]", "check chkFeb[1]", "check chkFeb[1]", "swipe right", "back",
                "row personListView 0", "tap delivery_button");
            Assert.Contains("#lbYear \"" + year + "\"", s[6]);
            Assert.DoesNotContain("#lbJul", s[6]);
            Assert.Contains("#lbYear \"" + (Phone.Today.Year - 1) + "\"", s[11]);
            Assert.DoesNotContain("[x]", s[11]);
            Assert.Contains("#personListView", s[12]);
            Assert.Matches("(?s)#lvWatchtower.*#chkMar \\[x\\].*#lvAwake.*#chkJan \\[x\\].*#chkFeb \\[ \\]", s[^1]);
            // Splitting on [x] gives one more piece than there are ticks, so exactly two ticks
            // (Mar and Jan) must remain.
            Assert.Equal(2, s[^1].Split("[x]").Length - 1);
        }

        // From the persons: the calendar button opens today's service entry.
        [Fact]
        public void CalendarButtonOpensTodaysServiceEntry()
        {
            // Index 2 is the screen after the second command.
            string s = new Phone().Run("tap navDeliveries", "tap calendar_button")[2];
            Assert.Contains("[dialog ServiceDlgItemEdit]", s);
            Assert.Contains("#tvDay \"" + Phone.Today.Day + "\"", s);
        }
    }
}
