/*
 * Holds a feedback email and subject that round-trip through a JSON string stored as the FEEDBACK
 * setting. The constructor parses the JSON into a temporary copy and copies both fields from it.
 * ToString serializes back and returns an empty string when both fields are empty.
 */
using Android.Content;
using Newtonsoft.Json;
using System;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class FeedbackModel
    {
        public string Email { get; set; }
        public string Subject { get; set; }

        public FeedbackModel(string json)
        {
            // Null or empty input leaves both properties null.
            if (string.IsNullOrEmpty(json))
                return;

            try
            {
                FeedbackModel feedback = JsonConvert.DeserializeObject<FeedbackModel>(json);
                if (feedback != null)
                {
                    Email = feedback.Email;
                    Subject = feedback.Subject;
                }
                feedback = null;
            }
            catch (Exception e)
            {
                // A parse failure is only written to the console and leaves the fields null
                // instead of throwing.
                Console.WriteLine(e.Message);
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Email) && string.IsNullOrEmpty(Subject))
                return string.Empty;

            return JsonConvert.SerializeObject(this);
        }

        public static FeedbackModel GetFeedback()
        {
            SettingModel setting = Session.Instance.SQL.GetSetting(SettingModel.FEEDBACK);
            return setting?.AsFeedback;
        }
    }
}
