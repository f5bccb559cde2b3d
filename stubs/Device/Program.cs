// The console phone: starts the app's launcher activity, then reads one command a line from stdin and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Drive.Replacement;

namespace StandIn.Device
{
    public static class Program
    {
        static TextWriter output = Console.Out;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            string dir = AppContext.BaseDirectory;
            Contacts.Load(Path.Combine(dir, "contacts.json"));
            foreach (string p in File.ReadAllLines(Path.Combine(dir, "packages.txt")).Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith("#")))
            {
                Host.InstalledPackages.Add(p);
            }
            if (Environment.GetEnvironmentVariable("DRIVE_API_URL") == null)
            {
                Environment.SetEnvironmentVariable("DRIVE_API_URL", new DriveServer(Path.Combine(Host.Home, ".drive")).Url);
            }
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            Host.Start(Assembly.Load("JwPlanner"));
            Run("start", () =>
            {
                Host.Launch();
                return null;
            });
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string command = line;
                Run(line, () => Execute(command));
            }
            return 0;
        }

        static void Run(string command, Func<string> action)
        {
            output.WriteLine("> " + command);
            string info = null;
            try
            {
                info = action();
                Host.Settle();
            }
            catch (Exception e)
            {
                Report(e);
            }
            foreach (string ev in Host.TakeEvents())
            {
                output.WriteLine(ev);
            }
            if (info != null)
            {
                output.Write(info.EndsWith("\n") ? info : info + "\n");
                return;
            }
            Window w = Host.TopWindow;
            output.Write(w == null ? "[no activity]\n" : Screen.Print(w));
        }

        static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            output.WriteLine("! error: " + e.GetType().Name + ": " + e.Message);
            if (!(e is ArgumentException))
            {
                Console.Error.WriteLine(e);
            }
            try
            {
                Host.Settle();
            }
            catch (Exception again)
            {
                output.WriteLine("! error: " + again.GetType().Name + ": " + again.Message);
                Console.Error.WriteLine(again);
            }
        }

        static string Execute(string line)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (verb)
            {
                case "screen":
                    return null;
                case "tap":
                    Tap(Find(rest));
                    return null;
                case "longtap":
                    LongTap(Find(rest));
                    return null;
                case "row":
                case "longrow":
                    Row(rest, verb == "longrow");
                    return null;
                case "type":
                    {
                        string[] p = rest.Split(' ', 2);
                        TypeInto(Find(p[0]), p.Length > 1 ? p[1] : string.Empty);
                        return null;
                    }
                case "done":
                    {
                        View v = Find(rest);
                        (v as TextView ?? throw new ArgumentException(rest + " is not a text field")).OnEditorAction(ImeAction.Done);
                        return null;
                    }
                case "check":
                    {
                        View v = Find(rest);
                        if (!(v is CompoundButton))
                        {
                            throw new ArgumentException(rest + " is not a check box or radio button");
                        }
                        Tap(v);
                        return null;
                    }
                case "menu":
                    Menu(rest);
                    return null;
                case "button":
                    Button(rest);
                    return null;
                case "back":
                    if (Host.KeyboardShown)
                    {
                        Host.SetKeyboard(false);
                    }
                    else
                    {
                        Host.Back();
                    }
                    return null;
                case "swipe":
                    Swipe(rest);
                    return null;
                case "rotate":
                    Host.Event("rotate: " + Host.Rotate());
                    return null;
                case "alarms":
                    return Alarms();
                case "alarm":
                    Host.Event(Host.FireNextAlarm());
                    return null;
                case "boot":
                    Host.Boot();
                    return null;
                case "notifications":
                    return Notifications();
                case "open-notification":
                    Host.Event(Host.OpenNotification(int.Parse(rest, CultureInfo.InvariantCulture)));
                    return null;
                case "widget":
                    return Widget();
                case "contact":
                    Host.Event(Host.PickContact(rest == "cancel" ? -1 : int.Parse(rest, CultureInfo.InvariantCulture)));
                    return null;
                default:
                    throw new ArgumentException("unknown command: " + verb);
            }
        }

        static View Root => Host.TopWindow?.DecorView ?? throw new InvalidOperationException("no window on the screen");

        static View Find(string key)
        {
            if (key.Length == 0)
            {
                throw new ArgumentException("which view?");
            }
            int nth = 0;
            if (key.EndsWith("]") && key.Contains('['))
            {
                int open = key.LastIndexOf('[');
                nth = int.Parse(key.Substring(open + 1, key.Length - open - 2), CultureInfo.InvariantCulture);
                key = key.Substring(0, open);
            }
            var views = Screen.VisibleViews(Root).ToList();
            var found = views.Where(v => Screen.IdName(v.Id) == key).ToList();
            if (found.Count == 0)
            {
                found = views.Where(v => v is TextView t && t.Text == key).ToList();
            }
            if (found.Count == 0)
            {
                found = views.Where(v => v is TextView t && string.Equals(t.Text.Trim(), key, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            return nth < found.Count ? found[nth] : throw new ArgumentException("no visible view " + key + (nth > 0 ? "[" + nth + "]" : string.Empty));
        }

        /// <summary>
        /// The same time is passed as both the down time and the event time, so the Up event that
        /// Tap sends carries t + 50 as its down time. On a real Android device, every event of one
        /// gesture keeps the down time of its first Down event.
        /// </summary>
        static MotionEvent Touch(MotionEventActions action, float x, float y, long time) =>
            MotionEvent.Obtain(time, time, action, x, y, 0);

        static void Tap(View v)
        {
            if (v is EditText)
            {
                v.RequestFocus();
                Host.SetKeyboard(true);
            }
            long t = SystemClock.UptimeMillis();
            // Each touch goes first to the tapped view, at the fixed local point (10, 10), and
            // then to its parents in turn until one of them consumes the Down. A real Android
            // window sends touches the other way, from the root view down through each ViewGroup's
            // DispatchTouchEvent.
            for (View target = v; target != null; target = target.Parent as View)
            {
                if (target.DispatchTouchEvent(Touch(MotionEventActions.Down, 10, 10, t)))
                {
                    target.DispatchTouchEvent(Touch(MotionEventActions.Up, 10, 10, t + 50));
                    return;
                }
            }
            Host.Event("nothing happens: " + Screen.Describe(v));
        }

        static void LongTap(View v)
        {
            for (View target = v; target != null; target = target.Parent as View)
            {
                if (target.HasLongClick)
                {
                    target.PerformLongClick();
                    return;
                }
                if (target.Parent is AbsListView list)
                {
                    int position = list.IndexOfChild(target);
                    list.PerformItemLongClick(target, position, list.GetItemIdAtPosition(position));
                    return;
                }
            }
            Host.Event("nothing happens: " + Screen.Describe(v));
        }

        static void Row(string rest, bool longClick)
        {
            string[] p = rest.Split(' ');
            if (p.Length < 2)
            {
                throw new ArgumentException("row LIST N");
            }
            var list = Find(p[0]) as AbsListView ?? throw new ArgumentException(p[0] + " is not a list");
            int position = (list as ListView)?.HeaderViewsCount ?? 0;
            position += int.Parse(p[1], CultureInfo.InvariantCulture);
            int dataCount = list.DataAdapter?.Count ?? 0;
            if (position - ((list as ListView)?.HeaderViewsCount ?? 0) >= dataCount)
            {
                throw new ArgumentException(p[0] + " has " + dataCount + " rows");
            }
            View row = list.RowView(position);
            if (!Screen.Visible(row))
            {
                throw new ArgumentException(p[0] + " row " + p[1] + " is not shown");
            }
            long id = list.GetItemIdAtPosition(position);
            if (longClick)
            {
                if (!list.PerformItemLongClick(row, position, id))
                {
                    Host.Event("nothing happens");
                }
            }
            else
            {
                list.PerformItemClick(row, position, id);
            }
        }

        static void TypeInto(View v, string text)
        {
            switch (v)
            {
                case NumberPicker np:
                    if (!np.Pick(text))
                    {
                        throw new ArgumentException("the picker has no value " + text);
                    }
                    return;
                case TimePicker tp:
                    {
                        string[] hm = text.Split(':');
                        NumberPicker hour = tp.FindViewById<NumberPicker>(SystemId("hour"));
                        NumberPicker minute = tp.FindViewById<NumberPicker>(SystemId("minute"));
                        if (hm.Length != 2 || !hour.Pick(int.Parse(hm[0]).ToString()) || !minute.Pick(hm[1]) && !minute.Pick(int.Parse(hm[1]).ToString()))
                        {
                            throw new ArgumentException("the time picker does not offer " + text);
                        }
                        return;
                    }
                case DatePicker dp:
                    dp.Pick(DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    return;
                case TextView tv:
                    if (!(tv is EditText))
                    {
                        throw new ArgumentException("not a text field: " + Screen.Describe(v));
                    }
                    tv.RequestFocus();
                    Host.SetKeyboard(true);
                    tv.ClearTyped();
                    var rejected = new StringBuilder();
                    foreach (char c in text)
                    {
                        if (!tv.TypeChar(c))
                        {
                            rejected.Append(c);
                        }
                    }
                    if (rejected.Length > 0)
                    {
                        Host.Event("input filter rejected \"" + rejected + "\"");
                    }
                    return;
            }
            throw new ArgumentException("cannot type into " + Screen.Describe(v));
        }

        static int SystemId(string name) => Android.App.Application.Context.Resources.GetIdentifier(name, "id", "android");

        static void Menu(string key)
        {
            Window w = Host.TopWindow ?? throw new InvalidOperationException("no window on the screen");
            if (w.Kind == "popup")
            {
                Tap(Find(key));
                return;
            }
            var list = Screen.VisibleViews(w.DecorView).OfType<ListView>().FirstOrDefault() ?? throw new ArgumentException("no menu or list on the screen");
            var rows = list.LayoutRows();
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i] is TextView t && (t.Text == key || string.Equals(t.Text, key, StringComparison.OrdinalIgnoreCase)) || key == i.ToString(CultureInfo.InvariantCulture))
                {
                    list.PerformItemClick(rows[i], i, list.GetItemIdAtPosition(i));
                    return;
                }
            }
            throw new ArgumentException("no item " + key);
        }

        static void Button(string which)
        {
            int code = which == "positive" ? DialogInterface.ButtonPositive : which == "negative" ? DialogInterface.ButtonNegative : which == "neutral" ? DialogInterface.ButtonNeutral : throw new ArgumentException("button positive|negative|neutral");
            var dialog = Host.TopWindow?.Dialog as AlertDialog;
            Button b = dialog?.GetButton(code) ?? throw new ArgumentException("no " + which + " button on the screen");
            Tap(b);
        }

        static void Swipe(string direction)
        {
            View carousel = Screen.VisibleViews(Root).FirstOrDefault(v => v.GetType().Name == "CarouselLayout" || v.GetType().BaseType?.Name == "CarouselLayout")
                ?? throw new ArgumentException("no carousel on the screen");
            int width = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
            bool left = direction == "left";
            if (!left && direction != "right")
            {
                throw new ArgumentException("swipe left|right");
            }
            float from = left ? width * 0.8f : width * 0.2f;
            float step = (left ? -1 : 1) * width * 0.15f;
            long t = SystemClock.UptimeMillis();
            float y = 600;
            // The swipe uses a fixed row at y = 600, four Move steps 16 ms apart, and an Up at 80
            // ms. The Up lands on the last Move's position, so the gesture has no final velocity
            // of its own. For example, a width of 1080 gives a left swipe from 864 to 216.
            carousel.DispatchTouchEvent(Touch(MotionEventActions.Down, from, y, t));
            for (int i = 1; i <= 4; i++)
            {
                carousel.DispatchTouchEvent(Touch(MotionEventActions.Move, from + step * i, y, t + 16 * i));
            }
            carousel.DispatchTouchEvent(Touch(MotionEventActions.Up, from + step * 4, y, t + 80));
        }

        static string Alarms()
        {
            var sb = new StringBuilder();
            var list = Host.Alarms;
            sb.AppendLine("[alarms] " + list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                DateTime at = DateTimeOffset.FromUnixTimeMilliseconds(list[i].TriggerAtMillis).LocalDateTime;
                sb.AppendLine("alarm " + i + ": " + at.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + list[i].Operation.Describe());
            }
            return sb.ToString();
        }

        static string Notifications()
        {
            var sb = new StringBuilder();
            var list = Host.Notifications.ToList();
            sb.AppendLine("[notifications] " + list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                sb.AppendLine("notification " + i + " (id " + list[i].Key + "): " + list[i].Value);
            }
            return sb.ToString();
        }

        static string Widget()
        {
            int id = Host.PlaceWidget();
            Host.Settle();
            var views = Host.WidgetViews(id);
            var sb = new StringBuilder();
            sb.AppendLine("[widget " + id + "]");
            if (views == null)
            {
                sb.AppendLine("  (the provider set no views)");
                return sb.ToString();
            }
            var context = Android.App.Application.Context;
            View root = views.Apply(context, null);
            Screen.Node(sb, root, 1);
            foreach (var kv in views.Adapters)
            {
                sb.AppendLine("  collection #" + Screen.IdName(kv.Key) + ":");
                Type serviceType = kv.Value.Component?.Type ?? throw new InvalidOperationException("remote adapter intent names no service");
                var service = (RemoteViewsService)Activator.CreateInstance(serviceType);
                service.OnCreate();
                var factory = service.OnGetViewFactory(kv.Value);
                factory.OnCreate();
                factory.OnDataSetChanged();
                for (int i = 0; i < factory.Count; i++)
                {
                    sb.AppendLine("    - row " + i);
                    RemoteViews row = factory.GetViewAt(i);
                    if (row != null)
                    {
                        Screen.Node(sb, row.Apply(context, null), 3);
                    }
                }
                factory.OnDestroy();
            }
            return sb.ToString();
        }
    }
}
