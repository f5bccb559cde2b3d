/*
 * Checks through the printed screens that a new return visit can pick, add, edit and remove
 * locations, and can attach, replace, call and remove a contact. Each test sends one script to a
 * fresh Phone and asserts on the screen printed after a chosen command.
 */
using Xunit;

namespace JwPlanner.Tests
{
    public class LocationContactTests
    {
        /// <summary>
        /// Opens the first row of the calendar list and starts a visit there. Once Run splits it,
        /// this counts as two commands.
        /// </summary>
        const string NewVisit = "row listview 0\ntap calendariActionItemVisit";

        /// <summary>
        /// Joining and then splitting on newlines makes NewVisit and Contact count as two and three
        /// commands, so s[i] is the screen after the i-th single command.
        /// </summary>
        static string[] Run(params string[] commands) => new Phone().Run(string.Join("\n", commands).Split('\n'));

        static string Contact(int n) => "tap btnSelectContact\nmenu action_choose_contact\ncontact " + n;

        // Add (an empty name is refused), edit, remove and select locations; a typed new name is offered for the list; the day view shows it.
        [Fact]
        public void ManageAndChooseLocations()
        {
            // After splitting, s[5] is the first deleteButton tap with an empty name, s[13] saves
            // the edited name, and s[26] is the last menu command.
            string[] s = Run(NewVisit, "tap btnSelectLocation", "tap Add a location", "tap deleteButton", "button positive",
                "tap Add a location", "type LocationName Park", "tap deleteButton", "row dialog_list_view 0", "menu menu_edit", "type LocationName Big Park", "tap deleteButton",
                "tap Add a location", "type LocationName Hall", "tap deleteButton", "row dialog_list_view 0", "menu menu_remove",
                "type dialog_edittext Market", "tap dialog_save", "button positive", "tap btnAddEvent",
                "row eventList 0", "tap calendariEditPanelItemEdit", "tap btnSelectContact", "menu action_change_location");
            Assert.Contains("\"Enter a location name.\"", s[5]);
            Assert.Contains("#textView1 \"Big Park\"", s[13]);
            // The greedy match only requires Hall to be the last row before the footer once
            // menu_remove has run.
            Assert.Matches("(?s)#dialog_edittext \"Hall\".*- row 0.*\"Hall\"\\s+ImageView #imageView1 img=ellipsis\\s+- footer", s[18]);
            Assert.Contains("Save this location to the list?", s[20]);
            Assert.Contains("#tvLocationText \"Market\"", s[21]);
            Assert.Contains("#locationView \"Market\"", s[22]);
            // Reopening the picker from the saved event lists Market, which was accepted at s[21],
            // after Hall.
            Assert.Matches("(?s)#dialog_edittext \"Market\".*\"Hall\".*\"Market\" *\\n *ImageView #imageView1 img=ellipsis", s[^1]);
        }

        // A picked contact goes into the title (a second replaces it, Back from the picker changes nothing) and can be removed.
        [Fact]
        public void AttachAndRemoveContact()
        {
            // Contact(0) ends at s[5] and Contact(3) at s[8]. Back at s[11] leaves the picker
            // without a choice, so the title saved at s[12] still names contact 3.
            string[] s = Run(NewVisit, Contact(0), Contact(3), "tap btnSelectContact", "menu action_choose_contact", "back", "tap btnAddEvent",
                "row eventList 0", "tap calendariEditPanelItemEdit", "tap btnSelectContact", "menu action_remove_contact", "tap btnAddEvent", "row eventList 0");
            Assert.Contains("#tbEventTitle \"Return visit John Smith\"", s[5]);
            // s[3] is the contact menu before any contact has been chosen, so it has no remove
            // entry.
            Assert.DoesNotContain("action_remove_contact", s[3]);
            Assert.Contains("#titleView \"Return visit Congregation Secretary\"", s[12]);
            Assert.Contains("#calendariEditPanelItemCall", s[13]);
            Assert.Contains("action_remove_contact", s[15]);
            // Removing the contact keeps the title prefix with its trailing space, and the event
            // selected again at s[18] has no Call button.
            Assert.Contains("#titleView \"Return visit \"", s[^2]);
            Assert.DoesNotContain("#calendariEditPanelItemCall", s[^1]);
        }

        // Call dials the contact's number, or says that the contact has none.
        [Fact]
        public void CallTheContact()
        {
            // The second visit starts straight from the screen the first Add returns to. Its 10:00
            // time puts it at row 1, after the 09:00 visit whose contact 0 supplies the number
            // dialled at s[15].
            string[] s = Run(NewVisit, "type timePickerEventDateTime 09:00", Contact(0), "tap btnAddEvent", "tap calendariActionItemVisit", "type timePickerEventDateTime 10:00", Contact(2), "tap btnAddEvent",
                "row eventList 0", "tap calendariEditPanelItemCall", "row eventList 0", "row eventList 1", "tap calendariEditPanelItemCall");
            Assert.Matches("row 0 \\[checked\\][^-]*\"Return visit John Smith\"", s[14]);
            Assert.Contains("intent: action=android.intent.action.DIAL data=tel:+1 555 0101", s[15]);
            // Row 0 is tapped again at s[16] before s[17] selects row 1. That row's contact 2 has
            // no number, so Call opens a dialog instead of an intent.
            Assert.Matches("row 1 \\[checked\\][^-]*\"Return visit Peter Brown\"", s[^2]);
            Assert.Contains("[dialog \"Call\"]", s[^1]);
            Assert.Contains("The contact has no phone number", s[^1]);
        }
    }
}
