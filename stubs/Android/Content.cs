// Stand-in for the Android platform (Mono.Android): Android.Content, Android.Content.PM, Android.Net, Android.Database, Android.Provider (contacts from the phone's list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadContacts = "android.permission.READ_CONTACTS";
        }
    }

    public static class Resource
    {
        public static class Drawable
        {
            public const int EditboxBackgroundNormal = 17301529;
            public const int EditboxDropdownLightFrame = 17301531;
        }

        public static class Id
        {
            public const int Content = 16908290;
            public const int Text1 = 16908308;
            public const int Message = 16908299;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int List = 16908298;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItemSingleChoice = 17367055;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text ?? string.Empty;
        }

        public static Uri Empty { get; } = new Uri(string.Empty);
        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + ssp + (string.IsNullOrEmpty(fragment) ? string.Empty : "#" + fragment));

        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public string Path => text.Contains("://") ? "/" + string.Join("/", text.Substring(text.IndexOf("://") + 3).Split('/').Skip(1)) : null;
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1, Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5,
        SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10,
        UserLandscape = 11, UserPortrait = 12, FullUser = 13, Locked = 14
    }

    public class PackageManager : Java.Lang.Object
    {
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // Unlike Android, which returns an intent with CATEGORY_LAUNCHER, the launcher
            // activity's component and FLAG_ACTIVITY_NEW_TASK set, this stub returns a bare
            // ACTION_MAIN intent with only the package set. It returns one only for the host's own
            // package or a package in the host's installed list.
            if (packageName == StandIn.Host.PackageName)
            {
                return new Intent(Intent.ActionMain).SetPackage(packageName);
            }
            return StandIn.Host.InstalledPackages.Contains(packageName) ? new Intent(Intent.ActionMain).SetPackage(packageName) : null;
        }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTask = 0x8000, NoHistory = 0x40000000,
        ReorderToFront = 0x20000, ExcludeFromRecents = 0x800000, GrantReadUriPermission = 1, MultipleTask = 0x8000000
    }

    public enum FileCreationMode
    {
        Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4
    }

    public enum IntentUriType
    {
        None = 0, Scheme = 1, AndroidAppScheme = 2
    }

    public enum IntentFilterPriority
    {
        LowPriority = -1000, HighPriority = 1000
    }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string AppwidgetService = "appwidget";

        public virtual Context ApplicationContext => StandIn.Host.Application;
        public virtual Resources Resources => Resources.App;
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual string PackageName => StandIn.Host.PackageName;
        public virtual Resources.Theme Theme { get; } = new Resources.Theme();

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetText(int resId) => Resources.GetText(resId);
        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id);

        public virtual Java.Lang.Object GetSystemService(string name) => StandIn.Host.SystemService(name, this);

        public virtual void StartActivity(Intent intent) => StandIn.Host.StartActivity(this, intent, -1, null);
        public virtual void SendBroadcast(Intent intent) => StandIn.Host.SendBroadcast(intent);

        /// <summary>
        /// The mode argument is ignored here. The same name returns one shared in-memory instance
        /// per home directory, backed by a JSON file.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        /// <summary>
        /// Unlike Android, where a dangerous permission such as READ_CONTACTS also needs a runtime
        /// grant, this stub reports Granted for any permission listed in the host's manifest and
        /// Denied otherwise.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) =>
            StandIn.Host.ManifestPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; private set; }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Java.Lang.Class cls) : this(context, cls.Type)
        {
        }

        public ComponentName(Context context, Type type)
        {
            Type = type;
            PackageName = StandIn.Host.PackageName;
            ClassName = type.FullName;
        }

        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
            Type = StandIn.Host.AppType(cls);
        }

        internal Type Type { get; }
        public string PackageName { get; }
        public string ClassName { get; }
        public string FlattenToString() => PackageName + "/" + ClassName;
        /// <summary>
        /// Equality and hashing use only the class name, unlike Android, whose ComponentName
        /// compares both package and class name.
        /// </summary>
        public override bool Equals(object obj) => obj is ComponentName c && c.ClassName == ClassName;
        public override int GetHashCode() => ClassName.GetHashCode();
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type)
        {
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Package = other.Package;
            Component = other.Component;
            Flags = other.Flags;
            Extras = other.Extras == null ? null : new Bundle(other.Extras);
            categories.AddRange(other.categories);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public string Package { get; set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras { get; private set; }
        public ICollection<string> Categories => categories;

        Bundle ExtrasOrNew => Extras ?? (Extras = new Bundle());

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        /// <summary>
        /// Android returns the component of the activity that would handle the intent. This stub
        /// only asks the host whether the intent resolves, then builds a ComponentName from the
        /// intent's package and action strings, using empty strings for null.
        /// </summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager packageManager) =>
            StandIn.Host.Resolves(this) ? new ComponentName(Package ?? string.Empty, Action ?? string.Empty) : null;

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        Intent Put(string name, object value)
        {
            ExtrasOrNew.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, float value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, int[] value) => Put(name, value);
        public Intent PutExtra(string name, Bundle value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        object Get(string name) => Extras?.Get(name);
        public string GetStringExtra(string name) => Get(name) as string;
        public bool GetBooleanExtra(string name, bool defaultValue) => Get(name) is bool b ? b : defaultValue;
        public int[] GetIntArrayExtra(string name) => Get(name) as int[];
        public Java.Lang.Object GetParcelableExtra(string name) => Get(name) as Java.Lang.Object;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            if (title != null)
            {
                chooser.PutExtra(ExtraTitle, title);
            }
            return chooser;
        }

        /// <summary>
        /// The flags argument is ignored, so no intent: scheme form is produced. Unlike Android,
        /// which writes a typed prefix for each extra (for example i. for int or B. for boolean),
        /// this stub writes every extra as S. with its Convert.ToString text, URI-escaped, in
        /// ordinal key order.
        /// </summary>
        public string ToUri(IntentUriType flags)
        {
            var sb = new StringBuilder();
            if (Data != null)
            {
                sb.Append(Data);
            }
            sb.Append("#Intent;");
            if (Action != null)
            {
                sb.Append("action=").Append(Action).Append(';');
            }
            if (Type != null)
            {
                sb.Append("type=").Append(Type).Append(';');
            }
            if (Package != null)
            {
                sb.Append("package=").Append(Package).Append(';');
            }
            if (Component != null)
            {
                sb.Append("component=").Append(Component.FlattenToString()).Append(';');
            }
            if (Flags != 0)
            {
                sb.Append("launchFlags=0x").Append(((int)Flags).ToString("x")).Append(';');
            }
            if (Extras != null)
            {
                foreach (string key in Extras.KeySet().OrderBy(x => x, StringComparer.Ordinal))
                {
                    sb.Append("S.").Append(key).Append('=').Append(Uri.EscapeDataString(Convert.ToString(Extras.Get(key)) ?? string.Empty)).Append(';');
                }
            }
            return sb.Append("end").ToString();
        }

        internal bool FilterEquals(Intent other) =>
            other != null && Action == other.Action && Equals(Data, other.Data) && Type == other.Type && Package == other.Package && Equals(Component, other.Component);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public int Priority { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Action = action;
        }

        internal string Action { get; }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public static class DialogInterface
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string file;
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        SharedPreferences(string name)
        {
            file = System.IO.Path.Combine(StandIn.Host.HomeDir("shared_prefs").Path, name + ".json");
            if (System.IO.File.Exists(file))
            {
                foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(file)))
                {
                    map[kv.Key] = FromJson(kv.Value);
                }
            }
        }

        internal static SharedPreferences Get(string name)
        {
            lock (open)
            {
                string key = StandIn.Host.Home + "|" + name;
                if (!open.TryGetValue(key, out SharedPreferences p))
                {
                    open[key] = p = new SharedPreferences(name);
                }
                return p;
            }
        }

        static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Array: return e.EnumerateArray().Select(x => x.GetString()).ToList();
                case JsonValueKind.Object:
                    {
                        string type = e.GetProperty("t").GetString();
                        JsonElement v = e.GetProperty("v");
                        return type == "int" ? v.GetInt32() : type == "long" ? v.GetInt64() : (object)(float)v.GetDouble();
                    }
            }
            return null;
        }

        static object ToJson(object v) =>
            v is int i ? new { t = "int", v = (object)i } : v is long l ? new { t = "long", v = (object)l } : v is float f ? new { t = "float", v = (object)f } : v;

        public IDictionary<string, object> All
        {
            get
            {
                lock (map)
                {
                    return new Dictionary<string, object>(map);
                }
            }
        }

        /// <summary>
        /// A stored value of another type yields the default here, whereas Android's getters throw
        /// ClassCastException on a type mismatch.
        /// </summary>
        T Get<T>(string key, T def)
        {
            lock (map)
            {
                return map.TryGetValue(key, out object v) && v is T t ? t : def;
            }
        }

        public bool Contains(string key)
        {
            lock (map)
            {
                return map.ContainsKey(key);
            }
        }

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        /// <summary>
        /// String sets are stored as lists, so duplicates passed to PutStringSet are kept, unlike
        /// Android's Set.
        /// </summary>
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get<List<string>>(key, null) ?? defValues;
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            internal Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            /// <summary>
            /// Apply writes the file synchronously under the lock, like Commit. Android's apply
            /// updates memory at once but writes to disk asynchronously.
            /// </summary>
            public void Apply() => Commit();

            public bool Commit()
            {
                lock (owner.map)
                {
                    if (clear)
                    {
                        owner.map.Clear();
                    }
                    foreach (var kv in changes)
                    {
                        if (kv.Value == null)
                        {
                            owner.map.Remove(kv.Key);
                        }
                        else
                        {
                            owner.map[kv.Key] = kv.Value;
                        }
                    }
                    var json = owner.map.ToDictionary(kv => kv.Key, kv => ToJson(kv.Value));
                    System.IO.File.WriteAllText(owner.file, JsonSerializer.Serialize(json));
                }
                // Commit returns true even if nothing changed. If writing the file fails, the
                // exception propagates instead of Android's false result.
                return true;
            }
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            StandIn.Contacts.Query(uri, projection, selection, selectionArgs, sortOrder);
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File dir, string name) : this(System.IO.Path.Combine(dir.Path, name))
        {
        }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
        public override string ToString() => Path;
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }
        int Position { get; }
        string[] GetColumnNames();
        void Close();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetColumnName(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        string GetString(int columnIndex);
        bool IsNull(int columnIndex);
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        bool IsAfterLast { get; }
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        internal void Add(object[] values) => rows.Add(values);

        public int Count => rows.Count;
        public int Position => position;
        public bool IsAfterLast => position >= rows.Count;
        public string[] GetColumnNames() => columns;

        /// <summary>
        /// Close does nothing, so reads after Close still succeed.
        /// </summary>
        public void Close()
        {
        }

        public int GetColumnIndex(string columnName) => System.Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = GetColumnIndex(columnName);
            return i >= 0 ? i : throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
        }

        public string GetColumnName(int columnIndex) => columns[columnIndex];
        /// <summary>
        /// Reading while the position is before the first row or after the last throws
        /// ArgumentOutOfRangeException from the list, not Android's
        /// CursorIndexOutOfBoundsException.
        /// </summary>
        object Cell(int columnIndex) => rows[position][columnIndex];
        public int GetInt(int columnIndex) => Convert.ToInt32(Cell(columnIndex) ?? 0);
        public long GetLong(int columnIndex) => Convert.ToInt64(Cell(columnIndex) ?? 0);
        public string GetString(int columnIndex) => Cell(columnIndex) == null ? null : Convert.ToString(Cell(columnIndex), System.Globalization.CultureInfo.InvariantCulture);
        public bool IsNull(int columnIndex) => Cell(columnIndex) == null;
        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToNext() => MoveToPosition(position + 1);

        public bool MoveToPosition(int p)
        {
            position = Math.Max(-1, Math.Min(p, rows.Count));
            return position >= 0 && position < rows.Count;
        }
    }
}

namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class Contacts
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/contacts");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
            }
        }

        public static class Profile
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/profile");
        }

        public static class Data
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data");
        }

        public static class DataColumns
        {
            public const string Mimetype = "mimetype";
            public const string Data4 = "data4";
            public const string Data7 = "data7";
            public const string Data10 = "data10";
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public const string Number = "data1";
                public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data/phones");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Mimetype = "mimetype";
                    public const string DisplayName = "display_name";
                    public const string Id = "_id";
                    public const string Data = "data1";
                }
            }

            public static class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";
                public const string Address = "data1";
                public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data/emails");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Mimetype = "mimetype";
                    public const string Data = "data1";
                    public const string DisplayName = "display_name";
                }
            }
        }
    }
}

namespace StandIn
{
    public sealed class Contact
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string[] Phones { get; set; } = new string[0];
        public string[] Emails { get; set; } = new string[0];
        public string Street { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }

    public static class Contacts
    {
        public static List<Contact> List { get; } = new List<Contact>();
        public static string Owner { get; set; }

        sealed class Book
        {
            public string Owner { get; set; }
            public List<Contact> Contacts { get; set; }
        }

        static readonly string[] DataColumns = { "_id", "contact_id", "display_name", "mimetype", "data1", "data2", "data4", "data7", "data10" };
        static readonly string[] ContactColumns = { "_id", "display_name", "has_phone_number", "lookup" };

