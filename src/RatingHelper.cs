/*
 * Provides a chain of prompts about rating the app. CheckRating asks a yes/no question: yes leads
 * to CheckRatingMarket, no leads to CheckRatingFeedBack. CheckRatingMarket opens the app's store
 * listing and CheckRatingFeedBack starts an email through SendFeedback. Every button in those two
 * follow-up dialogs finishes the activity, so once the user has answered, the calling activity
 * closes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Org.Fenvivel.JwPlanner.Models;
using static Org.Fenvivel.JwPlanner.Resource;

namespace Org.Fenvivel.JwPlanner
{
    public static class RatingHelper
    {                
        /// <summary>
        /// The positive button opens the store listing for this package, and either button then
        /// finishes the activity.
        /// </summary>
        public static void CheckRatingMarket(this Android.App.Activity activity)
        {
            using (var builder = new AlertDialog.Builder(activity))
            {
                builder.SetTitle(activity.Resources.GetString(Resource.String.app_name));
                builder.SetMessage(activity.Resources.GetString(Resource.String.shouldRatingMarket));
                builder.SetPositiveButton(activity.Resources.GetString(Resource.String.ok), (sender, e) =>
                {
                    (sender as IDialogInterface).Dismiss();

                    try
                    {
                        var intent = new Intent(Intent.ActionView);
                        // The listing is chosen by the app's own package name, passed as the id
                        // parameter.
                        intent.SetData(Android.Net.Uri.Parse(string.Format("market://details?id={0}", activity.PackageName)));
                        activity.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException)
                    {
                        activity.StartActivity(new Intent(Intent.ActionView,
                                Android.Net.Uri.Parse(string.Format("http://play.google.com/store/apps/details?id={0}", activity.PackageName))));
                    }
                    // Runs after either branch, so the activity closes once the store has been
                    // opened.
                    activity.Finish();
                });
                builder.SetNegativeButton(activity.Resources.GetString(Resource.String.cancel), (sender, e) =>
                {
                    (sender as IDialogInterface).Cancel();
                    activity.Finish();
                });
                using (var alertDialog = builder.Create())
                {
                    alertDialog.Show();
                }
            }
        }

        /// <summary>
        /// The positive button starts the feedback email and then finishes the activity; the
        /// negative button only finishes it.
        /// </summary>
        public static void CheckRatingFeedBack(this Android.App.Activity activity)
        {
            using (var builder = new AlertDialog.Builder(activity))
            {
                builder.SetTitle(activity.Resources.GetString(Resource.String.app_name));
                builder.SetMessage(activity.Resources.GetString(Resource.String.shouldRatingFeedback));
                builder.SetPositiveButton(activity.Resources.GetString(Resource.String.ok), (sender, e) =>
                {
                    (sender as IDialogInterface).Dismiss();
                    activity.SendFeedback();
                    activity.Finish();
                });
                builder.SetNegativeButton(activity.Resources.GetString(Resource.String.cancel), (sender, e) =>
                {
                    (sender as IDialogInterface).Cancel();
                    activity.Finish();
                });
                using (var alertDialog = builder.Create())
                {
                    alertDialog.Show();
                }
            }
        }

        /// <summary>
        /// Neither button here finishes the activity; that is left to the follow-up dialog each one
        /// opens.
        /// </summary>
        public static void CheckRating(this Android.App.Activity activity)
        {
            using (var builder = new AlertDialog.Builder(activity))
            {
                builder.SetTitle(activity.Resources.GetString(Resource.String.app_name));
                builder.SetMessage(activity.Resources.GetString(Resource.String.shouldRating));
                builder.SetPositiveButton(activity.Resources.GetString(Resource.String.yes), (sender, e) =>
                {
                    (sender as IDialogInterface).Dismiss();
                    activity.CheckRatingMarket();
                });
                builder.SetNegativeButton(activity.Resources.GetString(Resource.String.no), (sender, e) =>
                {
                    (sender as IDialogInterface).Cancel();
                    activity.CheckRatingFeedBack();
                });
                using (var alertDialog = builder.Create())
                {
                    alertDialog.Show();
                }
            }
        }
    }
}
