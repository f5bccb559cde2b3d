// Stand-in for the Android platform (Mono.Android): Android.App (activities, dialogs, alarms, notifications, pending intents).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0, Ok = -1, FirstUser = 1
    }

    public enum AlarmType
    {
        RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000,
        Immutable = 0x4000000, Mutable = 0x2000000
    }

    public enum NotificationImportance
    {
        Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5
    }

    public enum NotificationPriority
    {
        Min = -2, Low = -1, Default = 0, High = 1, Max = 2
    }

    [Flags]
    public enum NotificationFlags
    {
        ShowLights = 1, OngoingEvent = 2, Insistent = 4, OnlyAlertOnce = 8, AutoCancel = 16, NoClear = 32
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Permission { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application() : base(null)
        {
        }

        internal static Application Current;

        public static Context Context => Current ?? (Current = new Application());
        public static void Start(Assembly appAssembly) => StandIn.Host.Start(appAssembly);

        public virtual void OnCreate()
        {
        }

        public virtual void OnLowMemory()
        {
        }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() : base(null)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    public class Activity : ContextThemeWrapper
    {
        Window window;
        internal int resultCode;
        internal Intent resultData;
        internal StandIn.Host.PickRequest ResultTo;

        public Activity() : base(null, 0)
        {
        }

        public Intent Intent { get; set; }
        public Application Application => StandIn.Host.Application;
        public Window Window => window ?? (window = new Window(this, this, "activity"));
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public MenuInflater MenuInflater => new MenuInflater(this);
        public View CurrentFocus => Window.DecorView.FindFocus();
        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public string Title { get; set; }
        public ComponentName ComponentName => new ComponentName(this, GetType());
        public Activity Parent => null;

        internal bool IsCreated { get; private set; }
        internal bool IsStarted { get; private set; }
        internal bool IsResumed { get; private set; }
        internal bool NoHistory => GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true || (Intent != null && (Intent.Flags & ActivityFlags.NoHistory) != 0);

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(LayoutInflater.Inflate(layoutResID, Window.ContentParent, false));
        }

        public virtual void SetContentView(View view) => Window.SetContentView(view);
        public virtual void SetContentView(View view, ViewGroup.LayoutParams lp)
        {
            view.LayoutParameters = lp;
            Window.SetContentView(view);
        }

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById(id) as T;
        public void SetTitle(int titleId) => Title = GetString(titleId);

        public void RunOnUiThread(Action action)
        {
            if (Looper.OnMainThread)
            {
                action();
            }
            else
            {
                Looper.MainLooper.Post(action, 0);
            }
        }

        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            StandIn.Host.Finish(this);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            this.resultCode = (int)resultCode;
            resultData = data;
        }

        public override void StartActivity(Intent intent) => StandIn.Host.StartActivity(this, intent, -1, null);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => StandIn.Host.StartActivity(this, intent, requestCode, null);

        /// <summary>
        /// Android shows the user a prompt for permissions that are not yet granted, but this stub
        /// never prompts: it posts the callback to the main looper with whatever
        /// CheckSelfPermission reports at the moment of the call.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var granted = permissions.Select(p => CheckSelfPermission(p)).ToArray();
            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted), 0);
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        internal virtual void DispatchStart()
        {
        }

        internal virtual void DispatchResume()
        {
        }

        internal virtual void DispatchPause()
        {
        }

        internal virtual void DispatchStop()
        {
        }

        internal virtual void DispatchDestroy()
        {
        }

        internal virtual void DispatchSave(Bundle outState)
        {
        }

        internal void PerformCreate(Intent intent, Bundle saved)
        {
            Intent = intent;
            IsCreated = true;
            OnCreate(saved);
        }

        internal void PerformStart()
        {
            IsStarted = true;
            OnStart();
            DispatchStart();
        }

        internal void PerformRestart()
        {
            OnRestart();
            PerformStart();
        }

        internal void PerformRestoreInstanceState(Bundle state) => OnRestoreInstanceState(state);

        internal void PerformResume()
        {
            IsResumed = true;
            OnResume();
            DispatchResume();
            OnPostResume();
        }

        internal void PerformPause()
        {
            DispatchPause();
            IsResumed = false;
            OnPause();
        }

        internal void PerformStop()
        {
            DispatchStop();
            IsStarted = false;
            OnStop();
        }

        internal void PerformDestroy()
        {
            DispatchDestroy();
            IsDestroyed = true;
            IsCreated = false;
            OnDestroy();
        }

        internal void PerformSaveInstanceState(Bundle outState)
        {
            OnSaveInstanceState(outState);
            DispatchSave(outState);
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        readonly Window window;
        bool created;
        bool cancelable = true;
        IDialogInterfaceOnDismissListener dismissListener;
        IDialogInterfaceOnCancelListener cancelListener;

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// The theme resource id is ignored in this stub, whereas Android builds the dialog's
        /// window with the given theme.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Owner = context as Activity ?? StandIn.Host.TopActivity;
            window = new Window(context, Owner, "dialog");
            window.Dialog = this;
            window.OnBackHandler = OnBackPressed;
            window.Closer = Dismiss;
        }

        internal Activity Owner { get; }
        public Context Context { get; }
        public Window Window => window;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        internal string TitleText { get; private set; }

        public void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

        public virtual void SetTitle(string title)
        {
            TitleText = title;
            window.Title = title;
        }

        public void SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());
        public void SetContentView(View view) => window.SetContentView(view);
        public void SetContentView(int layoutResID) => window.SetContentView(LayoutInflater.Inflate(layoutResID, window.ContentParent, false));
        public View FindViewById(int id) => window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => window.DecorView.FindViewById(id) as T;
        public void SetCancelable(bool flag) => cancelable = flag;
        /// <summary>
        /// The flag is ignored here, so touches outside the dialog never cancel it, while Android
        /// cancels a dialog on an outside touch when this is set to true.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        internal void EnsureCreated()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
        }

        public virtual void Show()
        {
            if (window.Showing)
            {
                return;
            }
            EnsureCreated();
            OnStart();
            window.Open();
        }

        public void Hide() => window.Hide();

        public virtual void Dismiss()
        {
            if (!window.Showing && !window.Opened)
            {
                return;
            }
            window.Remove();
            OnStop();
            dismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            cancelListener?.OnCancel(this);
            Dismiss();
        }

        public virtual void OnBackPressed()
        {
            if (cancelable)
            {
                Cancel();
            }
        }
    }

    public class AlertDialog : Dialog
    {
        internal string Message;
        internal View CustomView;
        internal string[] Items;
        internal int CheckedItem = -1;
        internal bool SingleChoice;
        internal EventHandler<DialogClickEventArgs> ItemHandler;
        internal IDialogInterfaceOnClickListener ItemListener;
        readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        readonly Dictionary<int, Action> buttonActions = new Dictionary<int, Action>();
        ListView list;

        protected AlertDialog(Context context) : base(context, 0)
        {
        }

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        public ListView ListView => list;
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out Button b) ? b : null;
        public override void SetTitle(string title) => base.SetTitle(title);
        public void SetMessage(string message) => Message = message;
        public void SetView(View view) => CustomView = view;

        internal void AddButton(int which, string text, Action action)
        {
            if (text == null)
            {
                return;
            }
            var b = new Button(Context) { Text = text };
            b.Id = which == DialogInterface.ButtonPositive ? Android.Resource.Id.Button1 : which == DialogInterface.ButtonNegative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3;
            buttons[which] = b;
            buttonActions[which] = action;
            b.Click += (s, e) =>
            {
                buttonActions[which]?.Invoke();
                Dismiss();
            };
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Android.Widget.Orientation.Vertical };
            if (TitleText != null)
            {
                root.AddView(new TextView(Context) { Text = TitleText, Id = Android.Resource.Id.Title });
            }
            if (Message != null)
            {
                root.AddView(new TextView(Context) { Text = Message, Id = Android.Resource.Id.Message });
            }
            if (Items != null)
            {
                list = new ListView(Context);
                if (SingleChoice)
                {
                    list.ChoiceMode = ChoiceMode.Single;
                }
                list.Adapter = new ArrayAdapter<string>(Context, SingleChoice ? Android.Resource.Layout.SimpleListItemSingleChoice : Android.Resource.Layout.SimpleListItem1, Items);
                if (CheckedItem >= 0)
                {
                    list.SetItemChecked(CheckedItem, true);
                }
                list.ItemClick += (s, e) =>
                {
                    ItemHandler?.Invoke(this, new DialogClickEventArgs(e.Position));
                    ItemListener?.OnClick(this, e.Position);
                    if (!SingleChoice)
                    {
                        Dismiss();
                    }
                };
                root.AddView(list);
            }
            if (CustomView != null)
            {
                if (CustomView.Parent is ViewGroup old)
                {
                    old.RemoveView(CustomView);
                }
                root.AddView(CustomView);
            }
            if (buttons.Count > 0)
            {
                var bar = new LinearLayout(Context) { Orientation = Android.Widget.Orientation.Horizontal };
                foreach (int which in new[] { DialogInterface.ButtonNeutral, DialogInterface.ButtonNegative, DialogInterface.ButtonPositive })
                {
                    if (buttons.TryGetValue(which, out Button b))
                    {
                        bar.AddView(b);
                    }
                }
                root.AddView(bar);
            }
            SetContentView(root);
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title;
            string message;
            View view;
            string[] items;
            int checkedItem = -1;
            bool singleChoice;
            bool cancelable = true;
            EventHandler<DialogClickEventArgs> itemHandler;
            IDialogInterfaceOnClickListener itemListener;
            readonly List<(int which, string text, Action<IDialogInterface> action)> buttons = new List<(int, string, Action<IDialogInterface>)>();
            IDialogInterfaceOnCancelListener cancelListener;
            IDialogInterfaceOnDismissListener dismissListener;

            public Builder(Context context) : this(context, 0)
            {
            }

            /// <summary>
            /// The theme resource id is dropped here, while Android applies it to the dialog that
            /// the builder creates.
            /// </summary>
            public Builder(Context context, int themeResId)
            {
                this.context = context;
            }

            public Context Context => context;
            string Text(int id) => context.GetString(id);

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(Text(titleId));
            public Builder SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetMessage(int messageId) => SetMessage(Text(messageId));
            public Builder SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetView(int layoutResId) => SetView(LayoutInflater.From(context).Inflate(layoutResId, null));
            /// <summary>
            /// Both icon setters return the builder without storing anything, so this stub's
            /// dialogs show no icon, unlike Android, which draws the icon beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) => this;

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            Builder Button(int which, string text, Action<IDialogInterface> action)
            {
                buttons.RemoveAll(b => b.which == which);
                buttons.Add((which, text, action));
                return this;
            }

            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler) =>
                Button(which, text, d => handler?.Invoke(d, new DialogClickEventArgs(which)));

            Builder Button(int which, string text, IDialogInterfaceOnClickListener listener) =>
                Button(which, text, d => listener?.OnClick(d, which));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonPositive, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonPositive, Text(textId), handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonPositive, text, listener);
            public Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonPositive, Text(textId), listener);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNegative, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNegative, Text(textId), handler);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonNegative, text, listener);
            public Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonNegative, Text(textId), listener);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNeutral, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogInterface.ButtonNeutral, Text(textId), handler);
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonNeutral, text, listener);
            public Builder SetNeutralButton(int textId, IDialogInterfaceOnClickListener listener) => Button(DialogInterface.ButtonNeutral, Text(textId), listener);

            Builder List(string[] items, int checkedItem, bool single, EventHandler<DialogClickEventArgs> handler, IDialogInterfaceOnClickListener listener)
            {
                this.items = items;
                this.checkedItem = checkedItem;
                singleChoice = single;
                itemHandler = handler;
                itemListener = listener;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => List(items, -1, false, handler, null);
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => List(context.Resources.GetStringArray(itemsId), -1, false, handler, null);
            public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener) => List(items, -1, false, null, listener);
            public Builder SetItems(int itemsId, IDialogInterfaceOnClickListener listener) => List(context.Resources.GetStringArray(itemsId), -1, false, null, listener);
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) => List(items, checkedItem, true, handler, null);
            public Builder SetSingleChoiceItems(int itemsId, int checkedItem, EventHandler<DialogClickEventArgs> handler) => List(context.Resources.GetStringArray(itemsId), checkedItem, true, handler, null);
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, IDialogInterfaceOnClickListener listener) => List(items, checkedItem, true, null, listener);
            public Builder SetSingleChoiceItems(int itemsId, int checkedItem, IDialogInterfaceOnClickListener listener) => List(context.Resources.GetStringArray(itemsId), checkedItem, true, null, listener);

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
            {
                cancelListener = listener;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
            {
                dismissListener = listener;
                return this;
            }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context);
                if (title != null)
                {
                    d.SetTitle(title);
                }
                d.Message = message;
                d.CustomView = view;
                d.Items = items;
                d.CheckedItem = checkedItem;
                d.SingleChoice = singleChoice;
                d.ItemHandler = itemHandler;
                d.ItemListener = itemListener;
                d.SetCancelable(cancelable);
                d.SetOnCancelListener(cancelListener);
                d.SetOnDismissListener(dismissListener);
                foreach (var b in buttons)
                {
                    var action = b.action;
                    d.AddButton(b.which, b.text, () => action(d));
                }
                return d;
            }

            public AlertDialog Show()
            {
                AlertDialog d = Create();
                d.Show();
                return d;
            }
        }
    }

    /// <summary>
    /// The content is built by AlertDialog.OnCreate, which adds only the title, message, list,
    /// custom view and buttons, so this stub shows no progress indicator, while Android's
    /// ProgressDialog shows a spinner or a bar.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        public void SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());

        public static ProgressDialog Show(Context context, string title, string message)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title);
            d.SetMessage(message);
            d.Show();
            return d;
        }
    }

    public class AlarmManager : Java.Lang.Object
    {
        /// <summary>
        /// The alarm type is not stored here, so no difference is kept between the wall-clock and
        /// elapsed-realtime types, or between wakeup and non-wakeup alarms, all of which Android
        /// distinguishes.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (StandIn.Host.AlarmList)
            {
                StandIn.Host.AlarmList.RemoveAll(a => a.Operation == operation);
                StandIn.Host.AlarmList.Add(new StandIn.Alarm { TriggerAtMillis = triggerAtMillis, Operation = operation });
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (StandIn.Host.AlarmList)
            {
                StandIn.Host.AlarmList.RemoveAll(a => a.Operation == operation);
            }
        }
    }

    public sealed class PendingIntent : Java.Lang.Object, IParcelable
    {
        internal string Kind;
        internal int RequestCode;
        internal Intent Intent;

        PendingIntent()
        {
        }

        /// <summary>
        /// The context argument of the public factories is not used, and of the flags only
        /// CancelCurrent, UpdateCurrent and NoCreate are checked here; OneShot, Immutable and
        /// Mutable are ignored, while Android lets a OneShot intent be sent only once.
        /// </summary>
        static PendingIntent Get(string kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (StandIn.Host.PendingIntents)
            {
                var list = StandIn.Host.PendingIntents;
                PendingIntent existing = list.FirstOrDefault(p => p.Kind == kind && p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    list.Remove(existing);
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    {
                        existing.Intent = new Intent(intent);
                    }
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return null;
                }
                var p = new PendingIntent { Kind = kind, RequestCode = requestCode, Intent = new Intent(intent) };
                list.Add(p);
                return p;
            }
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("activity", requestCode, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("broadcast", requestCode, intent, flags);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("service", requestCode, intent, flags);

        public void Cancel()
        {
            lock (StandIn.Host.PendingIntents)
            {
                StandIn.Host.PendingIntents.Remove(this);
            }
        }

        /// <summary>
        /// Only the broadcast and activity kinds deliver anything in this stub, so a service intent
        /// is dropped without a trace, whereas Android starts the service; a cancelled intent is
        /// also still sent here, while Android throws PendingIntent.CanceledException.
        /// </summary>
        public void Send()
        {
            if (Kind == "broadcast")
            {
                StandIn.Host.Deliver(new Intent(Intent));
            }
            else if (Kind == "activity")
            {
                StandIn.Host.StartActivity(StandIn.Host.Application, new Intent(Intent).AddFlags(ActivityFlags.NewTask), -1, null);
            }
        }

        internal string Describe() => Kind + " " + StandIn.Host.Describe(Intent);
    }

    public class Notification : Java.Lang.Object, IParcelable
    {
        public NotificationFlags Flags { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public string ChannelId { get; internal set; }
        internal string Title;
        internal string Text;
        internal string Ticker;
        internal int Priority;
        internal int SmallIcon;

        public override string ToString() =>
            "channel=" + ChannelId + " title=" + StandIn.Host.Quote(Title) + " text=" + StandIn.Host.Quote(Text) +
            (Ticker != null ? " ticker=" + StandIn.Host.Quote(Ticker) : string.Empty);
    }

    public class NotificationChannel : Java.Lang.Object, IParcelable
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();

        /// <summary>
        /// This stub replaces any channel that has the same id with the new object, whereas Android
        /// only updates some fields of an existing channel, such as its name and description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels)
            {
                Channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification)
        {
            lock (Channels)
            {
                if (notification.ChannelId != null && !Channels.ContainsKey(notification.ChannelId))
                {
                    StandIn.Host.Event("notification " + id + " dropped: channel " + notification.ChannelId + " does not exist");
                    return;
                }
            }
            lock (StandIn.Host.NotificationList)
            {
                StandIn.Host.NotificationList[id] = notification;
            }
        }

        /// <summary>
        /// The tag is ignored in this stub, so two notifications with different tags and the same
        /// id overwrite each other, while Android keys notifications by the pair of tag and id.
        /// </summary>
        public void Notify(string tag, int id, Notification notification) => Notify(id, notification);

        public void Cancel(int id)
        {
            lock (StandIn.Host.NotificationList)
            {
                StandIn.Host.NotificationList.Remove(id);
            }
        }
    }
}
