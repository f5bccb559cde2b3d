/*
 * Holds a report recipient (contact id, name, phone, email) that round-trips through a JSON string
 * stored as the RECEPIENT_REPORTS setting. The constructor parses the JSON into a temporary copy
 * and copies its four fields. GetRecepient reads that setting from the session database and
 * returns null when there is no setting.
 */
using Android.Content;
using Newtonsoft.Json;
using System;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class RecepientModel
    {
        public int? ContactId { get; set; }
        public string ContactName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }

        public RecepientModel(string json)
        {
            // Null or empty input leaves every property unset.
            if (string.IsNullOrEmpty(json))
                return;

            try
            {
                RecepientModel recepient = JsonConvert.DeserializeObject<RecepientModel>(json);
                if (recepient != null)
                {
                    ContactId = recepient.ContactId;
                    ContactName = recepient.ContactName;
                    Phone = recepient.Phone;
                    Email = recepient.Email;
                }
                recepient = null;
            }
            catch (Exception e)
            {
                // A parse failure is only written to the console and leaves the object with unset
                // fields instead of throwing.
                Console.WriteLine(e.Message);
            }
        }

        public override string ToString()
        {
            // Counts as empty when there is no contact id, phone or email; a name on its own does
            // not count, so a name-only recipient serializes to an empty string.
            if (!ContactId.HasValue && string.IsNullOrEmpty(Phone) && string.IsNullOrEmpty(Email))
                return string.Empty;

            return JsonConvert.SerializeObject(this);
        }

        public static RecepientModel GetRecepient()
        {
            SettingModel setting = Session.Instance.SQL.GetSetting(SettingModel.RECEPIENT_REPORTS);
            return setting?.AsRecepient;
        }
    }
}
