// Stand-in for the Android platform (Mono.Android): Android.Content.Res. Names and ids come from the app's Resource class, values from Resources/values/*.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0, Portrait = 1, Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
        }

        public Configuration(Configuration other)
        {
            Orientation = other.Orientation;
            Locale = other.Locale;
        }

        /// <summary>
        /// A new Configuration starts in portrait here, while on Android a fresh Configuration has
        /// its orientation undefined.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", fileName));

        public string[] List(string path)
        {
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", path);
            return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(System.IO.Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray() : new string[0];
        }
    }

    public class TypedArray : Java.Lang.Object
    {
        readonly string[] items;

        internal TypedArray(string[] items)
        {
            this.items = items;
        }

        public int Length() => items.Length;
        public int GetResourceId(int index, int defValue) => index < items.Length ? ResourceTable.Reference(items[index]) ?? defValue : defValue;
        public string GetString(int index) => index < items.Length ? ResourceTable.Text(items[index]) : null;
        /// <summary>
        /// Recycle does nothing in this stub, so the array keeps answering afterwards, while on
        /// Android a recycled TypedArray must not be used again.
        /// </summary>
        public void Recycle()
        {
        }
    }

    public class Resources : Java.Lang.Object
    {
        static Resources app;
        static readonly Resources system = new Resources(true);
        readonly bool isSystem;

        Resources(bool isSystem)
        {
            this.isSystem = isSystem;
        }

        internal static Resources App => app ?? (app = new Resources(false));
        public static Resources System => system;

        public Configuration Configuration { get; } = new Configuration();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Any name asked for under the android package gets an id here, made up on first
            // request, while on Android an unknown name gives 0.
            if (isSystem || defPackage == "android")
            {
                return ResourceTable.SystemId(defType + "/" + name);
            }
            return ResourceTable.Find(defType, name) ?? 0;
        }

        public string GetString(int id) => ResourceTable.Text(ResourceTable.Value("string", id));
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => JavaFormat.Format(GetString(id), formatArgs);
        public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));
        public string[] GetStringArray(int id) => ResourceTable.Items("array", id).Select(ResourceTable.Text).ToArray();
        public int[] GetIntArray(int id) => ResourceTable.Items("array", id).Select(x => int.Parse(ResourceTable.Text(x), CultureInfo.InvariantCulture)).ToArray();
        public TypedArray ObtainTypedArray(int id) => new TypedArray(ResourceTable.Items("array", id));
        public int GetInteger(int id) => int.Parse(ResourceTable.Text(ResourceTable.Value("integer", id)), CultureInfo.InvariantCulture);
        public bool GetBoolean(int id) => ResourceTable.Text(ResourceTable.Value("bool", id)) == "true";
        public float GetDimension(int id) => ResourceTable.Dimension(ResourceTable.Value("dimen", id));
        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);
        public Color GetColor(int id) => ResourceTable.ColorOf(ResourceTable.Value("color", id));
        /// <summary>
        /// The theme is ignored here, unlike Android, which uses it to resolve theme attributes
        /// inside the color.
        /// </summary>
        public Color GetColor(int id, Theme theme) => GetColor(id);
        /// <summary>
        /// Every drawable comes back as a ColorDrawable that carries only the resource name, not
        /// the image or shape Android would load.
        /// </summary>
        public Drawable GetDrawable(int id) => ResourceTable.DrawableOf(id);
        public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Android.Util.AndroidRuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    static class JavaFormat
    {
        static readonly Regex Spec = new Regex(@"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sSdfxXcbn%])");

        internal static string Format(string format, object[] args)
        {
            if (format == null)
            {
                return null;
            }
            int next = 0;
            return Spec.Replace(format, m =>
            {
                char conv = m.Groups[5].Value[0];
                if (conv == '%')
                {
                    return "%";
                }
                if (conv == 'n')
                {
                    return "\n";
                }
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                // An index past the given arguments yields null here instead of the
                // MissingFormatArgumentException that Java's formatter throws.
                object arg = args != null && index < args.Length ? args[index] : null;
                if (arg is Java.Lang.Object jo)
                {
                    arg = jo.Value;
                }
                string flags = m.Groups[2].Value;
                string text;
                switch (conv)
                {
                    case 'd':
                        // A null argument formats as 0 here, while Java's %d writes "null".
                        text = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(flags.Contains(',') ? "#,0" : "0", CultureInfo.InvariantCulture);
                        break;
                    case 'f':
                        int digits = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 6;
                        text = Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + digits, CultureInfo.InvariantCulture);
                        break;
                    case 'x':
                    case 'X':
                        text = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(conv.ToString(), CultureInfo.InvariantCulture);
                        break;
                    case 'b':
                        text = arg is bool b ? (b ? "true" : "false") : (arg != null ? "true" : "false");
                        break;
                    default:
                        text = arg == null ? "null" : Convert.ToString(arg, CultureInfo.InvariantCulture);
                        if (conv == 'S')
                        {
                            text = text.ToUpperInvariant();
                        }
                        break;
                }
                if (m.Groups[3].Success)
                {
                    int width = int.Parse(m.Groups[3].Value);
                    text = flags.Contains('-') ? text.PadRight(width) : text.PadLeft(width, flags.Contains('0') ? '0' : ' ');
                }
                return text;
            });
        }
    }

    static class ResourceTable
    {
        static readonly Dictionary<string, string> ClassOfKind = new Dictionary<string, string>
        {
            ["string"] = "String", ["id"] = "Id", ["layout"] = "Layout", ["drawable"] = "Drawable", ["mipmap"] = "Mipmap",
            ["array"] = "Array", ["color"] = "Color", ["dimen"] = "Dimension", ["integer"] = "Integer", ["bool"] = "Boolean",
            ["style"] = "Style", ["menu"] = "Menu", ["anim"] = "Animation", ["animator"] = "Animator", ["xml"] = "Xml",
            ["attr"] = "Attribute", ["raw"] = "Raw", ["plurals"] = "Plurals", ["font"] = "Font"
        };
        static readonly Dictionary<string, int> systemIds = new Dictionary<string, int>();
        static Dictionary<string, int> byName;
        static Dictionary<int, string> byId;
        static Dictionary<string, object> values;
        static readonly object gate = new object();

        internal static Assembly AppAssembly;
        internal static string Root => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        static void Load()
        {
            lock (gate)
            {
                if (byName != null)
                {
                    return;
                }
                var names = new Dictionary<string, int>();
                var ids = new Dictionary<int, string>();
                Type resource = FindResourceClass();
                if (resource != null)
                {
                    foreach (var kv in ClassOfKind)
                    {
                        Type nested = resource.GetNestedType(kv.Value);
                        if (nested == null)
                        {
                            continue;
                        }
                        foreach (FieldInfo f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (f.FieldType == typeof(int))
                            {
                                int id = (int)f.GetValue(null);
                                names[kv.Key + "/" + f.Name] = id;
                                if (!ids.ContainsKey(id) || kv.Key == "id")
                                {
                                    ids[id] = kv.Key + "/" + f.Name;
                                }
                            }
                        }
                    }
                }
                values = LoadValues();
                byId = ids;
                byName = names;
            }
        }

        static Type FindResourceClass()
        {
            var assemblies = AppAssembly != null ? new[] { AppAssembly } : AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                Type t;
                try
                {
                    t = a.GetTypes().FirstOrDefault(x => x.Name == "Resource" && x.GetNestedType("Layout") != null && x.GetNestedType("Id") != null);
                }
                catch (ReflectionTypeLoadException)
                {
                    continue;
                }
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        static Dictionary<string, object> LoadValues()
        {
            var result = new Dictionary<string, object>();
            string dir = System.IO.Path.Combine(Root, "values");
            if (!Directory.Exists(dir))
            {
                return result;
            }
            foreach (string file in Directory.GetFiles(dir, "*.xml").OrderBy(x => x, StringComparer.Ordinal))
            {
                foreach (XElement e in XDocument.Load(file).Root.Elements())
                {
                    string name = (string)e.Attribute("name");
                    if (name == null)
                    {
                        continue;
                    }
                    name = name.Replace('.', '_');
                    switch (e.Name.LocalName)
                    {
                        case "string-array":
                        case "integer-array":
                        case "array":
                            result["array/" + name] = e.Elements("item").Select(Raw).ToArray();
                            break;
                        case "item":
                            result[((string)e.Attribute("type") ?? "id") + "/" + name] = Raw(e);
                            break;
                        case "dimen":
                        case "color":
                        case "integer":
                        case "bool":
                        case "string":
                            result[e.Name.LocalName + "/" + name] = Raw(e);
                            break;
                        case "plurals":
                            result["plurals/" + name] = e.Elements("item").Select(Raw).LastOrDefault();
                            break;
                    }
                }
            }
            return result;
        }

        static string Raw(XElement e)
        {
            return string.Concat(e.Nodes().Select(n => n is XText t ? t.Value : n.ToString()));
        }

        internal static string Unescape(string s)
        {
            if (s == null)
            {
                return null;
            }
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
            {
                s = s.Substring(1, s.Length - 2);
            }
            else
            {
                s = Regex.Replace(s, @"\s+", " ");
            }
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        internal static int? Find(string kind, string name)
        {
            Load();
            return byName.TryGetValue(kind + "/" + name.Replace('.', '_'), out int id) ? id : null;
        }

        internal static int FindOrThrow(string kind, string name) => Find(kind, name) ?? throw new Resources.NotFoundException("Resource " + kind + "/" + name + " is not in the app's Resource class");

        internal static string NameOf(int id)
        {
            Load();
            return byId.TryGetValue(id, out string name) ? name : null;
        }

        internal static string NameOf(string kind, int id)
        {
            Load();
            string prefix = kind + "/";
            return byName.FirstOrDefault(kv => kv.Value == id && kv.Key.StartsWith(prefix, StringComparison.Ordinal)).Key?.Substring(prefix.Length);
        }

        internal static string IdName(int id) => id == 0 || id == Android.Views.View.NoId ? null : NameOf("id", id);

        internal static object Get(string kind, int id)
        {
            string name = NameOf(kind, id);
            if (name == null)
            {
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + kind + ")");
            }
            return values.TryGetValue(kind + "/" + name, out object v) ? v : throw new Resources.NotFoundException(kind + "/" + name + " has no value in Resources/values");
        }

        internal static string Value(string kind, int id) => (string)Get(kind, id);
        internal static string[] Items(string kind, int id) => (string[])Get(kind, id);

        internal static string Text(string raw)
        {
            raw = raw?.Trim();
            if (raw != null && raw.StartsWith("@", StringComparison.Ordinal) && raw.Contains('/'))
            {
                string[] parts = raw.TrimStart('@', '+').Split('/');
                Load();
                return values.TryGetValue(parts[0] + "/" + parts[1].Replace('.', '_'), out object v) ? Text(v as string) : raw;
            }
            return Unescape(raw);
        }

        internal static int? Reference(string raw)
        {
            raw = raw?.Trim();
            if (raw == null || !raw.StartsWith("@", StringComparison.Ordinal) || !raw.Contains('/'))
            {
                return null;
            }
            string[] parts = raw.TrimStart('@', '+').Split('/');
            if (parts[0].StartsWith("android:", StringComparison.Ordinal))
            {
                return SystemId(parts[0].Substring(8) + "/" + parts[1]);
            }
            return FindOrThrow(parts[0], parts[1]);
        }

        internal static int SystemId(string key)
        {
            lock (systemIds)
            {
                if (!systemIds.TryGetValue(key, out int id))
                {
                    id = 0x01020000 + systemIds.Count + 1;
                    systemIds[key] = id;
                }
                return id;
            }
        }

        internal static float Dimension(string raw)
        {
            raw = Text(raw);
            Match m = Regex.Match(raw ?? string.Empty, @"^(-?[\d.]+)\s*(dp|dip|sp|px|pt|mm|in)?$");
            if (!m.Success)
            {
                return 0;
            }
            float v = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            switch (m.Groups[2].Value)
            {
                case "px": return v;
                case "pt": return v * DisplayMetrics.StandardDpi / 72f;
                case "in": return v * DisplayMetrics.StandardDpi;
                case "mm": return v * DisplayMetrics.StandardDpi / 25.4f;
                default: return v * DisplayMetrics.StandardDensity;
            }
        }

        internal static Color ColorOf(string raw)
        {
            string s = Text(raw).TrimStart('#');
            if (s.Length == 3 || s.Length == 4)
            {
                s = string.Concat(s.Select(c => new string(c, 2)));
            }
            uint argb = uint.Parse(s, NumberStyles.HexNumber);
            if (s.Length == 6)
            {
                argb |= 0xFF000000;
            }
            return new Color((int)argb);
        }

        internal static string ColorName(Color c)
        {
            Load();
            return values.Where(kv => kv.Key.StartsWith("color/", StringComparison.Ordinal) && ColorOf((string)kv.Value).ToArgb() == c.ToArgb()).Select(kv => kv.Key.Substring(6)).FirstOrDefault();
        }

        internal static Drawable DrawableOf(int id)
        {
            string name = NameOf("drawable", id) ?? NameOf("mipmap", id) ?? NameOf("color", id)
                ?? typeof(Android.Resource.Drawable).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
            if (name == null)
            {
                throw new Resources.NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
            }
            return new ColorDrawable { ResourceName = name };
        }

        internal static XElement Xml(string folder, int id)
        {
            string name = NameOf(folder, id) ?? throw new Resources.NotFoundException(folder + " resource ID #0x" + id.ToString("x"));
            string file = System.IO.Path.Combine(Root, folder, name + ".xml");
            if (!File.Exists(file))
            {
                throw new Resources.NotFoundException("File res/" + folder + "/" + name + ".xml is missing");
            }
            return XDocument.Load(file).Root;
        }
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        internal const float StandardDensity = 3f;
        internal const int StandardDpi = 480;

        /// <summary>
        /// Screen size and density are fixed numbers here, not values read from a device.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = StandardDensity;
        public int DensityDpi { get; set; } = StandardDpi;
    }
}
