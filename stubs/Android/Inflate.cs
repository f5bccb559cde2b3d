// Stand-in for the Android platform (Mono.Android): LayoutInflater (reads Resources/layout/*.xml), menus (Resources/menu/*.xml), IAttributeSet.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
        bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
        int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
        string IdAttribute { get; }
    }

    sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly XAttribute[] attributes;

        internal XmlAttributeSet(XElement e)
        {
            attributes = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public int AttributeCount => attributes.Length;
        public string GetAttributeName(int index) => attributes[index].Name.LocalName;
        public string GetAttributeValue(int index) => attributes[index].Value;
        public string GetAttributeValue(string namespaceUri, string name) => attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri || a.Name.NamespaceName.Length == 0))?.Value;
        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) => bool.TryParse(GetAttributeValue(namespaceUri, attribute), out bool b) ? b : defaultValue;
        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) => int.TryParse(GetAttributeValue(namespaceUri, attribute), out int i) ? i : defaultValue;
        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue) => ResourceTable.Reference(GetAttributeValue(namespaceUri, attribute)) ?? defaultValue;
        public string IdAttribute => GetAttributeValue(null, "id");
    }
}

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        protected LayoutInflater(Context context)
        {
            this.context = context;
        }

        public Context Context => context;
        /// <summary>
        /// A null context falls back to the host application in this stub, whereas Android's
        /// LayoutInflater.from dereferences the context and fails on null.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context ?? StandIn.Host.Application);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            XElement xml = ResourceTable.Xml("layout", resource);
            if (xml.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new Android.Views.InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                foreach (XElement child in xml.Elements())
                {
                    Build(child, root);
                }
                return root;
            }
            View view = Create(xml);
            // When root is null this stub still gives the inflated root layout params built from
            // its width and height, whereas Android leaves the root view's layout params unset in
            // that case.
            view.LayoutParameters = LayoutFor(xml, root);
            Children(xml, view);
            if (root != null && attachToRoot)
            {
                root.AddView(view, view.LayoutParameters);
                return root;
            }
            return view;
        }

        void Children(XElement xml, View view)
        {
            foreach (XElement child in xml.Elements())
            {
                if (view is ViewGroup group)
                {
                    Build(child, group);
                }
            }
        }

        void Build(XElement xml, ViewGroup parent)
        {
            string name = xml.Name.LocalName;
            if (name == "include")
            {
                // Only the id of an include tag is applied here; Android also lets the include
                // tag's layout_width and layout_height override those of the included root.
                int layout = ResourceTable.Reference((string)xml.Attribute("layout")) ?? 0;
                View included = Inflate(layout, parent, false);
                ApplyId(xml, included);
                parent.AddView(included, included.LayoutParameters);
                return;
            }
            if (name == "requestFocus")
            {
                // A requestFocus tag is skipped here, whereas Android gives focus to the enclosing
                // view.
                return;
            }
            View view = Create(xml);
            ViewGroup.LayoutParams lp = LayoutFor(xml, parent);
            parent.AddView(view, lp);
            Children(xml, view);
        }

        static string Attr(XElement xml, string name) => (string)xml.Attribute(A + name) ?? (string)xml.Attribute(name);

        ViewGroup.LayoutParams LayoutFor(XElement xml, ViewGroup parent)
        {
            // A missing layout_width or layout_height becomes wrap_content in this stub, whereas
            // Android throws when either is absent on a view inside a parent.
            int w = Size(Attr(xml, "layout_width"));
            int h = Size(Attr(xml, "layout_height"));
            // Only width, height and layout_weight are read here; Android's generateLayoutParams
            // also reads margins, gravity and the other layout_ attributes.
            ViewGroup.LayoutParams lp = parent != null ? parent.DefaultParams() : new ViewGroup.LayoutParams(w, h);
            lp.Width = w;
            lp.Height = h;
            string weight = Attr(xml, "layout_weight");
            if (lp is LinearLayout.LayoutParams ll && weight != null)
            {
                ll.Weight = float.Parse(weight, System.Globalization.CultureInfo.InvariantCulture);
            }
            return lp;
        }

        static int Size(string value)
        {
            switch (value)
            {
                case null:
                case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
                default: return (int)ResourceTable.Dimension(value);
            }
        }

        View Create(XElement xml)
        {
            string name = xml.Name.LocalName;
            if (name == "view")
            {
                name = (string)xml.Attribute("class");
            }
            Type type = ViewType(name);
            var attrs = new XmlAttributeSet(xml);
            View view;
            ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null)
            {
                view = (View)withAttrs.Invoke(new object[] { context, attrs });
            }
            else
            {
                // Unlike Android, which requires the (Context, AttributeSet) constructor and
                // throws InflateException without it, this stub falls back to a (Context)
                // constructor.
                ConstructorInfo plain = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException("Binary XML: " + name + " has no (Context, IAttributeSet) constructor");
                view = (View)plain.Invoke(new object[] { context });
            }
            Apply(xml, view);
            return view;
        }

        static readonly Assembly Platform = typeof(View).Assembly;

        static Type ViewType(string name)
        {
            Type t = null;
            if (name.Contains('.'))
            {
                t = Platform.GetType(name) ?? FindApp(name);
            }
            else
            {
                t = Platform.GetType("Android.Widget." + name) ?? Platform.GetType("Android.Views." + name) ?? Platform.GetType("Android.Webkit." + name);
            }
            if (t == null || !typeof(View).IsAssignableFrom(t))
            {
                throw new InflateException("Binary XML: Error inflating class " + name);
            }
            return t;
        }

        static Type FindApp(string name)
        {
            foreach (Assembly a in new[] { StandIn.Host.App }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(a => a != null).Distinct())
            {
                Type t = a.GetType(name, false, true);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        static void ApplyId(XElement xml, View view)
        {
            string id = Attr(xml, "id");
            if (id != null)
            {
                view.Id = ResourceTable.Reference(id) ?? View.NoId;
            }
        }

        static void Apply(XElement xml, View view)
        {
            ApplyId(xml, view);
            // Only the android: attributes in this switch are applied, after the view is built;
            // any other attribute is ignored, whereas real views read all their attributes in the
            // constructor.
            foreach (XAttribute a in xml.Attributes().Where(x => x.Name.Namespace == A))
            {
                string v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "text":
                        if (view is TextView tv)
                        {
                            tv.Text = ResourceTable.Text(v);
                        }
                        break;
                    case "hint":
                        if (view is TextView th)
                        {
                            th.Hint = ResourceTable.Text(v);
                        }
                        break;
                    case "visibility":
                        view.Visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        break;
                    case "tag":
                        view.Tag = ResourceTable.Text(v);
                        break;
                    case "checked":
                        if (view is CompoundButton cb)
                        {
                            cb.Checked = v == "true";
                        }
                        break;
                    case "enabled":
                        view.Enabled = v != "false";
                        break;
                    case "clickable":
                        view.Clickable = v == "true";
                        break;
                    case "focusable":
                        view.Focusable = v == "true";
                        break;
                    case "choiceMode":
                        if (view is AbsListView lv)
                        {
                            lv.ChoiceMode = v == "multipleChoice" ? ChoiceMode.Multiple : v == "singleChoice" ? ChoiceMode.Single : ChoiceMode.None;
                        }
                        break;
                    case "orientation":
                        if (view is LinearLayout ll)
                        {
                            ll.Orientation = v == "vertical" ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
                        }
                        break;
                    case "maxLength":
                        if (view is TextView tm)
                        {
                            tm.SetFilters(new Android.Text.IInputFilter[] { new Android.Text.InputFilterLengthFilter(int.Parse(v)) });
                        }
                        break;
                    case "inputType":
                        if (view is TextView ti)
                        {
                            ti.InputType = InputTypeOf(v);
                        }
                        break;
                    case "numColumns":
                        if (view is GridView gv && int.TryParse(v, out int n))
                        {
                            gv.SetNumColumns(n);
                        }
                        break;
                    case "timePickerMode":
                        if (view is TimePicker tp)
                        {
                            tp.SpinnerMode = v == "spinner";
                        }
                        break;
                    case "datePickerMode":
                        if (view is DatePicker dp)
                        {
                            dp.SpinnersShown = v == "spinner";
                        }
                        break;
                    case "calendarViewShown":
                        if (view is DatePicker dc)
                        {
                            dc.CalendarViewShown = v == "true";
                        }
                        break;
                }
            }
        }

        static Android.Text.InputTypes InputTypeOf(string v)
        {
            Android.Text.InputTypes t = 0;
            foreach (string part in v.Split('|'))
            {
                switch (part.Trim())
                {
                    case "number": t |= Android.Text.InputTypes.ClassNumber; break;
                    case "numberDecimal": t |= Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal; break;
                    case "phone": t |= Android.Text.InputTypes.ClassPhone; break;
                    case "datetime":
                    case "date":
                    // date and time get only the datetime class here, without the date or time
                    // variation bits that Android adds for them.
                    case "time": t |= Android.Text.InputTypes.ClassDatetime; break;
                    case "none": break;
                    case "textMultiLine": t |= Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagMultiLine; break;
                    case "textEmailAddress": t |= Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress; break;
                    case "textCapSentences": t |= Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapSentences; break;
                    default: t |= Android.Text.InputTypes.ClassText; break;
                }
            }
            return t;
        }
    }

    public class InflateException : Android.Util.AndroidRuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(string title);
        void Clear();
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        bool HasVisibleItems { get; }
        void RemoveItem(int id);
        int Size();
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        ISubMenu SubMenu { get; }
        bool HasSubMenu { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        bool IsCheckable { get; }
        IMenuItem SetTitle(Java.Lang.ICharSequence title);
        IMenuItem SetTitle(int title);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetIcon(int iconRes);
    }

    public static class IMenuItemExtensions
    {
        public static IMenuItem SetTitle(this IMenuItem menuItem, string title) => menuItem.SetTitle(new Java.Lang.String(title));
    }

    class MenuImpl : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();
        readonly Context context;

        internal MenuImpl(Context context)
        {
            this.context = context;
        }

        internal Context Context => context;
        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        /// <summary>
        /// Items are appended in call order and order is only stored, whereas Android's menu
        /// inserts items sorted by their order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(this, itemId, groupId, order, title);
            Items.Add(item);
            return item;
        }

        public ISubMenu AddSubMenu(string title)
        {
            var item = (MenuItemImpl)Add(title);
            item.Sub = new SubMenuImpl(context, item);
            return item.Sub;
        }

        public void Clear() => Items.Clear();
        public IMenuItem FindItem(int id) => Find(id);

        internal MenuItemImpl Find(int id)
        {
            foreach (MenuItemImpl i in Items)
            {
                if (i.ItemId == id)
                {
                    return i;
                }
                MenuItemImpl sub = i.Sub?.Find(id);
                if (sub != null)
                {
                    return sub;
                }
            }
            return null;
        }

        public IMenuItem GetItem(int index) => Items[index];
        public bool HasVisibleItems => Items.Any(i => i.IsVisible);
        /// <summary>
        /// Every item with a matching id is removed here, whereas Android removes only the first
        /// match.
        /// </summary>
        public void RemoveItem(int id) => Items.RemoveAll(i => i.ItemId == id);
        public int Size() => Items.Count;
    }

    sealed class SubMenuImpl : MenuImpl, ISubMenu
    {
        internal SubMenuImpl(Context context, MenuItemImpl item) : base(context)
        {
            Item = item;
        }

        public IMenuItem Item { get; }
    }

    sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        readonly MenuImpl menu;

        internal MenuItemImpl(MenuImpl menu, int id, int group, int order, string title)
        {
            this.menu = menu;
            ItemId = id;
            GroupId = group;
            Order = order;
            Title = title;
            IsVisible = true;
            IsEnabled = true;
        }

        internal string Title;
        internal SubMenuImpl Sub;
        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);
        public ISubMenu SubMenu => Sub;
        public bool HasSubMenu => Sub != null;
        public bool IsVisible { get; private set; }
        public bool IsEnabled { get; private set; }
        public bool IsChecked { get; private set; }
        public bool IsCheckable { get; private set; }

        public IMenuItem SetTitle(Java.Lang.ICharSequence title)
        {
            Title = title?.ToString();
            return this;
        }

        public IMenuItem SetTitle(int title) => SetTitle(new Java.Lang.String(menu.Context.GetString(title)));

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }

        public IMenuItem SetCheckable(bool checkable)
        {
            IsCheckable = checkable;
            return this;
        }

        /// <summary>
        /// The icon resource is ignored in this stub, whereas Android stores it on the item.
        /// </summary>
        public IMenuItem SetIcon(int iconRes) => this;
        public override string ToString() => Title;
    }

    public class MenuInflater : Java.Lang.Object
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu) => Fill(ResourceTable.Xml("menu", menuRes), (MenuImpl)menu);

        void Fill(XElement xml, MenuImpl menu)
        {
            foreach (XElement e in xml.Elements())
            {
                if (e.Name.LocalName == "group")
                {
                    Fill(e, menu);
                    continue;
                }
                if (e.Name.LocalName != "item")
                {
                    continue;
                }
                string id = (string)e.Attribute(A + "id");
                string title = (string)e.Attribute(A + "title");
                // The group id is always 0 and order, checkable and icon attributes are not read
                // here, unlike Android's MenuInflater, which takes them from the item or its
                // enclosing group.
                var item = (MenuItemImpl)menu.Add(0, id == null ? 0 : ResourceTable.Reference(id) ?? 0, 0, title == null ? null : ResourceTable.Text(title));
                if ((string)e.Attribute(A + "visible") == "false")
                {
                    item.SetVisible(false);
                }
                if ((string)e.Attribute(A + "enabled") == "false")
                {
                    item.SetEnabled(false);
                }
                XElement sub = e.Element("menu");
                if (sub != null)
                {
                    item.Sub = new SubMenuImpl(context, item);
                    Fill(sub, item.Sub);
                }
            }
        }
    }
}
