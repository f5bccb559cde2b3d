// The console phone: prints what a window shows as an indented tree of its visible views.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace StandIn.Device
{
    static class Screen
    {
        static readonly Dictionary<int, string> SystemNames = new Dictionary<int, string>
        {
            [Android.Resource.Id.Button1] = "android:button1",
            [Android.Resource.Id.Button2] = "android:button2",
            [Android.Resource.Id.Button3] = "android:button3",
            [Android.Resource.Id.Title] = "android:title",
            [Android.Resource.Id.Message] = "android:message",
            [Android.Resource.Id.Text1] = "android:text1"
        };

        internal static string IdName(int id)
        {
            if (id == View.NoId || id == 0)
            {
                return null;
            }
            if (SystemNames.TryGetValue(id, out string s))
            {
                return s;
            }
            return ResourceTable.IdName(id) ?? id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A view counts as hidden here when its alpha is zero or it is translated by at least its
        /// own size. Android's View.isShown looks only at the visibility of the view and its
        /// ancestors and ignores alpha and translation.
        /// </summary>
        internal static bool Visible(View v)
        {
            if (v.Visibility != ViewStates.Visible || v.Alpha <= 0)
            {
                return false;
            }
            if (v.Parent is View p && !(v is DecorView))
            {
                int w = Math.Max(1, v.Width), h = Math.Max(1, v.Height);
                if (Math.Abs(v.TranslationX) >= w || v.TranslationY >= h)
                {
                    return false;
                }
            }
            return true;
        }

        internal static string Title(Window w)
        {
            string kind = w.Kind;
            string name = kind == "activity" ? w.Owner?.GetType().Name : DialogName(w);
            return "[" + kind + (name != null ? " " + name : string.Empty) + (w.Title != null && kind != "activity" ? " \"" + w.Title + "\"" : string.Empty) + "]";
        }

        static string DialogName(Window w)
        {
            var fm = (w.Owner as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager;
            return fm?.Fragments.OfType<AndroidX.Fragment.App.DialogFragment>().FirstOrDefault(f => f.Dialog?.Window == w)?.GetType().Name;
        }

        internal static string Print(Window w)
        {
            var sb = new StringBuilder();
            sb.AppendLine(Title(w));
            View content = ((ViewGroup)w.DecorView).GetChildAt(0);
            if (content is ViewGroup g)
            {
                foreach (View c in g.Children)
                {
                    Node(sb, c, 1);
                }
            }
            return sb.ToString();
        }

        internal static void Node(StringBuilder sb, View v, int depth)
        {
            if (!Visible(v))
            {
                return;
            }
            string line = Describe(v);
            bool anonymousGroup = v is ViewGroup && line == null;
            if (!anonymousGroup)
            {
                sb.Append(new string(' ', depth * 2)).AppendLine(line ?? v.GetType().Name);
            }
            int inner = anonymousGroup ? depth : depth + 1;
            if (v is AbsListView list)
            {
                Rows(sb, list, inner);
                return;
            }
            if (v is NumberPicker || v is TimePicker || v is DatePicker)
            {
                return;
            }
            if (v is ViewGroup g)
            {
                foreach (View c in g.Children.ToList())
                {
                    Node(sb, c, inner);
                }
            }
        }

        static void Rows(StringBuilder sb, AbsListView list, int depth)
        {
            IReadOnlyList<View> rows = list.LayoutRows();
            int headers = list.Headers.Count;
            int footers = list.Footers.Count;
            for (int i = 0; i < rows.Count; i++)
            {
                string label = i < headers ? "header" : i >= rows.Count - footers ? "footer" : "row " + (i - headers);
                if (list.IsItemChecked(i))
                {
                    label += " [checked]";
                }
                if (!Visible(rows[i]))
                {
                    continue;
                }
                sb.Append(new string(' ', depth * 2)).Append("- ").AppendLine(label);
                string own = Describe(rows[i]);
                if (own != null && !(rows[i] is ViewGroup))
                {
                    sb.Append(new string(' ', (depth + 1) * 2)).AppendLine(own);
                }
                else if (rows[i] is ViewGroup g)
                {
                    foreach (View c in g.Children.ToList())
                    {
                        Node(sb, c, depth + 1);
                    }
                }
            }
        }

        static string Quote(string s) => "\"" + (s ?? string.Empty).Replace("\n", "\\n") + "\"";

        internal static string Describe(View v)
        {
            string id = IdName(v.Id);
            var parts = new List<string>();
            switch (v)
            {
                case CompoundButton cb:
                    parts.Add(cb.Checked ? "[x]" : "[ ]");
                    if (cb.Text.Length > 0)
                    {
                        parts.Add(Quote(cb.Text));
                    }
                    break;
                case EditText et:
                    parts.Add(Quote(et.Text));
                    if (et.Text.Length == 0 && !string.IsNullOrEmpty(et.Hint))
                    {
                        parts.Add("hint=" + Quote(et.Hint));
                    }
                    if (et.IsFocused)
                    {
                        parts.Add("[focused]");
                    }
                    break;
                case TextView tv:
                    if (tv.Text.Length > 0 || id == null)
                    {
                        parts.Add(Quote(tv.Text));
                    }
                    if ((tv.PaintFlags & Android.Graphics.PaintFlags.StrikeThruText) != 0)
                    {
                        parts.Add("[struck]");
                    }
                    if (tv.TextColor is Android.Graphics.Color c && c.ToArgb() != Android.Graphics.Color.Black.ToArgb())
                    {
                        parts.Add("color=" + ColorName(c));
                    }
                    break;
                case ImageView iv:
                    if (iv.ImageName != null)
                    {
                        parts.Add("img=" + iv.ImageName);
                    }
                    break;
                case NumberPicker np:
                    parts.Add(Quote(np.DisplayText));
                    break;
                case TimePicker tp:
                    parts.Add(Quote(string.Join(":", ((ViewGroup)tp.GetChildAt(0)).Children.OfType<NumberPicker>().Select(n => n.DisplayText.PadLeft(2, '0')))));
                    break;
                case DatePicker dp:
                    parts.Add(Quote(dp.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    break;
            }
            if (v.Background is Android.Graphics.Drawables.ColorDrawable bg && bg.ResourceName == null)
            {
                parts.Add("bg=" + ColorName(bg.Color));
            }
            if (!v.Enabled)
            {
                parts.Add("[disabled]");
            }
            if (v.Selected || v.Activated)
            {
                parts.Add("[selected]");
            }
            bool plainGroup = v is ViewGroup && !(v is AdapterView) && !(v is NumberPicker || v is TimePicker || v is DatePicker) && v.GetType().Assembly == typeof(View).Assembly;
            if (id == null && parts.Count == 0 && (plainGroup || v.GetType() == typeof(View)))
            {
                return null;
            }
            string head = v.GetType().Name + (id != null ? " #" + id : string.Empty);
            return parts.Count == 0 ? head : head + " " + string.Join(" ", parts);
        }

        static string ColorName(Android.Graphics.Color c) => ResourceTable.ColorName(c) ?? "#" + c.ToArgb().ToString("X8", CultureInfo.InvariantCulture);

        internal static IEnumerable<View> VisibleViews(View root)
        {
            if (!Visible(root))
            {
                yield break;
            }
            yield return root;
            if (root is AbsListView list)
            {
                list.LayoutRows();
            }
            if (root is ViewGroup g)
            {
                foreach (View c in g.Children.ToList())
                {
                    foreach (View d in VisibleViews(c))
                    {
                        yield return d;
                    }
                }
            }
        }
    }
}