        public static void Load(string jsonFile)
        {
            var book = JsonSerializer.Deserialize<Book>(System.IO.File.ReadAllText(jsonFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            List.Clear();
            List.AddRange(book.Contacts ?? new List<Contact>());
            Owner = book.Owner;
        }

        static IEnumerable<object[]> DataRows()
        {
            int id = 1;
            foreach (Contact c in List)
            {
                foreach (string p in c.Phones ?? new string[0])
                {
                    yield return new object[] { id++, c.Id, c.Name, "vnd.android.cursor.item/phone_v2", p, 2, null, null, null };
                }
                foreach (string e in c.Emails ?? new string[0])
                {
                    yield return new object[] { id++, c.Id, c.Name, "vnd.android.cursor.item/email_v2", e, 1, null, null, null };
                }
                if (c.Street != null || c.City != null || c.Country != null)
                {
                    string formatted = string.Join(", ", new[] { c.Street, c.City, c.Country }.Where(x => !string.IsNullOrEmpty(x)));
                    yield return new object[] { id++, c.Id, c.Name, "vnd.android.cursor.item/postal-address_v2", formatted, 1, c.Street, c.City, c.Country };
                }
                yield return new object[] { id++, c.Id, c.Name, "vnd.android.cursor.item/name", c.Name, null, null, null, null };
            }
        }

        /// <summary>
        /// Rows come from the in-memory contact list, not a real provider. The READ_CONTACTS check
        /// uses the host manifest list rather than a runtime grant. sortOrder is ignored, so rows
        /// keep list order, and a URI under none of the three contacts prefixes returns null.
        /// </summary>
        internal static ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] args, string sortOrder)
        {
            if (!StandIn.Host.ManifestPermissions.Contains(Android.Manifest.Permission.ReadContacts))
            {
                throw new Java.Lang.SecurityException("Permission Denial: reading com.android.contacts requires android.permission.READ_CONTACTS");
            }
            string u = uri.ToString();
            string[] columns;
            IEnumerable<object[]> rows;
            if (u.StartsWith("content://com.android.contacts/profile", StringComparison.Ordinal))
            {
                columns = ContactColumns;
                rows = Owner == null ? new object[0][] : new[] { new object[] { 1, Owner, 0, "profile" } };
            }
            else if (u.StartsWith("content://com.android.contacts/contacts", StringComparison.Ordinal))
            {
                columns = ContactColumns;
                // For a path such as contacts/5, only rows whose id is 5 are kept. Data rows get
                // sequential ids starting at 1 on each query, assigned in list order.
                rows = List.Select(c => new object[] { c.Id, c.Name, (c.Phones?.Length ?? 0) > 0 ? 1 : 0, "lookup" + c.Id });
                string rest = u.Substring("content://com.android.contacts/contacts".Length).Trim('/');
                if (rest.Length > 0 && int.TryParse(rest.Split('/')[0], out int one))
                {
                    rows = rows.Where(r => (int)r[0] == one);
                }
            }
            else if (u.StartsWith("content://com.android.contacts/data", StringComparison.Ordinal))
            {
                columns = DataColumns;
                rows = DataRows();
                if (u.EndsWith("/phones", StringComparison.Ordinal))
                {
                    rows = rows.Where(r => (string)r[3] == "vnd.android.cursor.item/phone_v2");
                }
                else if (u.EndsWith("/emails", StringComparison.Ordinal))
                {
                    rows = rows.Where(r => (string)r[3] == "vnd.android.cursor.item/email_v2");
                }
            }
            else
            {
                return null;
            }
            rows = Filter(columns, rows, selection, args).ToList();
            string[] outColumns = projection ?? columns;
            var cursor = new MatrixCursor(outColumns);
            foreach (object[] r in rows)
            {
                cursor.Add(outColumns.Select(c =>
                {
                    int i = System.Array.IndexOf(columns, c);
                    return i < 0 ? throw new Java.Lang.IllegalArgumentException("Invalid column " + c) : r[i];
                }).ToArray());
            }
            return cursor;
        }

