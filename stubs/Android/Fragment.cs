// Stand-in for the Android platform (AndroidX.Fragment, AndroidX.AppCompat, AndroidX.Core): fragments with their life cycle, FragmentActivity, NotificationCompat.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.Animations;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal FragmentManager Manager;
        internal int ContainerId;
        internal int State;
        internal Bundle Saved;
        internal bool Removing;

        public Fragment()
        {
        }

        public FragmentActivity Activity => Manager?.Host;
        public Context Context => Activity;
        public Resources Resources => (Activity ?? (Context)StandIn.Host.Application).Resources;
        public int Id => ContainerId;
        public string Tag { get; internal set; }
        public View View { get; internal set; }
        public bool IsAdded => Manager != null && !Removing;
        public bool IsResumed => State >= 4;
        public bool IsHidden { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Visibility == ViewStates.Visible;
        public FragmentManager FragmentManager => Manager;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => StandIn.Host.StartActivity(Activity, intent, -1, null);
        public void StartActivityForResult(Intent intent, int requestCode) => StandIn.Host.StartActivity(Activity, intent, requestCode, this);

        /// <summary>
        /// As in Activity.RequestPermissions, the user is never prompted: the current grant state
        /// from the host activity is posted back to OnRequestPermissionsResult on the main looper.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var granted = permissions.Select(p => Activity.CheckSelfPermission(p)).ToArray();
            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted), 0);
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual Animation OnCreateAnimation(int transit, bool enter, int nextAnim) => null;

        internal virtual void CreateView(Bundle saved, ViewGroup container)
        {
            View view = OnCreateView(LayoutInflater.From(Activity), container, saved);
            if (view != null)
            {
                View = view;
                if (container != null)
                {
                    if (view.Parent is ViewGroup old)
                    {
                        old.RemoveView(view);
                    }
                    container.AddView(view);
                }
                if (IsHidden)
                {
                    view.Visibility = ViewStates.Gone;
                }
                OnViewCreated(view, saved);
            }
        }

        internal virtual void DestroyView()
        {
            if (View != null)
            {
                OnDestroyView();
                (View.Parent as ViewGroup)?.RemoveView(View);
                View = null;
            }
        }

        public override string ToString() => GetType().Name + "{" + (Tag ?? Id.ToString()) + "}";
    }

    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        bool dismissed;
        bool viewDestroyed;

        public DialogFragment()
        {
        }

        public Dialog Dialog { get; private set; }
        public bool ShowsDialog { get; set; } = true;
        public bool Cancelable { get; set; } = true;
        /// <summary>
        /// The theme is fixed at 0 in this stub, while the real DialogFragment returns the theme
        /// that was set through SetStyle.
        /// </summary>
        public int Theme => 0;

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false;
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        public virtual void Dismiss() => DismissInternal();

        void DismissInternal()
        {
            if (dismissed)
            {
                return;
            }
            dismissed = true;
            if (Dialog != null)
            {
                Dialog.SetOnDismissListener(null);
                Dialog.Dismiss();
            }
            if (Manager != null && !Removing)
            {
                Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
            }
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, 0);

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!viewDestroyed)
            {
                DismissInternal();
            }
        }

        internal override void CreateView(Bundle saved, ViewGroup container)
        {
            if (!ShowsDialog)
            {
                base.CreateView(saved, container);
                return;
            }
            viewDestroyed = false;
            Dialog = OnCreateDialog(saved);
            View view = OnCreateView(LayoutInflater.From(Activity), null, saved);
            if (view != null)
            {
                View = view;
                Dialog.SetContentView(view);
                OnViewCreated(view, saved);
            }
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null && !dismissed)
            {
                Dialog.Show();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            Dialog?.Hide();
        }

        internal override void DestroyView()
        {
            viewDestroyed = true;
            if (View != null)
            {
                OnDestroyView();
                View = null;
            }
            if (Dialog != null)
            {
                Dialog.SetOnDismissListener(null);
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        const string SavedKey = "android:support:fragments";
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        bool scheduled;
        int state;
        int nextCommit;

        internal FragmentManager(FragmentActivity host)
        {
            Host = host;
        }

        internal FragmentActivity Host { get; }
        public IList<Fragment> Fragments => added.ToList();
        public bool IsStateSaved { get; private set; }
        public bool IsDestroyed => state < 0;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public bool ExecutePendingTransactions()
        {
            bool any = false;
            while (true)
            {
                FragmentTransaction t;
                lock (pending)
                {
                    if (pending.Count == 0 || state < 2)
                    {
                        scheduled = false;
                        return any;
                    }
                    t = pending[0];
                    pending.RemoveAt(0);
                }
                Execute(t);
                any = true;
            }
        }

        internal int Enqueue(FragmentTransaction t, bool allowStateLoss)
        {
            if (IsStateSaved && !allowStateLoss)
            {
                throw new Java.Lang.IllegalStateException("Can not perform this action after onSaveInstanceState");
            }
            lock (pending)
            {
                pending.Add(t);
                if (!scheduled)
                {
                    scheduled = true;
                    Looper.MainLooper.Post(() => ExecutePendingTransactions(), 0);
                }
            }
            return nextCommit++;
        }

        void Execute(FragmentTransaction t)
        {
            bool animate = state >= 3;
            var entering = new List<Fragment>();
            var leaving = new List<Fragment>();
            foreach (var op in t.Ops)
            {
                Fragment f = op.Fragment;
                switch (op.Cmd)
                {
                    case "add":
                        Add(f, op.ContainerId, op.Tag);
                        entering.Add(f);
                        break;
                    case "replace":
                        foreach (Fragment old in added.Where(x => x.ContainerId == op.ContainerId && x != f && op.ContainerId != 0).ToList())
                        {
                            leaving.Add(old);
                            Remove(old, animate);
                        }
                        Add(f, op.ContainerId, op.Tag);
                        entering.Add(f);
                        break;
                    case "remove":
                        if (added.Contains(f))
                        {
                            leaving.Add(f);
                            Remove(f, animate);
                        }
                        break;
                    case "hide":
                        if (!f.IsHidden)
                        {
                            f.IsHidden = true;
                            if (f.View != null)
                            {
                                f.View.Visibility = ViewStates.Gone;
                            }
                            f.OnHiddenChanged(true);
                        }
                        break;
                    case "show":
                        if (f.IsHidden)
                        {
                            f.IsHidden = false;
                            if (f.View != null)
                            {
                                f.View.Visibility = ViewStates.Visible;
                            }
                            f.OnHiddenChanged(false);
                        }
                        break;
                }
            }
            foreach (Fragment f in entering.Where(x => added.Contains(x)))
            {
                MoveTo(f, state);
                if (animate && f.View != null && !(f is DialogFragment))
                {
                    // Transit and nextAnim are always passed as 0 here, while AndroidX passes the
                    // transaction's transition and custom animation resource.
                    Animation a = f.OnCreateAnimation(0, true, 0);
                    if (a != null)
                    {
                        f.View?.StartAnimation(a);
                    }
                }
            }
            foreach (Java.Lang.IRunnable r in t.Runnables)
            {
                r.Run();
            }
        }

        void Add(Fragment f, int containerId, string tag)
        {
            if (added.Contains(f))
            {
                return;
            }
            f.Manager = this;
            f.Removing = false;
            f.ContainerId = containerId;
            if (tag != null)
            {
                f.Tag = tag;
            }
            added.Add(f);
        }

        void Remove(Fragment f, bool animate)
        {
            f.Removing = true;
            if (animate && f.View != null && !(f is DialogFragment))
            {
                Animation a = f.OnCreateAnimation(0, false, 0);
                if (a != null)
                {
                    f.View.StartAnimation(a);
                }
            }
            MoveTo(f, 0);
            added.Remove(f);
            f.Manager = null;
        }

        internal void MoveTo(Fragment f, int target)
        {
            if (f.State < 1 && target >= 1)
            {
                f.OnAttach(Host);
                f.State = 1;
                f.OnCreate(f.Saved);
            }
            if (f.State < 2 && target >= 2)
            {
                ViewGroup container = null;
                if (f.ContainerId != 0)
                {
                    container = Host.FindViewById<ViewGroup>(f.ContainerId) ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " for fragment " + f);
                }
                f.State = 2;
                f.CreateView(f.Saved, container);
                f.OnActivityCreated(f.Saved);
                f.OnViewStateRestored(f.Saved);
            }
            if (f.State < 3 && target >= 3)
            {
                f.State = 3;
                f.OnStart();
            }
            if (f.State < 4 && target >= 4)
            {
                f.State = 4;
                f.OnResume();
            }
            if (f.State >= 4 && target < 4)
            {
                f.State = 3;
                f.OnPause();
            }
            if (f.State >= 3 && target < 3)
            {
                f.State = 2;
                f.OnStop();
            }
            if (f.State >= 2 && target < 2)
            {
                f.State = 1;
                f.DestroyView();
            }
            if (f.State >= 1 && target < 1)
            {
                f.State = 0;
                f.OnDestroy();
                f.OnDetach();
            }
        }

        internal void Dispatch(int target)
        {
            state = target;
            foreach (Fragment f in added.ToList())
            {
                if (added.Contains(f))
                {
                    MoveTo(f, target);
                }
            }
            if (target >= 2)
            {
                IsStateSaved = false;
                ExecutePendingTransactions();
            }
        }

        internal void Save(Bundle outState)
        {
            ExecutePendingTransactions();
            var list = new List<Bundle>();
            foreach (Fragment f in added)
            {
                var b = new Bundle();
                var s = new Bundle();
                f.OnSaveInstanceState(s);
                b.PutString("class", f.GetType().AssemblyQualifiedName);
                b.PutInt("id", f.ContainerId);
                b.PutString("tag", f.Tag);
                b.PutBoolean("hidden", f.IsHidden);
                b.PutBundle("state", s);
                list.Add(b);
            }
            outState.Put(SavedKey, list);
            IsStateSaved = true;
        }

        internal void Restore(Bundle saved)
        {
            if (!(saved?.Get(SavedKey) is List<Bundle> list))
            {
                return;
            }
            foreach (Bundle b in list)
            {
                Type type = Type.GetType(b.GetString("class"));
                // Fragment classes that cannot be found or that lack a public parameterless
                // constructor are skipped without a word during restore, whereas AndroidX throws
                // Fragment.InstantiationException for them.
                if (type == null || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                var f = (Fragment)Activator.CreateInstance(type);
                f.Saved = b.GetBundle("state");
                f.IsHidden = b.GetBoolean("hidden");
                Add(f, b.GetInt("id"), b.GetString("tag"));
                MoveTo(f, 1);
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal readonly List<(string Cmd, int ContainerId, Fragment Fragment, string Tag)> Ops = new List<(string, int, Fragment, string)>();
        internal readonly List<Java.Lang.IRunnable> Runnables = new List<Java.Lang.IRunnable>();
        readonly FragmentManager manager;
        bool committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        FragmentTransaction Op(string cmd, int containerId, Fragment f, string tag)
        {
            Ops.Add((cmd, containerId, f, tag));
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Op("add", 0, fragment, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op("add", containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op("add", containerViewId, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op("replace", containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op("replace", containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op("remove", 0, fragment, null);
        public FragmentTransaction Hide(Fragment fragment) => Op("hide", 0, fragment, null);
        public FragmentTransaction Show(Fragment fragment) => Op("show", 0, fragment, null);

        public FragmentTransaction RunOnCommit(Java.Lang.IRunnable runnable)
        {
            Runnables.Add(runnable);
            return this;
        }

        void Once()
        {
            if (committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            committed = true;
        }

        /// <summary>
        /// The value returned comes from an increasing counter that starts at 0, while AndroidX
        /// returns a negative number unless the transaction was added to the back stack.
        /// </summary>
        public int Commit()
        {
            Once();
            return manager.Enqueue(this, false);
        }

        public int CommitAllowingStateLoss()
        {
            Once();
            return manager.Enqueue(this, true);
        }
    }

    public class FragmentActivity : Activity
    {
        FragmentManager manager;

        public FragmentActivity()
        {
        }

        public FragmentManager SupportFragmentManager => manager ?? (manager = new FragmentManager(this));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.Restore(savedInstanceState);
            SupportFragmentManager.Dispatch(1);
        }

        internal override void DispatchStart()
        {
            SupportFragmentManager.Dispatch(2);
            SupportFragmentManager.Dispatch(3);
        }

        internal override void DispatchResume() => SupportFragmentManager.Dispatch(4);
        internal override void DispatchPause() => SupportFragmentManager.Dispatch(3);
        internal override void DispatchStop() => SupportFragmentManager.Dispatch(2);
        internal override void DispatchDestroy() => SupportFragmentManager.Dispatch(0);
        internal override void DispatchSave(Bundle outState) => SupportFragmentManager.Save(outState);

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            foreach (Fragment f in SupportFragmentManager.Fragments)
            {
                f.OnLowMemory();
            }
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity()
        {
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }

        public AppCompatTextView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : global::Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        public FloatingActionButton(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context, string channelId)
            {
                n.ChannelId = channelId;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                n.Flags = autoCancel ? n.Flags | NotificationFlags.AutoCancel : n.Flags & ~NotificationFlags.AutoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                n.ContentIntent = intent;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                n.SmallIcon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                n.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                n.Text = text;
                return this;
            }

            public Builder SetTicker(string tickerText)
            {
                n.Ticker = tickerText;
                return this;
            }

            public Builder SetPriority(int pri)
            {
                n.Priority = pri;
                return this;
            }

            /// <summary>
            /// This stub returns the same Notification object on every call, so changes made
            /// through the builder after Build also alter notifications already returned, while
            /// Android builds a new Notification each time.
            /// </summary>
            public Notification Build() => n;
        }
    }
}
