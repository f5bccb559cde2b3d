/*
 * Starts device activities for a fragment: picking a contact, looking up a contact's phone number
 * and opening the dialer with that number. CallTo relies on GetPhoneNumber for its number. The
 * request-code constants let the hosting fragment tell results apart when they come back to it.
 */
using Android.Content;
using Android.Database;
using Android.Net;
using Android.Provider;
using AndroidX.Fragment.App;
using System;

namespace Org.Fenvivel.JwPlanner
{
    public class DeviceAction
    {
        /// <summary>
        /// Request codes for StartActivityForResult; within these methods only
        /// CONTACT_PICKER_RESULT is passed.
        /// </summary>
        public const int CONTACT_PICKER_RESULT = 1001;
        public const int RINGTONE_PICKER_RESULT = 1002;
        public const int LINK_TO_DROPBOX_REQUEST = 1003;
        public const int CALL_TO_PICKER_RESULT = 1004;

        public static void OpenContacts(Fragment fragment)
        {
            using (var contactPickerIntent = new Intent(Intent.ActionPick,
                ContactsContract.Contacts.ContentUri))
            {
                if (contactPickerIntent != null)
                    fragment.StartActivityForResult(contactPickerIntent, CONTACT_PICKER_RESULT);
            }
        }

        /// <summary>
        /// Returns the first phone number whose display name contains contactName anywhere, since
        /// the LIKE pattern has % on both sides (for example "Ann" also matches "Joanna"). Returns
        /// null when no row matches. No sort order is given, so with several matches the chosen row
        /// is not fixed.
        /// </summary>
        public static string GetPhoneNumber(Fragment fragment, string contactName)
        {
            string phoneNumber = null;
            string where = "display_name like ?";
            string[] whereArgs = { "%" + contactName + "%" };
            string[] phoneProjection = { ContactsContract.CommonDataKinds.Phone.Number };
            var cursor = fragment.Activity.ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, phoneProjection, where, whereArgs, null);
            try
            {
                if (cursor.MoveToFirst())
                {
                    phoneNumber = cursor.GetString(0);
                }
            }
            finally
            {
                // The cursor is closed even when reading from it throws.
                cursor?.Close();
            }
            return phoneNumber;
        }

        /// <summary>
        /// Only fills in the dialer; ActionDial does not place the call. When no number is found it
        /// throws an Exception carrying a localized message, so callers must catch it.
        /// </summary>
        public static void CallTo(Fragment fragment, string contactName)
        {
            var phoneNumber = GetPhoneNumber(fragment, contactName);
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                var intent = new Intent(Intent.ActionDial, Android.Net.Uri.FromParts("tel", phoneNumber, null));
                fragment.StartActivity(intent);
            }
            else
            {
                throw new Exception(fragment.Activity.Resources.GetString(Resource.String.noConfirmationContact));
            }
        }
    }
}
