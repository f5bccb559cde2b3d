/*
 * Schedules the app's one-shot event alarms, posts the event notification and feeds the
 * home-screen widget. Every scheduling step goes through DoUpdateAlert, which sets an AlarmManager
 * wakeup broadcast back to AlarmReceiver with its extras. It then rebuilds the static widget list,
 * saves it as JSON in preferences and, a second later, broadcasts WidgetEvents.ON_UPDATE. When the
 * alarm fires, OnReceive branches on the initialized extra: false runs CheckActivited, which
 * either queues an immediate notifying alarm or falls back to tomorrow and CheckNextEvent; true
 * posts the notification and schedules the next alarm. Boot broadcasts carry no extras, so they
 * take the CheckActivited path.
 */
using System;
using Android.App;
using Android.Content;

using AndroidX.Core.App;

using System.Collections.Generic;
using System.Linq;

using Java.Text;

using Newtonsoft.Json;
using Android.OS;
using Java.Util;
using Android.Widget;

using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner.App
{
    /// <summary>
    /// Not exported, so only this app's alarms and the boot broadcasts listed below reach it; the
    /// boot filter restarts scheduling after a reboot, which clears AlarmManager alarms.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] {
        Android.Content.Intent.ActionBootCompleted,
        "android.intent.action.QUICKBOOT_POWERON",
        "com.htc.intent.action.QUICKBOOT_POWERON"}, Priority = (int)IntentFilterPriority.HighPriority)]
    public class AlarmReceiver : BroadcastReceiver
    {
        // Extra keys carried by the alarm intent from DoUpdateAlert to OnReceive; title, text and
        // ticker become the notification's content.
        private const string ALARM_SILENCE = "alarm_silence";
        private const string ALARM_INITIALIZED = "alarm_initialized";
        private const string ALARM_TITLE = "alarm_title";
        private const string ALARM_TEXT = "alarm_text";
        private const string ALARM_TICKER = "alarm_ticker";
        
        // Used both as the notification id and as the request code of the notification's tap
        // intent, so RemoveNotify and a repeated Notify address the same notification.
        private const int NOTIFY_ID = 11001;

        // Schedules an alarm for the current moment with initialized false, so the receiver
        // re-runs CheckActivited almost at once; a null context does nothing.
        public static void UpdateAlert(Android.Content.Context context, bool silence = false)
        {
            if (context != null)
            {
                DoUpdateAlert(context.ApplicationContext, DateTime.Now.AddSeconds(0), silence);
            }
        }

        // The PendingIntent always uses request code 0 and an intent that differs between calls
        // only in extras, which Intent equality ignores, so every call yields the same
        // PendingIntent: UpdateCurrent replaces its extras and AlarmManager.Set replaces the alarm
        // set by the previous call.
        private static void DoUpdateAlert(Context context, DateTime eventTime, bool silence, bool initialized = false, string title = null, string text = null, string ticker = null)
        {
            using (var alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService))
            {
                using (var intent = new Intent(context, typeof(AlarmReceiver)))
                {
                    intent.PutExtra(ALARM_SILENCE, silence);
                    intent.PutExtra(ALARM_INITIALIZED, initialized);
                    intent.PutExtra(ALARM_TITLE, title);
                    intent.PutExtra(ALARM_TEXT, text);
                    intent.PutExtra(ALARM_TICKER, ticker);
                    using (var pendingIntent = PendingIntent.GetBroadcast(context, 0, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent))
                    {
                        // The local DateTime is converted to UTC before Session.ToMilliseconds, as
                        // RtcWakeup takes wall-clock time in milliseconds.
                        alarmManager.Set(AlarmType.RtcWakeup, Session.ToMilliseconds(eventTime.ToUniversalTime()), pendingIntent);
                    }
                }
            }

            // The widget refresh runs after the alarm is already set, and any exception in it is
            // swallowed, so a failed read or serialization does not undo scheduling.
            try
            {
                using (var handler = new Handler(Looper.MainLooper))
                {
                    // Refills the shared static data list; the JSON saved under KEY_WIDGET_EVENTS
                    // is what WidgetEventsFactory reads when the widget asks for its rows.
                    loadList();
                    // Null members are left out, so Title rows, which set no SubTitle, are written
                    // without it.
                    var settings = new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };
                    var eventString = JsonConvert.SerializeObject(data, settings);
                    Session.SetStringToPreferences("KEY_WIDGET_EVENTS", eventString);
                    // One second later, on the main looper, WidgetEvents receives ON_UPDATE and
                    // runs a full widget update, which makes the list factory reload the saved
                    // JSON.
                    handler.PostDelayed(new System.Action(() =>
                    {
                        using (var intent = new Intent(context, typeof(WidgetEvents)))
                        {
                            intent.SetAction(WidgetEvents.ON_UPDATE);
                            context.ApplicationContext.SendBroadcast(intent);
                        }
                    }), 1000);
                }
            }
            catch { }            
        }

        // Widget rows in display order, shared across calls; loadList clears and refills it on
        // each DoUpdateAlert.
        private static IList<WidgetRec> data = new List<WidgetRec>();

        // Picks up to seven days, starting today and looking at most 93 days ahead, that have at
        // least one activated event whose time on that day is not before now; if only two such
        // days exist within 93 days, just those two are listed. For each chosen day it then emits
        // a Title row (not for today) followed by one Line row per remaining event.
        private static void loadList()
        {
            var now = DateTime.Now;
            data.Clear();
            IList<EventModel> model = new List<EventModel>();
            var evDate = now.Date;

            var maxDaysAhead = 93;
            List<DateTime> dates = new List<DateTime>();
            while (dates.Count < 7 && maxDaysAhead > 0)
            {
                Session.Instance.SQL.LoadEventList(evDate, model);
                model = model.Where(x => x.Activated && x.AddTime(evDate, false) >= now).ToList();
                if (model.Count > 0)
                {
                    dates.Add(evDate);
                }
                maxDaysAhead--;
                evDate = evDate.AddDays(1);
            }
            foreach (var dt in dates)
            {
                // Today gets no date row; the widget header drawn by WidgetEvents.loadHeader
                // already shows today's date.
                if (dt.Date != DateTime.Today.Date)
                {
                    // The day is parsed as UTC midnight and formatted in UTC as well, so the
                    // upper-cased weekday, two-digit day and short month name match dt whatever
                    // the device's time zone.
                    var longDate = ToDate(dt.Day, dt.Month, dt.Year);
                    var title = new SimpleDateFormat("EE, dd MMM")
                    {
                        TimeZone = Java.Util.TimeZone.GetTimeZone("UTC")
                    }.Format(longDate).ToUpper();

                    WidgetRec rec = new WidgetRec();
                    rec.WidgetType = WidgetType.Title;
                    rec.Title = title;
                    data.Add(rec);
                }
                // Reloaded with the same now-based filter that was used when the day was chosen.
                Session.Instance.SQL.LoadEventList(dt, model);
                model = model.Where(x => x.Activated && x.AddTime(dt.Date, false) >= now).ToList();
                foreach (var e in model)
                {
                    WidgetRec rec = new WidgetRec();
                    rec.WidgetType = WidgetType.Line;
                    rec.Title = e.Title;
                    // Subtitle is the event's Time and Location joined by one space.
                    rec.SubTitle = String.Format("{0} {1}", e.Time, e.Location);
                    data.Add(rec);
                }
            }
        }

        // SimpleDateFormat ignores pattern width when parsing, so a single-digit day or month such
        // as 5 or 3 is read correctly.
        private static Java.Util.Date ToDate(int day, int month, int year)
        {
            string sday = String.Format("{0}.{1}.{2}", day, month, year);
            using (var format = new SimpleDateFormat("dd.MM.yyyy"))
            {
                format.TimeZone = Java.Util.TimeZone.GetTimeZone("UTC");
                return format.Parse(sday);
            }
        }

        public static void RemoveNotify(Context context)
        {
            var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            manager.Cancel(NOTIFY_ID);
        }

        // If any activated event's time today is at or before now, schedules an immediate
        // initialized alarm whose title counts those events and whose text is the last one's
        // title; that alarm posts the notification. Otherwise, and also when nothing loads, it
        // removes the notification and sets a fallback alarm for 00:00:01 tomorrow.
        private void CheckActivited(Context context, bool silence = false)
        {
            IList<EventModel> model = new List<EventModel>();
            // A failed load is swallowed and leaves the list empty, which leads to the no-events
            // branch.
            try
            {
                Session.Instance.SQL.LoadEventList(DateTime.Now, model);
            }
            catch { };

            if (model.Count > 0)
            {
                var time = DateTime.Now;
                // Lazy query run twice, by LastOrDefault and ToList; time is captured once so both
                // use the same cutoff.
                var eventsToRun = model.Where(x => x.Activated && x.AddTime(time, false) <= time);
                var lastRunEvent = eventsToRun.LastOrDefault();
                if (lastRunEvent != null)
                {
                    var message = string.Format(context.Resources.GetString(Resource.String.meetings_today),
                        eventsToRun.ToList().Count);
                    DoUpdateAlert(context.ApplicationContext, time.AddSeconds(0), silence, true, message, lastRunEvent.Title, null);
                }
                else
                {
                    RemoveNotify(context);
                    DoUpdateAlert(context.ApplicationContext, DateTime.Today.Date.AddDays(1).AddSeconds(01), false, false, null, null, null);
                    // Runs after the fallback so that, when a later event exists today, its alarm
                    // replaces the tomorrow alarm through the shared PendingIntent.
                    CheckNextEvent(context);
                }
            }
            else
            {
                RemoveNotify(context);
                DoUpdateAlert(context.ApplicationContext, DateTime.Today.Date.AddDays(1).AddSeconds(01), false, false, null, null, null);
            }
        }

        // Finds the first activated event, in load order, whose hour and minute come after now and
        // schedules an initialized alarm for it; the title counts every activated event timed up
        // to that one, text and ticker use the last of them. If none is found nothing is
        // scheduled, so an alarm set earlier stays.
        private void CheckNextEvent(Context context)
        {
            IList<EventModel> model = new List<EventModel>();
            try
            {
                Session.Instance.SQL.LoadEventList(DateTime.Now, model);
            }
            catch { };

            if (model.Count > 0)
            {
                var dt = DateTime.Now;
                // Hour and minute only: at 14:30 an event at 14:45 or 15:00 qualifies, one at
                // 14:30 does not.
                var nextEvent = model.FirstOrDefault(x => x.Activated
                    && ((x.Hour > dt.Hour)
                    || (x.Hour == dt.Hour && x.Minute > dt.Minute))
                    );
                if (nextEvent != null)
                {
                    var nextTimeAlarm = nextEvent.AddTime(dt, false);
                    // Events already past today are counted too, along with any sharing the next
                    // event's time.
                    var events = model.Where(x => x.Activated && x.AddTime(dt, false) <= nextTimeAlarm);
                    var count = events.ToList().Count;
                    var eventWithSameTime = events.LastOrDefault();
                    if (eventWithSameTime != null)
                    {
                        // AddTime with true gives an alternative alarm moment, used only while it
                        // is still after now.
                        var notificationTime = nextEvent.AddTime(dt, true);
                        if (notificationTime > dt)
                        {
                            nextTimeAlarm = notificationTime;
                        }
                    }
                    if (eventWithSameTime != null)
                    {
                        DoUpdateAlert(context.ApplicationContext, nextTimeAlarm, false, true,
                            string.Format(context.Resources.GetString(Resource.String.meetings_today),
                                count),
                            eventWithSameTime.Title, eventWithSameTime.Title);
                    }
                }
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Defaults to true when the extra is absent, as on boot broadcasts.
            var silence = intent.GetBooleanExtra(ALARM_SILENCE, true);
            var initialized = intent.GetBooleanExtra(ALARM_INITIALIZED, false);
            if (initialized)
            {
                // Refreshes the open main screen; a failure is only logged and does not block the
                // notification.
                if (MainActivity.Active)
                {
                    try
                    {
                        MainActivity.FragmentUpdater.UpdateFragment();
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.Log(this, nameof(OnReceive), ex.Message);
                    }
                }
                try
                {
                    Intent activityIntent = new Intent(context, typeof(LaunchActivity));
                    // SingleTop with ClearTop brings an existing LaunchActivity forward instead of
                    // stacking a new one.
                    activityIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                    activityIntent.PutExtra("alarm_owner", true);
                    PendingIntent pendingIntent = PendingIntent.GetActivity(context, NOTIFY_ID,
                              activityIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

                    var title = intent.GetStringExtra(ALARM_TITLE);
                    var text = intent.GetStringExtra(ALARM_TEXT);
                    var ticker = intent.GetStringExtra(ALARM_TICKER);
                    // AutoCancel false keeps the notification after a tap; RemoveNotify clears it
                    // once CheckActivited finds no due events.
                    var builder = new NotificationCompat.Builder(context, "CHANNEL_ALERT")
                        .SetAutoCancel(false)
                        .SetContentIntent(pendingIntent)
                        .SetSmallIcon(Resource.Mipmap.ic_logo)
                        .SetContentTitle(title)
                        .SetTicker(ticker)
                        .SetPriority((int)NotificationPriority.High)
                        .SetContentText(text);
                    var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                    manager.Notify(NOTIFY_ID, builder.Build());
                }
                catch (System.Exception ex)
                {
                    // Notification errors are reported as a toast rather than ending the receiver.
                    Toast.MakeText(context, string.Format("The error occurred: {0}", ex.Message), ToastLength.Long)
                        .Show();
                }
                // Same order as in CheckActivited: tomorrow's fallback first, then CheckNextEvent
                // may replace it with today's next event.
                DoUpdateAlert(context.ApplicationContext, DateTime.Today.Date.AddDays(1).AddSeconds(01), false, false, null, null, null);
                CheckNextEvent(context);
            }
            else
            {
                CheckActivited(context, silence);
            }
        }
    }
}
