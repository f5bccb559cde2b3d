/*
 * Home-screen widget provider that draws today's date header and a scrolling event list. OnUpdate
 * builds the RemoteViews for each widget id, binds the list to WidgetEventsService and then marks
 * the list data changed so its factory reloads the rows AlarmReceiver saved. The ON_UPDATE action
 * sent by AlarmReceiver triggers the same update for every placed instance of this provider.
 */
using Android.Appwidget;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using Java.Util;
using Java.Text;
using Android.Net;
using Newtonsoft.Json;

namespace Org.Fenvivel.JwPlanner.App
{
    [BroadcastReceiver(Label = "@string/widget_events_name", Enabled = true, Exported = true)]
    [IntentFilter(new[] { AppWidgetManager.ActionAppwidgetUpdate })]
    [MetaData(AppWidgetManager.MetaDataAppwidgetProvider, Resource = "@xml/widget_events_metadata")]
    public class WidgetEvents : AppWidgetProvider
    {
        public static String ON_UPDATE = "WidgetEvents.OnUpdate";

        public override void OnEnabled(Context context)
        {
        }
        // Uses the device time zone and locale; a one-digit day is padded with a leading space, so
        // 7 becomes " 7" and keeps a two-character width.
        private void loadHeader(RemoteViews rv)
        {
            Java.Util.Date dt = new Java.Util.Date();
            var sday = new SimpleDateFormat("d")
            {

            }.Format(dt).ToUpper();
            if (sday.Length == 1)
            {
                sday = " " + sday;
            }
            var week = new SimpleDateFormat("EE")
            {

            }.Format(dt).ToUpper();
            var month = new SimpleDateFormat("MMM yyyy")
            {

            }.Format(dt).ToUpper();

            rv.SetTextViewText(Resource.Id.actCurrDay, sday);
            rv.SetTextViewText(Resource.Id.actCurrDayOfWeek, week);
            rv.SetTextViewText(Resource.Id.actCurrDate, month);
        }

        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            for (int i = 0; i < appWidgetIds.Length; i++)
            {
                int appWidgetId = appWidgetIds[i];

                var intentService = new Intent(context, typeof(WidgetEventsService));
                intentService.PutExtra(AppWidgetManager.ExtraAppwidgetId, appWidgetId);
                // Using the intent's own URI as its data makes intents for different widget ids
                // compare unequal, since Intent equality ignores extras; otherwise widgets could
                // be served by the same factory.
                intentService.SetData(Android.Net.Uri.Parse(intentService.ToUri(IntentUriType.Scheme)));

                RemoteViews rv = new RemoteViews(context.PackageName, Resource.Layout.layout_widget_events);

                var intent = new Intent(context, typeof(LaunchActivity));
                intent.SetAction(AppWidgetManager.ExtraAppwidgetId);
                intent.PutExtra(AppWidgetManager.ExtraAppwidgetId, appWidgetId);
                // The widget id doubles as request code, giving each widget its own PendingIntent
                // for the header tap.
                PendingIntent pendingLaunch = PendingIntent.GetActivity(context, appWidgetId, intent, PendingIntentFlags.Immutable);
                rv.SetOnClickPendingIntent(Resource.Id.laywHeader, pendingLaunch);

                loadHeader(rv);

                rv.SetRemoteAdapter(Resource.Id.lstEvents, intentService);
                appWidgetManager.UpdateAppWidget(appWidgetId, rv);
                // Makes the host call the factory's OnDataSetChanged, which rereads the saved
                // list.
                appWidgetManager.NotifyAppWidgetViewDataChanged(appWidgetId, Resource.Id.lstEvents);
            }
        }

        private void OnUpdate(Context context)
        {
            using (var mgr = AppWidgetManager.GetInstance(context))
            {
                // Looks up every placed instance of this provider so one ON_UPDATE refreshes all
                // of them.
                int[] appWidgetIds = mgr.GetAppWidgetIds(new ComponentName(context.ApplicationContext, Class));
                OnUpdate(context, mgr, appWidgetIds);
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // The base class handles the standard widget broadcasts; ON_UPDATE is matched by plain
            // string equality on the action.
            base.OnReceive(context, intent);
            if (intent.Action == ON_UPDATE)
            {
                OnUpdate(context);
            }
        }

        public override void OnDeleted(Context context, int[] appWidgetIds)
        {

        }


        public override void OnDisabled(Context context)
        {
        }


    }
}
