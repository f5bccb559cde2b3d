// Stand-in for the Android platform (Mono.Android): Android.Views. Plain: views keep what is set; nothing is drawn, sizes are fixed plausible numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0, Invisible = 4, Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, FillHorizontal = 7, CenterVertical = 16, Center = 17,
        Top = 48, Bottom = 80, FillVertical = 112, Fill = 119, Start = 8388611, End = 8388613
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5,
        AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0, NoTitle = 1, Progress = 2, LeftIcon = 3, RightIcon = 4, IndeterminateProgress = 5, ContextMenu = 6,
        CustomTitle = 7, ActionBar = 8, ActionBarOverlay = 9
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 2, NotFocusable = 8, NotTouchModal = 32, KeepScreenOn = 128, LayoutNoLimits = 512, Fullscreen = 1024,
        TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public enum MotionEventActions
    {
        Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255
    }

    public enum Keycode
    {
        Unknown = 0, Back = 4, Enter = 66, Del = 67, Menu = 82
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0, AtMost = int.MinValue, Exactly = 1073741824
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }
        void RequestLayout();
    }

    public interface IViewManager : Android.Runtime.IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        /// <summary>
        /// The theme resource id is ignored in this stub, unlike Android, where the wrapper applies
        /// that theme to the context.
        /// </summary>
        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext)
        {
        }
    }

    public class InputEvent : Java.Lang.Object
    {
    }

    public class KeyEvent : InputEvent
    {
        public KeyEvent(Keycode code)
        {
            KeyCode = code;
        }

        public Keycode KeyCode { get; }
    }

    public sealed class MotionEvent : InputEvent
    {
        MotionEvent()
        {
        }

        public MotionEventActions Action { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        float x;
        float y;
        /// <summary>
        /// Only one pointer and no history are kept, unlike Android: GetX and GetY ignore the
        /// pointer index, GetHistoricalX returns the current x, and Recycle does nothing.
        /// </summary>
        public int PointerCount => 1;
        public int HistorySize => 0;
        public float GetX() => x;
        public float GetY() => y;
        public float GetX(int pointerIndex) => x;
        public float GetY(int pointerIndex) => y;
        public float GetHistoricalX(int pos) => x;
        public void Recycle()
        {
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };

        public static MotionEvent Obtain(MotionEvent other) => Obtain(other.DownTime, other.EventTime, other.Action, other.x, other.y, 0);
    }

    public class VelocityTracker : Java.Lang.Object
    {
        readonly List<(long t, float x, float y)> points = new List<(long, float, float)>();

        VelocityTracker()
        {
        }

        public static VelocityTracker Obtain() => new VelocityTracker();
        public float XVelocity { get; private set; }
        public float YVelocity { get; private set; }
        public void AddMovement(MotionEvent e) => points.Add((e.EventTime, e.GetX(), e.GetY()));
        public void Clear() => points.Clear();
        public void Recycle() => points.Clear();
        public void ComputeCurrentVelocity(int units) => ComputeCurrentVelocity(units, float.MaxValue);

        /// <summary>
        /// This stub draws a straight line from the oldest of the last four samples to the newest,
        /// with at least 1 ms between them. Android's tracker instead estimates velocity from a fit
        /// over its recent samples.
        /// </summary>
        public void ComputeCurrentVelocity(int units, float maxVelocity)
        {
            XVelocity = YVelocity = 0;
            if (points.Count < 2)
            {
                return;
            }
            var first = points[Math.Max(0, points.Count - 4)];
            var last = points[points.Count - 1];
            float dt = Math.Max(1, last.t - first.t);
            XVelocity = Math.Max(-maxVelocity, Math.Min(maxVelocity, (last.x - first.x) * units / dt));
            YVelocity = Math.Max(-maxVelocity, Math.Min(maxVelocity, (last.y - first.y) * units / dt));
        }
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();
        static int Dp(int dp) => (int)(dp * DisplayMetrics.StandardDensity);
        public int ScaledTouchSlop => Dp(8);
        public int ScaledPagingTouchSlop => Dp(16);
        public int ScaledMinimumFlingVelocity => Dp(50);
        public int ScaledMaximumFlingVelocity => Dp(8000);
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> layout = new List<IOnGlobalLayoutListener>();

        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject
        {
            void OnGlobalLayout();
        }

        /// <summary>
        /// This stub always reports the observer as alive, unlike Android, where an observer stops
        /// being alive after it is merged into a window's observer.
        /// </summary>
        public bool IsAlive => true;
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => layout.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => layout.Remove(listener);

        public void DispatchOnGlobalLayout()
        {
            foreach (var l in layout.ToList())
            {
                l.OnGlobalLayout();
            }
        }
    }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;
        internal static readonly int DefaultLeafHeight = 80;
        Context context;
        ViewStates visibility;
        ViewGroup.LayoutParams layoutParams;
        ViewPropertyAnimator animator;
        ViewTreeObserver observer;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;
        bool focused;
        internal int measuredWidth;
        internal int measuredHeight;

        public View(Context context)
        {
            this.context = context;
            Id = NoId;
            Enabled = true;
            Alpha = 1;
            ScaleX = ScaleY = 1;
        }

        /// <summary>
        /// Attributes and styles are ignored in this stub. Android's constructors apply XML
        /// attributes such as id, padding and background.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        public Context Context => context ?? StandIn.Host.Application;
        public Resources Resources => Context.Resources;
        public virtual int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public virtual bool Enabled { get; set; }
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public virtual bool Selected { get; set; }
        public bool Activated { get; set; }
        public bool Pressed { get; set; }
        public float Alpha { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Rotation { get; set; }
        public float X { get => Left + TranslationX; set => TranslationX = value - Left; }
        public float Y { get => Top + TranslationY; set => TranslationY = value - Top; }
        public int Left { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// Setting Right or Bottom does nothing in this stub, unlike Android, where these setters
        /// change the view's width or height.
        /// </summary>
        public int Right { get => Left + Width; set { } }
        public int Bottom { get => Top + Height; set { } }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Drawable Background { get; set; }
        public Android.Views.Animations.Animation Animation { get; private set; }
        public int MeasuredWidth => measuredWidth;
        public int MeasuredHeight => measuredHeight;
        public bool IsFocused => focused;
        public bool HasFocus => FindFocus() != null;
        public bool IsAttachedToWindow => RootWindow != null;
        public IBinder WindowToken => IsAttachedToWindow ? RootWindow.Token : null;
        public View RootView => Parent is View p ? p.RootView : this;
        internal Window RootWindow => (RootView as DecorView)?.Window;

        public ViewStates Visibility
        {
            get => visibility;
            set => visibility = value;
        }

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParams;
            set
            {
                layoutParams = value;
            }
        }

        /// <summary>
        /// Width and Height come from layout params or an on-the-spot measure in this stub. Android
        /// returns the size set by the last layout pass.
        /// </summary>
        public int Width => layoutParams != null && layoutParams.Width > 0 ? layoutParams.Width : (layoutParams?.Width == ViewGroup.LayoutParams.MatchParent ? ParentWidth : MeasureNow().w);
        public int Height => layoutParams != null && layoutParams.Height > 0 ? layoutParams.Height : (layoutParams?.Height == ViewGroup.LayoutParams.MatchParent && Parent is View ? ParentHeight : WindowBounded(MeasureNow().h));

        // A window's content is never taller than the screen.
        int WindowBounded(int h) => Parent is View p && p.Id == Android.Resource.Id.Content ? Math.Min(h, Resources.App.DisplayMetrics.HeightPixels) : h;

        int ParentWidth => Parent is View p ? p.Width : Resources.App.DisplayMetrics.WidthPixels;
        int ParentHeight => Parent is View p ? p.Height : Resources.App.DisplayMetrics.HeightPixels;

        (int w, int h) MeasureNow()
        {
            Measure(0, 0);
            return (measuredWidth, measuredHeight);
        }

        public ViewTreeObserver ViewTreeObserver => observer ?? (observer = new ViewTreeObserver());
        internal ViewTreeObserver ObserverOrNull => observer;

        EventHandler click;

        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove => click -= value;
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            if (l != null)
            {
                Clickable = true;
            }
        }

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
        internal bool HasLongClick => false;

        public virtual bool PerformClick()
        {
            bool handled = false;
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                handled = true;
            }
            if (click != null)
            {
                click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// This stub never handles a long click, unlike Android, which calls a long-click listener
        /// if one is set.
        /// </summary>
        public virtual bool PerformLongClick() => false;

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && Enabled && touchListener.OnTouch(this, e))
            {
                return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable)
            {
                return false;
            }
            if (!Enabled)
            {
                return true;
            }
            if (e.Action == MotionEventActions.Down)
            {
                Pressed = true;
            }
            else if (e.Action == MotionEventActions.Up)
            {
                if (Pressed && Clickable)
                {
                    Post(() => PerformClick());
                }
                Pressed = false;
            }
            else if (e.Action == MotionEventActions.Cancel)
            {
                Pressed = false;
            }
            return true;
        }

        public bool RequestFocus()
        {
            if (!Focusable && !FocusableInTouchMode && !(this is Widget.EditText))
            {
                return false;
            }
            View old = RootView.FindFocus();
            if (old == this)
            {
                return true;
            }
            old?.SetFocused(false);
            SetFocused(true);
            return true;
        }

        public void ClearFocus() => SetFocused(false);

        internal void SetFocused(bool value)
        {
            if (focused == value)
            {
                return;
            }
            focused = value;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(value));
        }

        public virtual View FindFocus() => focused ? this : null;

        public View FindViewById(int id) => id == NoId ? null : Find(v => v.Id == id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public View FindViewWithTag(Java.Lang.Object tag) => tag == null ? null : Find(v => v.Tag != null && tag.Equals(v.Tag));

        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;

        public bool Post(Action action)
        {
            Looper.MainLooper.Post(action, 0, action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable action) => Post(action.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.MainLooper.Post(action, delayMillis, action);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => PostDelayed(action.Run, delayMillis);

        public bool RemoveCallbacks(Action action)
        {
            Looper.MainLooper.Remove(action);
            return true;
        }

        public ViewPropertyAnimator Animate() => animator ?? (animator = new ViewPropertyAnimator(this));

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            animation.Start(this);
        }

        public void ClearAnimation()
        {
            Animation?.Cancel();
            Animation = null;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// Any mode other than Exactly gives the natural size in this stub, so an AtMost limit is
        /// ignored. Android's default measuring also uses the spec size for AtMost.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var size = Natural();
            int w = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(widthMeasureSpec) : size.w;
            int h = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(heightMeasureSpec) : size.h;
            SetMeasuredDimension(w, h);
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.measuredWidth = measuredWidth;
            this.measuredHeight = measuredHeight;
        }

        internal virtual (int w, int h) Natural()
        {
            int w = layoutParams != null && layoutParams.Width > 0 ? layoutParams.Width : Resources.App.DisplayMetrics.WidthPixels / 3;
            int h = layoutParams != null && layoutParams.Height > 0 ? layoutParams.Height : DefaultLeafHeight;
            return (w, h);
        }

        internal (int w, int h) Outer()
        {
            if (Visibility == ViewStates.Gone)
            {
                return (0, 0);
            }
            var n = Natural();
            return (layoutParams != null && layoutParams.Width > 0 ? layoutParams.Width : n.w, layoutParams != null && layoutParams.Height > 0 ? layoutParams.Height : n.h);
        }

        /// <summary>
        /// Only left and top are kept in this stub, unlike Android, which sets all four edges and
        /// calls OnLayout.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        /// <summary>
        /// Invalidate and RequestLayout do nothing in this stub. In Android they schedule a redraw
        /// and a layout pass.
        /// </summary>
        public void Invalidate()
        {
        }

        public void RequestLayout()
        {
        }

        public void OffsetLeftAndRight(int offset) => Left += offset;

        public void BringToFront() => (Parent as ViewGroup)?.MoveToFront(this);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid);
        public void SetBackgroundDrawable(Drawable d) => Background = d;

        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            DisplayMetrics m = Resources.App.DisplayMetrics;
            outRect.Set(0, 0, m.WidthPixels, m.HeightPixels - (StandIn.Host.KeyboardShown ? StandIn.Host.KeyboardHeight : 0));
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
        }
    }

    public abstract class ViewGroup : View, IViewParent, IViewManager
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        IViewParent IViewParent.Parent => Parent;
        public int ChildCount => children.Count;
        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);
        internal IReadOnlyList<View> Children => children;

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            }
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.LayoutParameters = CheckLayoutParams(@params) ? @params : GenerateLayoutParams(@params);
            child.Parent = this;
            child.Revive();
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
                if (view.FindFocus() != null)
                {
                    view.FindFocus().SetFocused(false);
                }
                OnViewRemoved(view);
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (View v in children.ToList())
            {
                RemoveView(v);
            }
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        internal void DetachChild(View child)
        {
            if (children.Remove(child))
            {
                child.Parent = null;
            }
        }

        internal void MoveToFront(View child)
        {
            if (children.Remove(child))
            {
                children.Add(child);
            }
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        internal virtual LayoutParams GenerateLayoutParams(LayoutParams p) => new LayoutParams(p);
        internal virtual bool CheckLayoutParams(LayoutParams p) => p != null;
        internal LayoutParams DefaultParams() => GenerateDefaultLayoutParams();

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        bool gesture;

        /// <summary>
        /// The intercept result is ignored and the event is never passed to children, unlike
        /// Android, which routes touches to the child under the pointer unless the group
        /// intercepts. Here the group always handles the event as a plain view.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down || !gesture)
            {
                gesture = true;
                OnInterceptTouchEvent(e);
            }
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                gesture = false;
            }
            return base.DispatchTouchEvent(e);
        }

        public override View FindFocus()
        {
            if (IsFocused)
            {
                return this;
            }
            foreach (View c in children)
            {
                View f = c.FindFocus();
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        internal override View Find(Func<View, bool> match)
        {
            if (match(this))
            {
                return this;
            }
            foreach (View c in children)
            {
                View f = c.Find(match);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        internal virtual bool Vertical => false;

        internal override (int w, int h) Natural()
        {
            int w = 0, h = 0;
            foreach (View c in children)
            {
                var s = c.Outer();
                if (Vertical)
                {
                    h += s.h;
                    w = Math.Max(w, s.w);
                }
                else if (this is Widget.LinearLayout)
                {
                    w += s.w;
                    h = Math.Max(h, s.h);
                }
                else
                {
                    w = Math.Max(w, s.w);
                    h = Math.Max(h, s.h);
                }
            }
            LayoutParams lp = LayoutParameters;
            return (lp != null && lp.Width > 0 ? lp.Width : Math.Min(Math.Max(w, 1), Resources.App.DisplayMetrics.WidthPixels), lp != null && lp.Height > 0 ? lp.Height : Math.Min(h, Resources.App.DisplayMetrics.HeightPixels));
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            foreach (View c in children)
            {
                c.Measure(0, 0);
            }
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source?.Width ?? WrapContent, source?.Height ?? WrapContent)
            {
            }

            /// <summary>
            /// The attribute set is ignored in this stub and both sizes become WrapContent. Android
            /// reads the width and height from the attributes.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : this(WrapContent, WrapContent)
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m)
                {
                    SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
                }
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    sealed class DecorView : Widget.FrameLayout
    {
        internal DecorView(Context context, Window window) : base(context)
        {
            Window = window;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
        }

        internal Window Window { get; }
    }

    public class Window : Java.Lang.Object
    {
        readonly DecorView decor;
        readonly Widget.FrameLayout content;

        internal Window(Context context, Android.App.Activity owner, string kind)
        {
            Context = context;
            Owner = owner;
            Kind = kind;
            decor = new DecorView(context, this);
            content = new Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            content.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            decor.AddView(content);
            Showing = kind == "activity";
        }

        public Context Context { get; }
        public View DecorView => decor;
        public View CurrentFocus => decor.FindFocus();
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        internal ViewGroup ContentParent => content;
        internal Android.App.Activity Owner { get; }
        internal string Kind { get; }
        internal string Title { get; set; }
        internal bool Showing { get; set; }
        internal bool Opened { get; private set; }
        internal Android.App.Dialog Dialog;
        internal Action OnBackHandler;
        internal Action Closer;
        internal IBinder Token { get; } = new Binder();
        public GravityFlags Gravity { get; private set; }

        public void SetContentView(View view)
        {
            content.RemoveAllViews();
            if (view != null)
            {
                if (view.Parent is ViewGroup p)
                {
                    p.RemoveView(view);
                }
                content.AddView(view, view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
        }

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, content, false));
        public View FindViewById(int id) => decor.FindViewById(id);
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        /// <summary>
        /// Every feature request succeeds in this stub. Android can refuse a feature, and it throws
        /// if the request comes after the content is set.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
        /// <summary>
        /// Soft input mode and background drawable are ignored in this stub, unlike Android, where
        /// they change keyboard handling and the window background.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode)
        {
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
        }

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);

        public void SetTitle(string title) => Title = title;

        internal void Open()
        {
            lock (StandIn.Host.Windows)
            {
                StandIn.Host.Windows.Remove(this);
                StandIn.Host.Windows.Add(this);
            }
            Opened = true;
            Showing = true;
        }

        internal void Hide() => Showing = false;

        internal void Remove()
        {
            if (Opened && decor.FindFocus() is Widget.EditText)
            {
                StandIn.Host.SetKeyboard(false);
            }
            lock (StandIn.Host.Windows)
            {
                StandIn.Host.Windows.Remove(this);
            }
            Opened = false;
            Showing = false;
        }

        internal void Close()
        {
            if (Closer != null)
            {
                Closer();
            }
            else
            {
                Remove();
            }
            Remove();
        }

        internal void OnBack()
        {
            if (OnBackHandler != null)
            {
                OnBackHandler();
            }
            else
            {
                Close();
            }
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }
        public GravityFlags Gravity { get; set; }
        public float Alpha { get; set; } = 1;
        public int X { get; set; }
        public int Y { get; set; }
    }
}
