// Stand-in for the Android platform (Mono.Android): Android.Runtime, Android.OS (one main looper in virtual time, Bundle, Handler).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        nint Handle { get; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty body; in Mono.Android this call updates the app's resource ID values.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public static class Build
    {
        /// <summary>
        /// Model and version values are fixed here, whereas on a device they come from the system.
        /// </summary>
        public static string Model => "StandIn Phone";

        public static class VERSION
        {
            public static string Sdk => "33";
            public static string Release => "13";
        }
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public sealed class Looper : Java.Lang.Object
    {
        sealed class Message
        {
            public long Due;
            public long Seq;
            public Action Action;
            public object Token;
        }

        readonly List<Message> queue = new List<Message>();
        long seq;
        internal static int MainThreadId = Thread.CurrentThread.ManagedThreadId;

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>
        /// Virtual clock: Now moves only when RunOne takes a due message, never with real time, and
        /// SystemClock reads it instead of real uptime.
        /// </summary>
        internal long Now { get; private set; }
        internal static bool OnMainThread => System.Threading.Thread.CurrentThread.ManagedThreadId == MainThreadId;

        internal void Post(Action action, long delay, object token = null)
        {
            lock (queue)
            {
                var m = new Message { Due = Now + Math.Max(0, delay), Seq = seq++, Action = action, Token = token };
                int i = queue.Count;
                while (i > 0 && (queue[i - 1].Due > m.Due))
                {
                    i--;
                }
                queue.Insert(i, m);
                Monitor.PulseAll(queue);
            }
        }

        internal void Remove(object token)
        {
            lock (queue)
            {
                queue.RemoveAll(m => m.Token != null && Equals(m.Token, token));
            }
        }

        internal bool RunOne(long horizon)
        {
            Message m;
            lock (queue)
            {
                if (queue.Count == 0 || queue[0].Due > Now + horizon)
                {
                    return false;
                }
                m = queue[0];
                queue.RemoveAt(0);
                if (m.Due > Now)
                {
                    Now = m.Due;
                }
            }
            m.Action();
            return true;
        }

        internal long Posted => Interlocked.Read(ref seq);

        internal void WaitForPost(long since, int milliseconds)
        {
            lock (queue)
            {
                if (seq == since)
                {
                    Monitor.Wait(queue, milliseconds);
                }
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            this.looper = looper ?? Looper.MainLooper;
        }

        public Looper Looper => looper;
        public bool Post(Action action) => PostDelayed(action, 0);
        public bool Post(Java.Lang.IRunnable r) => PostDelayed(r.Run, 0, r);

        public bool PostDelayed(Action action, long delayMillis) => PostDelayed(action, delayMillis, action);
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis, r);

        bool PostDelayed(Action action, long delay, object token)
        {
            looper.Post(action, delay, token);
            // Always reports success, whereas Android returns false when the looper is quitting.
            return true;
        }

        public void RemoveCallbacks(Action action) => looper.Remove(action);
        public void RemoveCallbacks(Java.Lang.IRunnable r) => looper.Remove(r);
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => Looper.MainLooper.Now;
        public static long ElapsedRealtime() => Looper.MainLooper.Now;
    }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
            {
                foreach (var kv in other.map)
                {
                    map[kv.Key] = kv.Value;
                }
            }
        }

        public bool IsEmpty => map.Count == 0;
        public int Size() => map.Count;
        public ICollection<string> KeySet() => map.Keys;
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();

        internal object Get(string key) => map.TryGetValue(key, out object v) ? v : null;
        internal void Put(string key, object value) => map[key] = value;

        T Get<T>(string key, T def) => map.TryGetValue(key, out object v) && v is T t ? t : def;

        public void PutInt(string key, int value) => map[key] = value;
        public void PutLong(string key, long value) => map[key] = value;
        public void PutString(string key, string value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutFloat(string key, float value) => map[key] = value;
        public void PutBundle(string key, Bundle value) => map[key] = value;

        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public double GetDouble(string key) => Get(key, 0d);
        public float GetFloat(string key) => Get(key, 0f);
        public Bundle GetBundle(string key) => Get<Bundle>(key, null);
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
    }
}

