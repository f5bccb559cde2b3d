// Stand-in for the Android platform: the system side (activity manager, windows, broadcasts, alarms, notifications, widgets) that the console phone drives.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Device")]

namespace StandIn
{
    /// <summary>
    /// Stands in for the Android system process for a console-driven app. Start loads the app
    /// assembly and its Application. Activities are created and moved through their lifecycle
    /// callbacks on the main looper. Broadcasts, alarms, notifications, contact picks and widgets
    /// are delivered only when a host method is called. Settle drives the main looper until it
    /// stays quiet for the given time, or until 20 seconds pass. Settle keeps waiting while
    /// thread-pool work is queued or running, or while Pending is above zero; MainThreadContext
    /// operations and HTTP request events raise and lower Pending.
    /// </summary>
    public sealed class Alarm
    {
        public long TriggerAtMillis { get; internal set; }
        public PendingIntent Operation { get; internal set; }
    }

    /// <summary>
    /// The main thread's context: an await started there goes on on the main looper, as on Android.
    /// </summary>
    public sealed class MainThreadContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Looper.MainLooper.Post(() => d(state), 0);

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref Host.Pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref Host.Pending);
    }

    /// <summary>
    /// Counts the HTTP requests in flight, so that the phone waits for them.
    /// </summary>
    sealed class NetworkListener : EventListener
    {
        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http")
            {
                EnableEvents(source, EventLevel.Informational);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart")
            {
                Interlocked.Increment(ref Host.Pending);
            }
            else if (e.EventName == "RequestStop")
            {
                Interlocked.Decrement(ref Host.Pending);
            }
        }
    }

    public static class Host
    {
        static Assembly app;
        static readonly NetworkListener network = new NetworkListener();
        internal static int Pending;
        static XElement manifest;
        internal static readonly List<Activity> Activities = new List<Activity>();
        internal static readonly List<Window> Windows = new List<Window>();
        internal static readonly List<PendingIntent> PendingIntents = new List<PendingIntent>();
        internal static readonly List<Alarm> AlarmList = new List<Alarm>();
        internal static readonly SortedDictionary<int, Notification> NotificationList = new SortedDictionary<int, Notification>();
        static readonly List<string> events = new List<string>();
        static readonly Dictionary<int, RemoteViews> widgetViews = new Dictionary<int, RemoteViews>();
        static readonly Dictionary<Type, int[]> widgetIds = new Dictionary<Type, int[]>();
        internal static PickRequest PendingPick;

        internal sealed class PickRequest
        {
            public int RequestCode;
            public Activity Activity;
            public Fragment Fragment;
            public Intent Intent;
        }

        public static Assembly App => app;
        public static Android.App.Application Application { get; private set; }
        public static HashSet<string> InstalledPackages { get; } = new HashSet<string>();
        public static string PackageName => (string)Manifest?.Attribute("package") ?? app?.GetName().Name.ToLowerInvariant() ?? "app";
        public static IReadOnlyList<Alarm> Alarms => AlarmList.OrderBy(a => a.TriggerAtMillis).ToList();
        public static IReadOnlyDictionary<int, Notification> Notifications => NotificationList;
        public static Activity TopActivity => Activities.LastOrDefault();
        public static string Home => Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        internal static XNamespace Ns => "http://schemas.android.com/apk/res/android";

        static XElement Manifest
        {
            get
            {
                if (manifest == null)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
                    manifest = File.Exists(file) ? XDocument.Load(file).Root : new XElement("manifest");
                }
                return manifest;
            }
        }

        public static HashSet<string> ManifestPermissions =>
            new HashSet<string>(Manifest.Elements("uses-permission").Select(e => (string)e.Attribute(Ns + "name")).Where(x => x != null));

        public static bool KeyboardShown { get; private set; }
        /// <summary>
        /// The keyboard height is fixed at 800 pixels here, while on Android it depends on the
        /// input method and the device.
        /// </summary>
        public static int KeyboardHeight => 800;

        public static void SetKeyboard(bool shown)
        {
            if (KeyboardShown == shown)
            {
                return;
            }
            KeyboardShown = shown;
            GlobalLayout();
            if (!shown)
            {
                foreach (Window w in OpenWindows())
                {
                    w.DecorView.FindFocus()?.ClearFocus();
                }
            }
        }

        internal static IEnumerable<Window> OpenWindows()
        {
            Activity top = TopActivity;
            var list = new List<Window>();
            if (top != null)
            {
                list.Add(top.Window);
            }
            lock (Windows)
            {
                list.AddRange(Windows.Where(w => w.Showing && (w.Owner == top || w.Owner == null)));
            }
            return list;
        }

        public static void GlobalLayout()
        {
            foreach (Window w in OpenWindows().ToList())
            {
                Walk(w.DecorView, v => v.ObserverOrNull?.DispatchOnGlobalLayout());
            }
        }

        static void Walk(View v, Action<View> action)
        {
            action(v);
            if (v is ViewGroup g)
            {
                foreach (View c in g.Children.ToList())
                {
                    Walk(c, action);
                }
            }
        }

        public static void Start(Assembly appAssembly)
        {
            app = appAssembly;
            ResourceTable.AppAssembly = appAssembly;
            var english = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = english;
            System.Globalization.CultureInfo.CurrentCulture = english;
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Home);
            Looper.MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Type appType = appAssembly.GetTypes().FirstOrDefault(t => typeof(Android.App.Application).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ApplicationAttribute>() != null);
            Application = appType != null ? (Android.App.Application)Activator.CreateInstance(appType, true) : new Android.App.Application();
            Android.App.Application.Current = Application;
            Application.OnCreate();
        }

        public static Java.IO.File HomeDir(string sub)
        {
            string dir = Path.Combine(Home, sub);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        internal static Type AppType(string name) =>
            app?.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(t.Name, name, StringComparison.Ordinal));

        public static void Event(string line)
        {
            lock (events)
            {
                events.Add(line);
            }
        }

        public static List<string> TakeEvents()
        {
            lock (events)
            {
                var list = events.ToList();
                events.Clear();
                return list;
            }
        }

        /// <summary>
        /// The thread-pool threads that are running a work item now (an item still running may post to the main thread).
        /// </summary>
        static int BusyPoolThreads
        {
            get
            {
                ThreadPool.GetMaxThreads(out int max, out _);
                ThreadPool.GetAvailableThreads(out int available, out _);
                return max - available;
            }
        }

        public static void Settle(int quietMilliseconds = 250)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            int guard = 0;
            while (clock.ElapsedMilliseconds < 20000)
            {
                while (Looper.MainLooper.RunOne(60000) && ++guard < 100000)
                {
                }
                long posted = Looper.MainLooper.Posted;
                if (ThreadPool.PendingWorkItemCount > 0 || BusyPoolThreads > 0 || Volatile.Read(ref Pending) > 0)
                {
                    Thread.Sleep(5);
                    continue;
                }
                Looper.MainLooper.WaitForPost(posted, quietMilliseconds);
                if (Looper.MainLooper.Posted == posted)
                {
                    return;
                }
            }
        }

        internal static Java.Lang.Object SystemService(string name, Context context)
        {
            switch (name)
            {
                // A new manager is returned on every call, whereas Android's getSystemService
                // returns one cached instance per context.
                case Context.AlarmService: return new AlarmManager();
                case Context.NotificationService: return new NotificationManager();
                case Context.InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case Context.LayoutInflaterService: return LayoutInflater.From(context);
                case Context.AppwidgetService: return AppWidgetManager.GetInstance(context);
            }
            return null;
        }

        // Activities

        public static void Launch()
        {
            Type launcher = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
            var intent = new Intent(Application, launcher).SetAction(Intent.ActionMain).AddFlags(ActivityFlags.NewTask);
            intent.AddCategory(Intent.CategoryLauncher);
            StartActivity(Application, intent, -1, null);
        }

        internal static void StartActivity(Context source, Intent intent, int requestCode, Fragment fragment)
        {
            Type type = intent.Component?.Type;
            if (type != null && typeof(Activity).IsAssignableFrom(type))
            {
                var copy = new Intent(intent);
                var caller = requestCode >= 0 ? new PickRequest { RequestCode = requestCode, Activity = fragment?.Activity ?? source as Activity, Fragment = fragment } : null;
                Looper.MainLooper.Post(() => LaunchActivity(type, copy, caller), 0);
                return;
            }
            External(source, intent, requestCode, fragment);
        }

        // The phone answers every implicit intent; one for a package resolves when that package is installed.
        internal static bool Resolves(Intent target) =>
            target.Package == null || target.Package == PackageName || InstalledPackages.Contains(target.Package);

        static void External(Context source, Intent intent, int requestCode, Fragment fragment)
        {
            Intent target = intent.Action == Intent.ActionChooser ? intent.GetParcelableExtra(Intent.ExtraIntent) as Intent ?? intent : intent;
            if (!Resolves(target))
            {
                throw new ActivityNotFoundException("No Activity found to handle " + Describe(target));
            }
            Event("intent: " + Describe(target) + (target != intent ? " (chooser)" : string.Empty));
            if (target.Action == Intent.ActionPick && target.Data?.ToString().StartsWith("content://com.android.contacts", StringComparison.Ordinal) == true)
            {
                PendingPick = new PickRequest { RequestCode = requestCode, Activity = fragment?.Activity ?? source as Activity, Fragment = fragment, Intent = target };
            }
        }

        public static string Describe(Intent intent)
        {
            var sb = new StringBuilder();
            sb.Append("action=").Append(intent.Action ?? "-");
            if (intent.Data != null)
            {
                sb.Append(" data=").Append(intent.Data);
            }
            if (intent.Type != null)
            {
                sb.Append(" type=").Append(intent.Type);
            }
            if (intent.Package != null)
            {
                sb.Append(" package=").Append(intent.Package);
            }
            if (intent.Component != null)
            {
                sb.Append(" component=").Append(intent.Component.ClassName);
            }
            if (intent.Extras != null)
            {
                foreach (string key in intent.Extras.KeySet().OrderBy(x => x, StringComparer.Ordinal))
                {
                    object v = intent.Extras.Get(key);
                    string text = v is string[] a ? "[" + string.Join(", ", a.Select(Quote)) + "]" : v is Intent i ? "{" + Describe(i) + "}" : v is string s ? Quote(s) : v is bool b ? (b ? "true" : "false") : v == null ? "null" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                    sb.Append(" extra.").Append(key).Append('=').Append(text);
                }
            }
            return sb.ToString();
        }

        internal static string Quote(string s) => s == null ? "null" : "\"" + s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t").Replace("\"", "\\\"") + "\"";

        static void LaunchActivity(Type type, Intent intent, PickRequest caller = null)
        {
            Activity top = TopActivity;
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                Activity existing = Activities.LastOrDefault(a => a.GetType() == type);
                if (existing != null)
                {
                    foreach (Activity above in Activities.Skip(Activities.IndexOf(existing) + 1).Reverse().ToList())
                    {
                        Destroy(above);
                    }
                    if ((intent.Flags & ActivityFlags.SingleTop) != 0)
                    {
                        BringBack(existing, intent);
                        return;
                    }
                    Destroy(existing);
                    top = TopActivity;
                }
            }
            else if ((intent.Flags & ActivityFlags.SingleTop) != 0 && top != null && top.GetType() == type)
            {
                top.PerformNewIntent(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(type);
            activity.ResultTo = caller;
            if (top != null && top.IsResumed)
            {
                top.PerformPause();
            }
            Activities.Add(activity);
            activity.PerformCreate(intent, null);
            if (activity.IsFinishing)
            {
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            if (top != null && Activities.Contains(top))
            {
                if (top.NoHistory)
                {
                    Destroy(top);
                }
                else
                {
                    top.PerformStop();
                }
            }
        }

        static void BringBack(Activity activity, Intent intent)
        {
            if (activity.IsResumed)
            {
                activity.PerformPause();
            }
            if (!activity.IsStarted)
            {
                activity.PerformRestart();
            }
            activity.PerformNewIntent(intent);
            activity.PerformResume();
        }

        static void Destroy(Activity activity)
        {
            if (activity.IsResumed)
            {
                activity.PerformPause();
            }
            if (activity.IsStarted)
            {
                activity.PerformStop();
            }
            CloseWindowsOf(activity);
            activity.PerformDestroy();
            Activities.Remove(activity);
        }

        internal static void Finish(Activity activity)
        {
            Looper.MainLooper.Post(() =>
            {
                if (!Activities.Contains(activity))
                {
                    return;
                }
                bool wasTop = activity == TopActivity;
                if (activity.IsResumed)
                {
                    activity.PerformPause();
                }
                Activities.Remove(activity);
                Activity next = TopActivity;
                PickRequest caller = activity.ResultTo;
                if (caller != null && Activities.Contains(caller.Activity))
                {
                    if (caller.Fragment != null)
                    {
                        caller.Fragment.OnActivityResult(caller.RequestCode, activity.resultCode, activity.resultData);
                    }
                    else
                    {
                        caller.Activity.PerformActivityResult(caller.RequestCode, (Result)activity.resultCode, activity.resultData);
                    }
                }
                if (wasTop && next != null && !next.IsResumed && activity.IsCreated)
                {
                    if (!next.IsStarted)
                    {
                        next.PerformRestart();
                    }
                    next.PerformResume();
                }
                Activities.Add(activity);
                if (activity.IsStarted)
                {
                    activity.PerformStop();
                }
                CloseWindowsOf(activity);
                if (activity.IsCreated)
                {
                    activity.PerformDestroy();
                }
                Activities.Remove(activity);
                if (Activities.Count == 0)
                {
                    Event("app closed");
                }
            }, 0);
        }

        static void CloseWindowsOf(Activity activity)
        {
            foreach (Window w in Windows.Where(w => w.Owner == activity).ToList())
            {
                w.Close();
            }
        }

        public static string Rotate()
        {
            Activity top = TopActivity;
            if (top == null)
            {
                return "no activity";
            }
            ScreenOrientation requested = top.RequestedOrientation;
            if (requested != ScreenOrientation.Unspecified && requested != ScreenOrientation.User && requested != ScreenOrientation.Sensor
                && requested != ScreenOrientation.FullSensor && requested != ScreenOrientation.FullUser)
            {
                return "orientation locked (" + requested + ")";
            }
            // The top activity is always destroyed and recreated, even if its manifest declares
            // configChanges covering orientation; Android would keep such an activity and call
            // onConfigurationChanged. The state is also saved between pause and stop, which is the
            // order used before Android 9; from Android 9 on, Android saves it after onStop.
            var config = Resources.App.Configuration;
            var metrics = Resources.App.DisplayMetrics;
            config.Orientation = config.Orientation == Android.Content.Res.Orientation.Landscape ? Android.Content.Res.Orientation.Portrait : Android.Content.Res.Orientation.Landscape;
            int w = metrics.WidthPixels;
            metrics.WidthPixels = metrics.HeightPixels;
            metrics.HeightPixels = w;
            var state = new Bundle();
            if (top.IsResumed)
            {
                top.PerformPause();
            }
            top.PerformSaveInstanceState(state);
            if (top.IsStarted)
            {
                top.PerformStop();
            }
            CloseWindowsOf(top);
            top.PerformDestroy();
            var fresh = (Activity)Activator.CreateInstance(top.GetType());
            Activities[Activities.IndexOf(top)] = fresh;
            fresh.PerformCreate(top.Intent, state);
            fresh.PerformStart();
            fresh.PerformRestoreInstanceState(state);
            fresh.PerformResume();
            return config.Orientation.ToString().ToLowerInvariant();
        }

        public static void Back()
        {
            if (PendingPick != null)
            {
                Event(PickContact(-1));
                return;
            }
            Window top = TopWindow;
            if (top != null && top.Owner != null && top != top.Owner.Window)
            {
                top.OnBack();
                return;
            }
            TopActivity?.OnBackPressed();
        }

        public static Window TopWindow
        {
            get
            {
                Activity top = TopActivity;
                return Windows.LastOrDefault(x => x.Showing && (x.Owner == top || x.Owner == null)) ?? top?.Window;
            }
        }

        public static string PickContact(int index)
        {
            PickRequest pick = PendingPick;
            if (pick == null)
            {
                return "no contact picker is open";
            }
            PendingPick = null;
            Intent data = null;
            Result result = Result.Canceled;
            if (index >= 0 && index < Contacts.List.Count)
            {
                data = new Intent().SetData(Android.Net.Uri.Parse("content://com.android.contacts/contacts/" + Contacts.List[index].Id));
                result = Result.Ok;
            }
            if (pick.Fragment != null)
            {
                pick.Fragment.OnActivityResult(pick.RequestCode, (int)result, data);
            }
            else
            {
                pick.Activity?.PerformActivityResult(pick.RequestCode, result, data);
            }
            return result == Result.Ok ? "picked " + Contacts.List[index].Name : "picker cancelled";
        }

        // Broadcasts, alarms, notifications

        internal static IEnumerable<Type> Receivers() =>
            app.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<BroadcastReceiverAttribute>() != null);

        internal static void SendBroadcast(Intent intent)
        {
            var copy = new Intent(intent);
            Looper.MainLooper.Post(() => Deliver(copy), 0);
        }

        public static void Deliver(Intent intent)
        {
            IEnumerable<Type> targets = intent.Component?.Type != null
                ? new[] { intent.Component.Type }
                : Receivers().Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                    .OrderByDescending(t => t.GetCustomAttributes<IntentFilterAttribute>().Max(f => f.Priority));
            // Each receiver is a new instance, and OnReceive runs synchronously on the calling
            // thread before Deliver returns. Boot and PlaceWidget call this directly, whereas
            // Android delivers broadcasts asynchronously on the app's main thread. No broadcast
            // permission is checked.
            foreach (Type t in targets.ToList())
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(t);
                receiver.OnReceive(Application, intent);
            }
        }

        public static void Boot()
        {
            Deliver(new Intent(Intent.ActionBootCompleted));
        }

        public static string FireNextAlarm()
        {
            // Alarms never fire on their own at their trigger time here. Only this call fires
            // them, earliest first and whatever the clock says, while Android fires an alarm when
            // the clock reaches its trigger time.
            Alarm next = AlarmList.OrderBy(a => a.TriggerAtMillis).FirstOrDefault();
            if (next == null)
            {
                return "no alarm";
            }
            AlarmList.Remove(next);
            next.Operation.Send();
            return "fired alarm at " + DateTimeOffset.FromUnixTimeMilliseconds(next.TriggerAtMillis).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string OpenNotification(int index)
        {
            var list = NotificationList.ToList();
            if (index < 0 || index >= list.Count)
            {
                return "no notification " + index;
            }
            Notification n = list[index].Value;
            if ((n.Flags & NotificationFlags.AutoCancel) != 0)
            {
                NotificationList.Remove(list[index].Key);
            }
            if (n.ContentIntent == null)
            {
                return "notification has no content intent";
            }
            n.ContentIntent.Send();
            return "opened notification " + list[index].Key;
        }

        // Widgets

        internal static void UpdateWidget(int id, RemoteViews views)
        {
            if (views.IsPartial && widgetViews.TryGetValue(id, out RemoteViews old))
            {
                old.Merge(views);
            }
            else
            {
                widgetViews[id] = views;
            }
        }

        internal static int[] WidgetIds(Type provider) => widgetIds.TryGetValue(provider, out int[] ids) ? ids : new int[0];

        public static Type WidgetProvider => app.GetTypes().FirstOrDefault(t => typeof(AppWidgetProvider).IsAssignableFrom(t) && !t.IsAbstract);

        public static int PlaceWidget()
        {
            Type provider = WidgetProvider ?? throw new InvalidOperationException("The app has no AppWidgetProvider");
            if (!widgetIds.ContainsKey(provider))
            {
                // Every provider gets widget id 1, unlike Android, which allocates a distinct id
                // for each placed widget.
                widgetIds[provider] = new[] { 1 };
                Deliver(new Intent(AppWidgetManager.ActionAppwidgetEnabled).SetComponent(new ComponentName(Application, provider)));
            }
            var update = new Intent(AppWidgetManager.ActionAppwidgetUpdate).SetComponent(new ComponentName(Application, provider));
            update.PutExtra(AppWidgetManager.ExtraAppwidgetIds, widgetIds[provider]);
            Deliver(update);
            return widgetIds[provider][0];
        }

        public static RemoteViews WidgetViews(int id) => widgetViews.TryGetValue(id, out RemoteViews v) ? v : null;
    }
}
