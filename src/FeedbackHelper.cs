/*
 * Opens an email composer for sending feedback, using the recipient and subject from the session's
 * feedback configuration. The subject gets the device model and SDK level appended.
 */
using Android.Content;
using Android.OS;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    public static class FeedbackHelper
    {
        public static void SendFeedback(this Android.App.Activity activity)
        {
            FeedbackModel feedbackModel = Session.Instance.ConfigFeedBack;

            using (var i = new Intent(Intent.ActionSend))
            {
                i.PutExtra(Intent.ExtraEmail, new string[] { feedbackModel.Email });
                // Gives the configured subject followed by "(model:sdk)".
                i.PutExtra(Intent.ExtraSubject, string.Format("{0} ({1}:{2})", feedbackModel.Subject, Build.Model, Build.VERSION.Sdk));
                // The message/rfc822 type limits the handlers to apps that accept email.
                i.SetType("message/rfc822");
                activity.StartActivity(i);
            }
        }
    }
}
