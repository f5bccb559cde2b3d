// Stand-in for the Android platform (Mono.Android): Android.Widget. Plain: views keep what is set, lists ask their adapter for every row.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0, Vertical = 1
    }

    public enum ChoiceMode
    {
        None = 0, Single = 1, Multiple = 2, MultipleModal = 3
    }

    public enum ToastLength
    {
        Short = 0, Long = 1
    }

    public class TextView : View
    {
        string text = string.Empty;
        IInputFilter[] filters = new IInputFilter[0];
        IOnEditorActionListener editorListener;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public string Text
        {
            get => text;
            set => SetTextInternal(Filter(value ?? string.Empty));
        }

        public string Hint { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public float TextSize { get; set; } = 14;
        internal Color? TextColor { get; private set; }
        internal int TextAppearance { get; private set; }
        /// <summary>
        /// Android's LineCount is the number of laid-out lines, wrapping included, and it gives 0
        /// before layout. In this stub it counts only newline-separated pieces and is never below
        /// 1.
        /// </summary>
        public int LineCount => Math.Max(1, text.Split('\n').Length);
        public int MaxLines { get; private set; } = int.MaxValue;

        void SetTextInternal(string value)
        {
            if (text == value)
            {
                return;
            }
            text = value;
        }

        string Filter(string value)
        {
            foreach (IInputFilter f in filters)
            {
                Java.Lang.ICharSequence r = f.FilterFormatted(new Java.Lang.String(value), 0, value.Length, new SpannableStringBuilder(string.Empty), 0, 0);
                if (r != null)
                {
                    value = r.ToString();
                }
            }
            return value;
        }

        internal bool TypeChar(char c)
        {
            string dest = text;
            string source = c.ToString();
            foreach (IInputFilter f in filters)
            {
                Java.Lang.ICharSequence r = f.FilterFormatted(new Java.Lang.String(source), 0, source.Length, new SpannableStringBuilder(dest), dest.Length, dest.Length);
                if (r != null)
                {
                    source = r.ToString();
                }
            }
            if (source.Length == 0)
            {
                return false;
            }
            SetTextInternal(dest + source);
            return true;
        }

        internal void ClearTyped()
        {
            SetTextInternal(string.Empty);
        }

        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetText(string value, BufferType type) => Text = value;
        public void Append(string value) => Text = text + value;
        public IInputFilter[] GetFilters() => filters;
        public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];
        public void SetTextColor(Color color) => TextColor = color;
        public void SetTextAppearance(Context context, int resId) => TextAppearance = resId;
        public void SetTextAppearance(int resId) => TextAppearance = resId;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        /// <summary>
        /// This stub keeps no single-line state, and neither overload changes MaxLines or wrapping.
        /// In Android, SetSingleLine makes the view one line, and SetHorizontallyScrolling below
        /// also changes layout.
        /// </summary>
        public void SetSingleLine(bool singleLine)
        {
        }

        public void SetSingleLine()
        {
        }

        public void SetHorizontallyScrolling(bool whether)
        {
        }

        public void SetOnEditorActionListener(IOnEditorActionListener l) => editorListener = l;

        /// <summary>
        /// After a listener declines, this stub reacts only to Done, by hiding the keyboard.
        /// Android's TextView also moves focus forward on Next and backward on Previous.
        /// </summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            if (editorListener != null && editorListener.OnEditorAction(this, actionCode, null))
            {
                return;
            }
            if (actionCode == ImeAction.Done)
            {
                StandIn.Host.SetKeyboard(false);
            }
        }

        internal override (int w, int h) Natural()
        {
            var b = base.Natural();
            return (b.w, LayoutParameters != null && LayoutParameters.Height > 0 ? b.h : DefaultLeafHeight * Math.Min(LineCount, MaxLines));
        }

        public enum BufferType
        {
            Normal = 0, Spannable = 1, Editable = 2
        }

        public interface IOnEditorActionListener : Android.Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
        }

        public EditText(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        /// <summary>
        /// In this stub, any index is stored, even one past the text length or a negative one.
        /// Android's EditText throws IndexOutOfBoundsException for such indexes.
        /// </summary>
        public void SetSelection(int index)
        {
            SelectionStart = SelectionEnd = index;
        }

        public void SetSelection(int start, int stop)
        {
            SelectionStart = start;
            SelectionEnd = stop;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;
        IOnCheckedChangeListener listener;
        bool broadcasting;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                if (broadcasting)
                {
                    return;
                }
                broadcasting = true;
                try
                {
                    listener?.OnCheckedChanged(this, value);
                    (Parent as RadioGroup)?.ChildChecked(this);
                }
                finally
                {
                    broadcasting = false;
                }
            }
        }

        public virtual void Toggle() => Checked = !Checked;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        /// <summary>
        /// This stub always returns true. Android's CompoundButton returns what the base
        /// PerformClick reports, which is false when no click handler ran.
        /// </summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            return true;
        }

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public Drawable Drawable { get; private set; }
        internal string ImageName => (Drawable as ColorDrawable)?.ResourceName;
        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Resources.GetDrawable(resId);
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        /// <summary>
        /// Both SetColorFilter overloads and ClearColorFilter do nothing in this stub. In Android
        /// they tint the drawn image.
        /// </summary>
        public void SetColorFilter(Color color)
        {
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }

        public void ClearColorFilter()
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs) : this(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        internal override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        internal override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    /// <summary>
    /// This stub accepts any number of children. Android's ScrollView throws IllegalStateException
    /// when a second direct child is added.
    /// </summary>
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override bool Vertical => true;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public Orientation Orientation { get; set; }
        public int DividerPadding { get; set; }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        internal override bool Vertical => Orientation == Orientation.Vertical;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Vertical ? new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        internal override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        internal override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams l)
                {
                    Weight = l.Weight;
                    Gravity = l.Gravity;
                }
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public RadioGroup(Context context, IAttributeSet attrs) : this(context)
        {
        }

        internal void ChildChecked(CompoundButton button)
        {
            if (!button.Checked)
            {
                return;
            }
            foreach (RadioButton r in Children.OfType<RadioButton>().Where(r => r != button))
            {
                r.Checked = false;
            }
        }
    }

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface IWrapperListAdapter : IListAdapter
    {
        IListAdapter WrappedAdapter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public virtual int GetItemViewType(int position) => 0;
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);

        public virtual void NotifyDataSetChanged()
        {
            foreach (var o in observers.ToList())
            {
                o.OnChanged();
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter()
        {
        }

        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => null;
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly List<T> items;

        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, new List<T>())
        {
        }

        /// <summary>
        /// The array is copied into a new list here, so Add and Clear work. In Android, an adapter
        /// built from an array wraps it in a fixed-size list, and Add or Clear then throws
        /// UnsupportedOperationException.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, objects.ToList())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            resource = textViewResourceId;
            items = objects.ToList();
        }

        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public override long GetItemId(int position) => position;
        public void Add(T item)
        {
            items.Add(item);
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// The resource id is not inflated in this stub. It only picks a CheckedTextView for the
        /// single-choice layout and a plain TextView for any other, with the id forced to Text1.
        /// Android inflates the given layout.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var tv = convertView as TextView ?? (resource == Android.Resource.Layout.SimpleListItemSingleChoice ? new CheckedTextView(context) : new TextView(context));
            tv.Id = Android.Resource.Id.Text1;
            tv.Text = Convert.ToString(items[position]);
            return tv;
        }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }
    }

    public class HeaderViewListAdapter : Java.Lang.Object, IWrapperListAdapter
    {
        readonly IList<ListView.FixedViewInfo> headers;
        readonly IList<ListView.FixedViewInfo> footers;
        readonly IListAdapter adapter;

        public HeaderViewListAdapter(IList<ListView.FixedViewInfo> headerViewInfos, IList<ListView.FixedViewInfo> footerViewInfos, IListAdapter adapter)
        {
            headers = headerViewInfos;
            footers = footerViewInfos;
            this.adapter = adapter;
        }

        public IListAdapter WrappedAdapter => adapter;
        int DataCount => adapter?.Count ?? 0;
        public int Count => headers.Count + DataCount + footers.Count;
        public bool HasStableIds => adapter?.HasStableIds ?? false;
        public bool IsEmpty => DataCount == 0;
        public int ViewTypeCount => adapter?.ViewTypeCount ?? 1;
        public bool AreAllItemsEnabled() => adapter?.AreAllItemsEnabled() ?? true;

        public bool IsEnabled(int position)
        {
            if (position < headers.Count)
            {
                return headers[position].IsSelectable;
            }
            int p = position - headers.Count;
            return p < DataCount ? adapter.IsEnabled(p) : footers[p - DataCount].IsSelectable;
        }

        public Java.Lang.Object GetItem(int position)
        {
            if (position < headers.Count)
            {
                return headers[position].Data;
            }
            int p = position - headers.Count;
            return p < DataCount ? adapter.GetItem(p) : footers[p - DataCount].Data;
        }

        public long GetItemId(int position)
        {
            int p = position - headers.Count;
            return p >= 0 && p < DataCount ? adapter.GetItemId(p) : -1;
        }

        public int GetItemViewType(int position)
        {
            int p = position - headers.Count;
            return p >= 0 && p < DataCount ? adapter.GetItemViewType(p) : -2;
        }

        public View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position < headers.Count)
            {
                return headers[position].View;
            }
            int p = position - headers.Count;
            return p < DataCount ? adapter.GetView(p, convertView, parent) : footers[p - DataCount].View;
        }

        public void RegisterDataSetObserver(DataSetObserver observer) => adapter?.RegisterDataSetObserver(observer);
        public void UnregisterDataSetObserver(DataSetObserver observer) => adapter?.UnregisterDataSetObserver(observer);
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public IOnItemClickListener OnItemClickListener { get; set; }
        public IOnItemLongClickListener OnItemLongClickListener { get; set; }
        public int SelectedItemPosition { get; protected set; } = InvalidPosition;
        internal abstract IAdapter RawAdapter { get; }
        public int Count => RawAdapter?.Count ?? 0;
        public long GetItemIdAtPosition(int position) => RawAdapter?.GetItemId(position) ?? -1;

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            if (OnItemClickListener != null)
            {
                OnItemClickListener.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        internal virtual bool PerformItemLongClick(View view, int position, long id)
        {
            bool handled = false;
            if (OnItemLongClickListener != null)
            {
                handled = OnItemLongClickListener.OnItemLongClick(this, view, position, id);
            }
            if (ItemLongClick != null)
            {
                var args = new ItemLongClickEventArgs(true, this, view, position, id);
                ItemLongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
        }

        public interface IOnItemClickListener : Android.Runtime.IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemLongClickListener : Android.Runtime.IJavaObject
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public abstract T Adapter { get; set; }
        internal override IAdapter RawAdapter => Adapter;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IListAdapter adapter;
        HeaderViewListAdapter wrapper;
        readonly Observer observer;
        SparseBooleanArray checkStates;
        readonly Dictionary<int, View> recycled = new Dictionary<int, View>();
        bool layoutPending;
        ChoiceMode choiceMode;
        internal readonly List<ListView.FixedViewInfo> Headers = new List<ListView.FixedViewInfo>();
        internal readonly List<ListView.FixedViewInfo> Footers = new List<ListView.FixedViewInfo>();

        sealed class Observer : DataSetObserver
        {
            readonly AbsListView list;

            internal Observer(AbsListView list)
            {
                this.list = list;
            }

            public override void OnChanged() => list.RequestRows();
        }

        protected AbsListView(Context context) : base(context)
        {
            observer = new Observer(this);
        }

        protected AbsListView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public override IListAdapter Adapter
        {
            get
            {
                if (adapter == null)
                {
                    return null;
                }
                if (Headers.Count + Footers.Count == 0)
                {
                    return adapter;
                }
                return wrapper ?? (wrapper = new HeaderViewListAdapter(Headers, Footers, adapter));
            }
            set
            {
                adapter?.UnregisterDataSetObserver(observer);
                adapter = value;
                wrapper = null;
                recycled.Clear();
                checkStates?.Clear();
                adapter?.RegisterDataSetObserver(observer);
                RequestRows();
            }
        }

        internal IListAdapter DataAdapter => adapter;

        public ChoiceMode ChoiceMode
        {
            get => choiceMode;
            // Each set here replaces the check states with a fresh array, so switching between
            // Single and Multiple drops existing checks. Android keeps its existing check array
            // when the new mode is not None.
            set
            {
                choiceMode = value;
                checkStates = value == ChoiceMode.None ? null : new SparseBooleanArray();
            }
        }

        public SparseBooleanArray CheckedItemPositions => choiceMode == ChoiceMode.None ? null : checkStates;

        public bool IsItemChecked(int position) => checkStates != null && checkStates.Get(position);

        public void SetItemChecked(int position, bool value)
        {
            if (choiceMode == ChoiceMode.None)
            {
                return;
            }
            if (choiceMode == ChoiceMode.Single && value)
            {
                checkStates.Clear();
            }
            checkStates.Put(position, value);
        }

        public override void SetSelection(int position) => SelectedItemPosition = position;
        /// <summary>
        /// This stub does nothing, since it has no scrolling. Android animates the list toward the
        /// position.
        /// </summary>
        public void SmoothScrollToPosition(int position)
        {
        }

        internal void RequestRows()
        {
            if (layoutPending)
            {
                return;
            }
            layoutPending = true;
            Looper.MainLooper.Post(() =>
            {
                if (layoutPending)
                {
                    LayoutRows();
                }
            }, 0);
        }

        internal IReadOnlyList<View> LayoutRows()
        {
            layoutPending = false;
            DetachAll();
            var rows = new List<View>();
            IListAdapter a = Adapter;
            int count = a?.Count ?? 0;
            var used = new HashSet<View>();
            for (int i = 0; i < count; i++)
            {
                // Recycled views here are keyed by row position, and a row is offered only the
                // view it last produced at that index. Android hands a row any scrap view of the
                // same view type.
                recycled.TryGetValue(i, out View convert);
                if (convert != null && (used.Contains(convert) || convert.Parent != null))
                {
                    convert = null;
                }
                View row = a.GetView(i, convert, this);
                if (row == null)
                {
                    continue;
                }
                if (!(i < Headers.Count || i >= count - Footers.Count))
                {
                    recycled[i] = row;
                }
                used.Add(row);
                if (row.Parent is ViewGroup p && p != this)
                {
                    p.RemoveView(row);
                }
                if (row.Parent == null)
                {
                    AddView(row, -1, row.LayoutParameters ?? GenerateDefaultLayoutParams());
                }
                rows.Add(row);
            }
            return rows;
        }

        internal View RowView(int position)
        {
            var rows = LayoutRows();
            return position >= 0 && position < rows.Count ? rows[position] : null;
        }

        void DetachAll()
        {
            foreach (View v in Children.ToList())
            {
                DetachChild(v);
            }
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            if (choiceMode == ChoiceMode.Multiple)
            {
                checkStates.Put(position, !checkStates.Get(position));
            }
            else if (choiceMode == ChoiceMode.Single)
            {
                checkStates.Clear();
                checkStates.Put(position, true);
            }
            return base.PerformItemClick(view, position, id);
        }

        internal override View Find(Func<View, bool> match)
        {
            View v = base.Find(match);
            if (v != null)
            {
                return v;
            }
            foreach (var info in Headers.Concat(Footers))
            {
                v = info.View?.Find(match);
                if (v != null)
                {
                    return v;
                }
            }
            return null;
        }

        internal override bool Vertical => true;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        internal override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        internal override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public int HeaderViewsCount => Headers.Count;

        public void AddHeaderView(View v) => AddHeaderView(v, null, true);

        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable)
        {
            Headers.Add(new FixedViewInfo(this) { View = v, Data = data, IsSelectable = isSelectable });
            RequestRows();
        }

        public void AddFooterView(View v) => AddFooterView(v, null, true);

        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable)
        {
            Footers.Add(new FixedViewInfo(this) { View = v, Data = data, IsSelectable = isSelectable });
            RequestRows();
        }

        public bool RemoveHeaderView(View v) => Remove(Headers, v);
        public bool RemoveFooterView(View v) => Remove(Footers, v);

        bool Remove(List<FixedViewInfo> list, View v)
        {
            int n = list.RemoveAll(i => i.View == v);
            if (n > 0)
            {
                if (v.Parent == this)
                {
                    DetachChild(v);
                }
                RequestRows();
            }
            return n > 0;
        }

        public void SetFooterDividersEnabled(bool footerDividersEnabled)
        {
        }

        public class FixedViewInfo : Java.Lang.Object
        {
            public FixedViewInfo(ListView outerInstance)
            {
            }

            public View View { get; set; }
            public Java.Lang.Object Data { get; set; }
            public bool IsSelectable { get; set; }
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int NumColumns { get; private set; } = 1;
        public void SetNumColumns(int numColumns) => NumColumns = numColumns;
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(text?.ToString());
        /// <summary>
        /// This stub shows nothing on screen. It only reports the text to the host as a "toast: "
        /// event, and Cancel and SetGravity below are empty.
        /// </summary>
        public void Show() => StandIn.Host.Event("toast: " + text);
        public void Cancel()
        {
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        readonly Context context;
        readonly MenuImpl menu;
        IOnMenuItemClickListener listener;
        Window window;

        public PopupMenu(Context context, View anchor)
        {
            this.context = context;
            menu = new MenuImpl(context);
            Anchor = anchor;
        }

        public PopupMenu(Context context, View anchor, GravityFlags gravity) : this(context, anchor)
        {
        }

        internal View Anchor { get; }
        public IMenu Menu => menu;
        public MenuInflater MenuInflater => new MenuInflater(context);
        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, menu);
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => this.listener = listener;

        public void Show() => Show(menu);

        void Show(MenuImpl items)
        {
            window?.Remove();
            Activity owner = (Anchor?.RootWindow?.Owner) ?? StandIn.Host.TopActivity;
            window = new Window(context, owner, "popup");
            window.Closer = Dismiss;
            var list = new LinearLayout(context) { Orientation = Orientation.Vertical };
            foreach (MenuItemImpl item in items.Items.Where(i => i.IsVisible))
            {
                var row = new TextView(context) { Text = item.Title, Enabled = item.IsEnabled };
                if (item.ItemId != 0)
                {
                    row.Id = item.ItemId;
                }
                MenuItemImpl chosen = item;
                row.Click += (s, e) => Choose(chosen);
                list.AddView(row);
            }
            window.SetContentView(list);
            window.Open();
        }

        void Choose(MenuItemImpl item)
        {
            if (!item.IsEnabled)
            {
                return;
            }
            bool opensSub = item.Sub != null && item.Sub.Items.Any(i => i.IsVisible);
            if (!opensSub)
            {
                window?.Remove();
            }
            listener?.OnMenuItemClick(item);
            if (opensSub)
            {
                Show(item.Sub);
            }
        }

        public void Dismiss()
        {
            if (window != null && window.Opened)
            {
                window.Remove();
            }
        }

        public interface IOnMenuItemClickListener : Android.Runtime.IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }
    }

    public class NumberPicker : LinearLayout
    {
        int min;
        int max;
        int value;
        string[] displayed;
        readonly EditText input;

        public NumberPicker(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
            input = new EditText(context) { Id = Android.Content.Res.ResourceTable.SystemId("id/numberpicker_input") };
            AddView(input);
            Show();
        }

        public NumberPicker(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;
        public bool WrapSelectorWheel { get; set; }

        public int MinValue
        {
            get => min;
            // This stub takes negative values and raises MaxValue to match. Android's NumberPicker
            // throws IllegalArgumentException for a negative minimum, and setting MaxValue also
            // throws for a negative value.
            set
            {
                min = value;
                if (max < min)
                {
                    max = min;
                }
                this.value = Math.Max(this.value, min);
                Show();
            }
        }

        public int MaxValue
        {
            get => max;
            set
            {
                max = value;
                if (min > max)
                {
                    min = max;
                }
                this.value = Math.Min(this.value, max);
                Show();
            }
        }

        public int Value
        {
            get => value;
            // This stub always clamps into MinValue..MaxValue. For example, with range 0..59,
            // setting 61 gives 59. Android wraps out-of-range values instead when
            // WrapSelectorWheel is on, which this stub stores but never reads.
            set
            {
                this.value = Math.Max(min, Math.Min(max, value));
                Show();
            }
        }

        internal string DisplayText => displayed != null && value - min >= 0 && value - min < displayed.Length ? displayed[value - min] : value.ToString();

        void Show()
        {
            if (input != null)
            {
                input.Text = DisplayText;
            }
        }

        public void SetDisplayedValues(string[] displayedValues)
        {
            displayed = displayedValues;
            Show();
        }

        internal bool Pick(string text)
        {
            int index = displayed == null ? -1 : Array.IndexOf(displayed, text);
            int next = index >= 0 ? min + index : int.TryParse(text, out int n) ? n : int.MinValue;
            if (next < min || next > max)
            {
                return false;
            }
            int old = value;
            Value = next;
            if (old != next)
            {
                ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, next));
            }
            return true;
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            public NumberPicker Picker { get; }
            public int OldVal { get; }
            public int NewVal { get; }
        }
    }

    public class TimePicker : FrameLayout
    {
        readonly NumberPicker hour;
        readonly NumberPicker minute;
        IOnTimeChangedListener listener;
        bool is24;

        public TimePicker(Context context) : base(context)
        {
            var row = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            hour = new NumberPicker(context) { Id = Android.Content.Res.ResourceTable.SystemId("id/hour"), MaxValue = 23 };
            minute = new NumberPicker(context) { Id = Android.Content.Res.ResourceTable.SystemId("id/minute"), MaxValue = 59 };
            row.AddView(hour);
            row.AddView(minute);
            AddView(row);
            DateTime now = DateTime.Now;
            hour.Value = now.Hour;
            minute.Value = now.Minute;
            hour.ValueChanged += (s, e) => Changed();
            minute.ValueChanged += (s, e) => Changed();
        }

        public TimePicker(Context context, IAttributeSet attrs) : this(context)
        {
        }

        internal bool SpinnerMode { get; set; }

        public int Hour
        {
            get => hour.Value;
            // Setting Hour or Minute here only changes the inner picker's Value, which raises no
            // ValueChanged event, so the time-changed listener is not called. Android's TimePicker
            // notifies the listener when the time is set in code.
            set => hour.Value = value;
        }

        public int Minute
        {
            get => minute.Value;
            set => minute.Value = value;
        }

        public Java.Lang.Integer CurrentHour
        {
            get => new Java.Lang.Integer(Hour);
            set => Hour = value.IntValue();
        }

        public Java.Lang.Integer CurrentMinute
        {
            get => new Java.Lang.Integer(Minute);
            set => Minute = value.IntValue();
        }

        /// <summary>
        /// The flag is stored, but the hour picker stays 0..23 in this stub. Android shows a
        /// 12-hour dial with AM/PM when the flag is false.
        /// </summary>
        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => is24 = is24HourView.BooleanValue();
        public void SetOnTimeChangedListener(IOnTimeChangedListener onTimeChangedListener) => listener = onTimeChangedListener;

        void Changed()
        {
            listener?.OnTimeChanged(this, Hour, Minute);
        }

        public interface IOnTimeChangedListener : Android.Runtime.IJavaObject
        {
            void OnTimeChanged(TimePicker view, int hourOfDay, int minute);
        }
    }

    public class DatePicker : FrameLayout
    {
        DateTime date = DateTime.Today;

        public DatePicker(Context context) : base(context)
        {
        }

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool CalendarViewShown { get; set; }
        public bool SpinnersShown { get; set; } = true;
        /// <summary>
        /// MinDate and MaxDate are only stored here. DateTime and Pick never clamp to them, whereas
        /// Android keeps the shown date inside that range.
        /// </summary>
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        public int Year => date.Year;
        public int Month => date.Month - 1;
        public int DayOfMonth => date.Day;

        public DateTime DateTime
        {
            get => date;
            set => date = value.Date;
        }

        internal void Pick(DateTime value)
        {
            if (value.Date == date)
            {
                return;
            }
            date = value.Date;
        }
    }

    public class RemoteViews : Java.Lang.Object, IParcelable
    {
        readonly List<Action<View, Context>> actions = new List<Action<View, Context>>();

        public RemoteViews(string packageName, int layoutId)
        {
            PackageName = packageName;
            LayoutId = layoutId;
        }

        public string PackageName { get; }
        public int LayoutId { get; }
        internal bool IsPartial { get; set; }
        internal readonly Dictionary<int, Intent> Adapters = new Dictionary<int, Intent>();
        internal readonly Dictionary<int, PendingIntent> Clicks = new Dictionary<int, PendingIntent>();

        void On(int viewId, Action<View> action) => actions.Add((root, c) =>
        {
            // This stub throws when a view id is absent from the inflated layout. Android's
            // RemoteViews skips an action whose view is not found.
            View v = root.FindViewById(viewId) ?? throw new Java.Lang.IllegalArgumentException("RemoteViews: no view with id " + viewId + " in layout");
            action(v);
        });

        public void SetTextViewText(int viewId, string text) => On(viewId, v => ((TextView)v).Text = text);
        public void SetTextViewText(int viewId, Java.Lang.ICharSequence text) => SetTextViewText(viewId, text?.ToString());
        public void SetTextColor(int viewId, Color color) => On(viewId, v => ((TextView)v).SetTextColor(color));

        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent)
        {
            Clicks[viewId] = pendingIntent;
            On(viewId, v => v.Click += (s, e) => pendingIntent.Send());
        }

        public void SetRemoteAdapter(int viewId, Intent intent) => Adapters[viewId] = new Intent(intent);
        public void SetRemoteAdapter(int appWidgetId, int viewId, Intent intent) => SetRemoteAdapter(viewId, intent);

        public View Apply(Context context, ViewGroup parent)
        {
            View root = LayoutInflater.From(context).Inflate(LayoutId, parent, false);
            foreach (var a in actions)
            {
                a(root, context);
            }
            return root;
        }

        internal void Merge(RemoteViews other)
        {
            actions.AddRange(other.actions);
            foreach (var kv in other.Adapters)
            {
                Adapters[kv.Key] = kv.Value;
            }
        }
    }

    public abstract class RemoteViewsService : Service
    {
        public abstract IRemoteViewsFactory OnGetViewFactory(Intent intent);

        public interface IRemoteViewsFactory : Android.Runtime.IJavaObject
        {
            int Count { get; }
            bool HasStableIds { get; }
            RemoteViews LoadingView { get; }
            int ViewTypeCount { get; }
            long GetItemId(int position);
            RemoteViews GetViewAt(int position);
            void OnCreate();
            void OnDataSetChanged();
            void OnDestroy();
        }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }
}

namespace Android.Util
{
    public class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, bool> map = new SortedDictionary<int, bool>();

        public void Put(int key, bool value) => map[key] = value;
        public bool Get(int key) => map.TryGetValue(key, out bool v) && v;
        public bool Get(int key, bool valueIfKeyNotFound) => map.TryGetValue(key, out bool v) ? v : valueIfKeyNotFound;
        public void Delete(int key) => map.Remove(key);
        public void Clear() => map.Clear();
        public int Size() => map.Count;
        public int KeyAt(int index) => map.Keys.ElementAt(index);
        public bool ValueAt(int index) => map.Values.ElementAt(index);
    }
}
