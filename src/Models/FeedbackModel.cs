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
            if (string.IsNullOrEmpty(json))
                return;

            try
            {
                FeedbackModel recepient = JsonConvert.DeserializeObject<FeedbackModel>(json);
                if (recepient != null)
                {
                    Email = recepient.Email;
                    Subject = recepient.Subject;
                }
                recepient = null;
            }
            catch (Exception e)
            {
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
            SettingModel recepients = Session.Instance.SQL.GetSetting(SettingModel.FEEDBACK);
            return recepients?.AsFeedback;
        }
    }
}