        /// <summary>
        /// Unlike SQLite, only clauses of the form column op value are accepted, joined by AND;
        /// anything else throws IllegalArgumentException. Ops are =, !=, &lt;&gt; or LIKE, and the
        /// value is ?, a quoted literal or digits. For example, "mimetype = ? AND display_name LIKE
        /// 'a%'" with one argument keeps rows whose mimetype equals that argument and whose name
        /// starts with a or A. Comparisons are done on Convert.ToString text.
        /// </summary>
        static IEnumerable<object[]> Filter(string[] columns, IEnumerable<object[]> rows, string selection, string[] args)
        {
            if (string.IsNullOrWhiteSpace(selection))
            {
                return rows;
            }
            int next = 0;
            var tests = new List<Func<object[], bool>>();
            foreach (string clause in Regex.Split(selection, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                Match m = Regex.Match(clause.Trim().Trim('(', ')'), @"^(\w+)\s*(=|like|LIKE|!=|<>)\s*(\?|'[^']*'|\d+)$");
                if (!m.Success)
                {
                    throw new Java.Lang.IllegalArgumentException("Unsupported selection: " + clause);
                }
                int col = System.Array.IndexOf(columns, m.Groups[1].Value);
                if (col < 0)
                {
                    throw new Java.Lang.IllegalArgumentException("no such column: " + m.Groups[1].Value);
                }
                // Each ? takes the next entry of args in order. Too few args throws
                // IndexOutOfRangeException.
                string value = m.Groups[3].Value == "?" ? args[next++] : m.Groups[3].Value.Trim('\'');
                string op = m.Groups[2].Value.ToLowerInvariant();
                if (op == "like")
                {
                    // LIKE becomes an anchored, case-insensitive regex in which % matches any run
                    // and _ matches one character. A null cell never matches.
                    var re = new Regex("^" + Regex.Escape(value).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    tests.Add(r => r[col] != null && re.IsMatch(Convert.ToString(r[col])));
                }
                else
                {
                    bool equal = op == "=";
                    tests.Add(r => (Convert.ToString(r[col]) == value) == equal);
                }
            }
            return rows.Where(r => tests.All(t => t(r)));
        }
    }
}

namespace Java.Lang
{
    public class SecurityException : RuntimeException
    {
        public SecurityException(string message) : base(message)
        {
        }
    }
}
