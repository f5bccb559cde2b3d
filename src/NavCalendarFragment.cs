/*
 * Shows a week of days as a paged carousel, with one ListView per page, and each row lists that
 * day's events loaded from the database. NavCalendarFragment keeps currentDate as the anchor of
 * the visible week. It builds the prev, current and next pages with a CalendarAdapter offset by
 * seven days, and moves the anchor by a week on each swipe. The fragment saves and restores its
 * anchor and flags, chooses the initial scroll position on start, and opens event or month screens
 * on taps. CalendarAdapter renders each day row and keeps the row views it has handed out,
 * disposing them when the data changes or the adapter is disposed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Org.Fenvivel.JwPlanner.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Org.Fenvivel.JwPlanner
{
    public class NavCalendarFragment : CarouselFragment, View.IOnClickListener
    {
        /// <summary>
        /// Set as the carousel layout's Tag in CreateCarouselLayout.
        /// </summary>
        public const string key = "calendar";

        /// <summary>
        /// Both heights are read in OnCreate before base.OnCreate runs.
        /// </summary>
        private int navHeight;
        private int maxHeight;

        public DateTime currentDate { get; set; }
        public DateTime editedDate { get; set; }
        public bool isToday { get; set; }
        public bool isCurrent { get; set; }

        /// <summary>
        /// Parameterless form that delegates with isToday false, giving a plain week view anchored
        /// on the current time.
        /// </summary>
        public NavCalendarFragment()
            : this(false)
        {
        }

        /// <summary>
        /// editedDate starts at DateTime.MinValue, which is passed to the adapter helper as the
        /// edited day when no day has been edited.
        /// </summary>
        public NavCalendarFragment(bool isToday = false)
            : base()
        {
            this.isToday = isToday;
            this.isCurrent = false;
            this.currentDate = DateTime.Now;
            this.editedDate = DateTime.MinValue;
        }

        /// <summary>
        /// Anchors the week on the given date and marks it as edited. isCurrent makes SetScroll
        /// jump to the row whose IsEdited is set.
        /// </summary>
        public NavCalendarFragment(DateTime date)
            : base()
        {
            this.isToday = false;
            this.isCurrent = true;
            this.currentDate = date;
            this.editedDate = date;
        }

        protected override CarouselLayout CreateCarouselLayout()
        {
            CarouselLayout view = base.CreateCarouselLayout();
            view.Tag = key;
            return view;
        }

        /// <summary>
        /// The top bar height and display height are captured before base.OnCreate, so they are
        /// already set while the base class creates the fragment.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            navHeight = (int)Resources.GetDimension(Resource.Dimension.top_bar_height);
            maxHeight = Activity.DisplayHeight();
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Restores what OnSaveInstanceState wrote, so the key strings in both methods must match.
        /// With a null bundle, the values from the constructor are kept.
        /// </summary>
        public override void OnCreateStorageValue(Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // ToBinary and FromBinary keep the DateTime Kind as well as its ticks.
                currentDate = DateTime.FromBinary(savedInstanceState.GetLong("currentDate"));
                editedDate = DateTime.FromBinary(savedInstanceState.GetLong("editedDate"));
                isToday = savedInstanceState.GetBoolean("isToday");
                isCurrent = savedInstanceState.GetBoolean("isCurrent");
            }
        }

        /// <summary>
        /// Positions the current page's list before the base start logic runs.
        /// </summary>
        public override void OnStart()
        {
            SetScroll();
            base.OnStart();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutLong("currentDate", currentDate.ToBinary());
            outState.PutLong("editedDate", editedDate.ToBinary());
            outState.PutBoolean("isToday", isToday);
            outState.PutBoolean("isCurrent", isCurrent);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Unhooks the item click handler and disposes the adapter, but only when the page has a
        /// list with an adapter attached. A bare list is left alone.
        /// </summary>
        private void DestroyListView(ViewGroup view)
        {
            using (var listView = view.FindViewById<ListView>(Resource.Id.listview))
            {
                if (listView != null && listView.Adapter != null)
                {
                    listView.ItemClick -= OnListItemClick;
                    listView.Adapter.Dispose();
                    listView.Adapter = null;
                }
            }
        }

        /// <summary>
        /// Tears down all three carousel pages, so the views stop pointing back at this fragment
        /// through adapters, item click handlers, or the click and touch listeners that CreatePage
        /// set on the next and titleContainer views.
        /// </summary>
        public override void OnDestroy()
        {
            using (var prevPage = carouselLayout.FindViewById(CarouselFragment.prevViewID) as ViewGroup)
            { DestroyListView(prevPage); }

            using (var currPage = carouselLayout.FindViewById(CarouselFragment.currViewID) as ViewGroup)
            { DestroyListView(currPage); }

            using (var nextPage = carouselLayout.FindViewById(CarouselFragment.nextViewID) as ViewGroup)
            { DestroyListView(nextPage); }

            using (var prevPage = carouselLayout.FindViewById(CarouselFragment.prevViewID))
            {
                using (var control = prevPage.FindViewById(Resource.Id.next))
                {
                    if (control != null)
                    {
                        control.SetOnClickListener(null);
                        control.SetOnTouchListener(null);
                    }
                }

                using (var control = prevPage.FindViewById(Resource.Id.titleContainer))
                {
                    if (control != null)
                    {
                        control.SetOnClickListener(null);
                        control.SetOnTouchListener(null);
                    }
                }
            }

            using (var currView = carouselLayout.FindViewById(CarouselFragment.currViewID))
            {
                using (var control = currView.FindViewById(Resource.Id.next))
                {
                    if (control != null)
                    {
                        control.SetOnClickListener(null);
                        control.SetOnTouchListener(null);
                    }
                }

                using (var control = currView.FindViewById(Resource.Id.titleContainer))
                {
                    if (control != null)
                    {
                        control.SetOnClickListener(null);
                        control.SetOnTouchListener(null);
                    }
                }
            }

            using (var nextPage = carouselLayout.FindViewById(CarouselFragment.nextViewID))
            {
                using (var control = nextPage.FindViewById(Resource.Id.next))
                {
                    if (control != null)
                    {
                        control.SetOnClickListener(null);
                        control.SetOnTouchListener(null);
                    }
                }

                using (var control = nextPage.FindViewById(Resource.Id.titleContainer))
                {
                    if (control != null)
                    {
                        control.SetOnClickListener(null);
                        control.SetOnTouchListener(null);
                    }
                }
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Only the prev and next slots are filled here. Each gets a freshly built page that is
        /// added when CreatePage returns one.
        /// </summary>
        protected override void OnFragmentOpened()
        {
            using (var prevPage = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.prevViewID))
            using (var view = CreatePage(Page.prev))
            {
                if (view != null)
                {
                    prevPage.AddView(view);
                }
            }

            using (var nextPage = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.nextViewID))
            using (var view = CreatePage(Page.next))
            {
                if (view != null)
                {
                    nextPage.AddView(view);
                }
            }
        }

        protected override void OnFragmentClosing()
        {
        }

        /// <summary>
        /// Moves the anchor back one week, then refills the recycled page with the week before the
        /// new anchor. For example, an anchor of the 15th becomes the 8th, and the page is loaded
        /// for the 1st.
        /// </summary>
        protected override void OnGetNextPage(object sender, ViewGroup view)
        {
            currentDate = currentDate.AddDays(-7);
            UpdateAdapter(view, currentDate.AddDays(-7));
        }

        /// <summary>
        /// Moves the anchor forward one week, then refills the recycled page with the week after
        /// the new anchor. For example, an anchor of the 8th becomes the 15th, and the page is
        /// loaded for the 22nd.
        /// </summary>
        protected override void OnGetPrevPage(object sender, ViewGroup view)
        {
            currentDate = currentDate.AddDays(7);
            UpdateAdapter(view, currentDate.AddDays(7));
        }

        /// <summary>
        /// When the current page loses focus, its list is reset to the Selected row if that week
        /// has one, or to the top otherwise.
        /// </summary>
        protected override void OnCurrPageFocusExit(object sender, ViewGroup view)
        {
            using (var listView = view.FindViewById<ListView>(Resource.Id.listview))
            {
                var adapter = CalendarAdapterHelper.ToCalendarAdapter(listView.Adapter);
                var calendar = adapter.items.FirstOrDefault(x => x.Selected);
                if (calendar != null)
                {
                    var position = adapter.items.IndexOf(calendar);
                    listView.SetSelection(position);
                }
                else
                {
                    listView.SetSelection(0);
                }
            }
        }

        /// <summary>
        /// Builds the adapter on first use and wires the item click handler once. Later calls reuse
        /// the adapter, refill it for the new date and notify the list.
        /// </summary>
        private void UpdateAdapter(View view, DateTime dt)
        {
            using (var listView = view.FindViewById<ListView>(Resource.Id.listview))
            {
                if (listView.Adapter == null)
                {
                    CalendarAdapterHelper.CreateCalendarAdapter(listView, Activity, dt, editedDate);
                    listView.ItemClick += OnListItemClick;
                }
                else
                {
                    var adapter = CalendarAdapterHelper.ToCalendarAdapter(listView.Adapter);
                    CalendarAdapterHelper.Update(adapter, dt, editedDate);
                    adapter.NotifyDataSetChanged();
                }
            }

            // The title is read from CalendarAdapterHelper.LastMonth only after the adapter has
            // been created or updated for dt.
            using (var titleContainer = view.FindViewById(Resource.Id.titleContainer))
            using (var titleControl = titleContainer.FindViewById<TextView>(Resource.Id.title))
            {
                titleControl.Text = Session.ToCapitalize(CalendarAdapterHelper.LastMonth);
            }
        }

        /// <summary>
        /// Inflates a page, wires its top-bar and title taps to this fragment, and fills the list
        /// for the week matching the requested slot.
        /// </summary>
        protected override View CreatePage(int page)
        {
            var pageView = LayoutInflater
                .From(Activity.ApplicationContext)
                .Inflate(Resource.Layout.page_nav_calendar, null);

            using (var viewControl = pageView.FindViewById<TextView>(Resource.Id.header))
            {
                viewControl.Text = viewControl.Text.ToUpper();
            }

            using (var viewControl = pageView.FindViewById(Resource.Id.next))
            {
                viewControl.SetOnClickListener(this);
                viewControl.SetOnTouchListener(this);
            }

            using (var viewControl = pageView.FindViewById(Resource.Id.titleContainer))
            {
                viewControl.SetOnClickListener(this);
                viewControl.SetOnTouchListener(this);
            }

            // The slot decides the offset from currentDate: prev is minus 7 days, curr is the
            // anchor itself, and next is plus 7 days. Any other value leaves the list without an
            // adapter.
            switch (page)
            {
                case Page.prev: // Prev page
                    UpdateAdapter(pageView, currentDate.AddDays(-7));
                    break;
                case Page.curr: // Curr page
                    UpdateAdapter(pageView, currentDate);
                    break;
                case Page.next: // Next page
                    UpdateAdapter(pageView, currentDate.AddDays(7));
                    break;
            }

            // The bottom container is resized to the full display width and height, and its old
            // layout params are disposed first.
            using (var bottomContainer = pageView.FindViewById(Resource.Id.bottomContainer))
            using (var newLayout = new LinearLayout.LayoutParams(Activity.DisplayWidth(), Activity.DisplayHeight()))
            {
                bottomContainer.LayoutParameters.Dispose();
                bottomContainer.LayoutParameters = newLayout;
            }

            return pageView;
        }

        /// <summary>
        /// Each flag is cleared only after its target row has been found, so a later start keeps
        /// trying if the row was missing this time. With neither flag set, the list goes to the
        /// top.
        /// </summary>
        private void SetScroll()
        {
            using (var listView = currentView.FindViewById<ListView>(Resource.Id.listview))
            {
                if (isToday)
                {
                    if (SetTodayPosition(listView))
                    {
                        isToday = false;
                    }
                }
                else if (isCurrent)
                {
                    if (SetCurrentPosition(listView))
                    {
                        isCurrent = false;
                    }
                }
                else
                {
                    listView.SetSelection(0);
                }
            }
        }

        /// <summary>
        /// Scrolls to the row marked Selected and returns false if the week has none. The target is
        /// shifted: position 0 stays 0, positions 1 to 3 go one row up, and positions above 3 go
        /// one row down. For example, 2 becomes 1 and 5 becomes 6.
        /// </summary>
        private bool SetTodayPosition(ListView listView, bool smooth = false)
        {
            var adapter = CalendarAdapterHelper.ToCalendarAdapter(listView.Adapter);
            var calendar = adapter.items.FirstOrDefault(x => x.Selected);
            if (calendar != null)
            {
                var position = adapter.items.IndexOf(calendar);
                int positionSelect = position == 0 ? position : position - 1;
                positionSelect = position > 3 ? position + 1 : positionSelect;
                if (smooth)
                {
                    listView.SmoothScrollToPosition(positionSelect);
                }
                else
                {
                    listView.SetSelection(positionSelect);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls exactly to the first row marked IsEdited and returns whether one exists.
        /// </summary>
        private bool SetCurrentPosition(ListView listView)
        {
            var adapter = CalendarAdapterHelper.ToCalendarAdapter(listView.Adapter);
            var calendar = adapter.items.FirstOrDefault(x => x.IsEdited);
            if (calendar != null)
            {
                var position = adapter.items.IndexOf(calendar);
                listView.SetSelection(position);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unless the back exit animation is shown, a list that was moved vertically slides back to
        /// TranslationY 0, using the base class's interpolator, duration and delay, before the base
        /// exit animation is returned.
        /// </summary>
        protected override Android.Views.Animations.Animation GetExitAnimation()
        {
            if (!ShowBackExitAnimation)
            {
                var listView = currentView.FindViewById<ListView>(Resource.Id.listview);
                if (listView.TranslationY != 0)
                {
                    listView.Animate().SetInterpolator(smoothInterpolator)
                        .SetDuration(duration)
                        .SetStartDelay(delay * 1)
                        .TranslationY(0)
                        .Start();
                }
            }

            return base.GetExitAnimation();
        }

        /// <summary>
        /// Header rows are subtracted from the clicked position, and positions at or past the
        /// adapter count are ignored, so only real day rows open the event screen.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listView = e.Parent as ListView;
            var adapter = CalendarAdapterHelper.ToCalendarAdapter(listView.Adapter);
            var position = e.Position - listView.HeaderViewsCount;

            if (position >= adapter.Count)
            {
                return;
            }

            var calendar = adapter.items[position];
            FenvivelFragment.Apply(new NavEventFragment(calendar));
        }

        /// <summary>
        /// A tap on the top bar scrolls smoothly to the Selected row when the visible week contains
        /// one. Otherwise it opens a new calendar fragment with isToday set, which jumps there on
        /// start. A tap on the title opens the month view for the anchor date.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.next) // Click the top bar
            {
                if (currentView != null)
                {
                    using (var listView = currentView.FindViewById<ListView>(Resource.Id.listview))
                    {
                        if (!SetTodayPosition(listView, true))
                        {
                            FenvivelFragment.Apply(new NavCalendarFragment(true));
                        }
                    }
                }
            }
            else if (v.Id == Resource.Id.titleContainer)
            {
                FenvivelFragment.Apply(new NavMonthFragment(currentDate));
            }
        }

        /// <summary>
        /// Refills only the current page for the anchor date. The prev and next pages keep their
        /// contents.
        /// </summary>
        public override void UpdateView()
        {
            if (currentView != null)
            {
                UpdateAdapter(currentView, currentDate);
            }
        }

        /// <summary>
        /// Requests a collection of every generation.
        /// </summary>
        public override void OnLowMemory()
        {
            GC.Collect(GC.MaxGeneration);
        }
    }

    /// <summary>
    /// Renders one row per CalendarItemModel, with date labels, an edited marker and up to
    /// MAX_EVENTS event lines loaded from the database.
    /// </summary>
    public class CalendarAdapter : BaseAdapter<CalendarItemModel>
    {
        private readonly AndroidX.Fragment.App.FragmentActivity context;
        public readonly IList<CalendarItemModel> items;
        private const int MAX_EVENTS = 10;
        /// <summary>
        /// Computed once by GetItemHeight and reused for every later row.
        /// </summary>
        private int itemHeight;

        /// <summary>
        /// Row views handed out by GetView, each kept once, so they can be disposed together. The
        /// constructor replaces this list with one sized for seven rows.
        /// </summary>
        private IList<View> views = new List<View>();

        public CalendarAdapter(AndroidX.Fragment.App.FragmentActivity context, List<CalendarItemModel> items)
        {
            this.context = context;
            this.items = items;
            views = new List<View>(7);
        }

        private void DisposeViews()
        {
            foreach (var view in views)
            {
                view.Dispose();
            }
            views.Clear();
        }

        /// <summary>
        /// After base disposal, the tracked views are disposed and the list is dropped, so the
        /// adapter must not render again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DisposeViews();
            views = null;
        }

        /// <summary>
        /// The tracked view wrappers are disposed and forgotten before the list is told to rebind,
        /// so the list rebuilds from fresh GetView calls.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            DisposeViews();
            base.NotifyDataSetChanged();
        }

        /// <summary>
        /// The row position doubles as the id. Typed items come from the indexer, since GetItem
        /// returns null.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        /// <summary>
        /// The event's time is the item date plus its hour and minute. For example, a day at
        /// midnight with 9 hours and 30 minutes gives 09:30. An active event shows red once that
        /// time is earlier than now and black otherwise. An inactive event is gray with
        /// strikethrough.
        /// </summary>
        private void TextStyleApply(CalendarItemModel item, EventModel ev, TextView text)
        {
            var date = item.Date;
            date = date.AddHours(ev.Hour);
            var time = date.AddMinutes(ev.Minute);
            if (ev.Activated)
            {
                // The strikethrough is cleared explicitly because recycled text styling may still
                // carry it.
                text.PaintFlags &= ~Android.Graphics.PaintFlags.StrikeThruText;
                if (time < DateTime.Now)
                {
                    text.SetTextColor(Android.Graphics.Color.Red);
                }
                else
                {
                    text.SetTextColor(Android.Graphics.Color.Black);
                }
            }
            else
            {
                text.SetTextColor(context.Resources.GetColor(Resource.Color.gray));
                text.PaintFlags |= Android.Graphics.PaintFlags.StrikeThruText;
            }
        }

        /// <summary>
        /// The row is measured unconstrained, then any display height left over by seven rows is
        /// split among them. For example, a display of 1920 and a row of 200 give (1920 - 1400) / 7
        /// = 74, so the height is 274. If seven rows already exceed the display, the measured
        /// height is kept.
        /// </summary>
        private int GetItemHeight(View view)
        {
            if (itemHeight > 0) return itemHeight;
            view.Measure(0, 0);
            itemHeight = view.MeasuredHeight;
            var allHeight = itemHeight * 7;
            var spaceHeight = (context.DisplayHeight() - allHeight) / 7;
            if (spaceHeight > 0)
            {
                itemHeight += spaceHeight;
            }
            return itemHeight;
        }

        /// <summary>
        /// Styling is reapplied on every call, because a recycled convertView still carries the
        /// previous day's state.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;

            // Only freshly inflated rows get new layout params with the computed height. Recycled
            // views already have them.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.item_calendar, parent, false);
                if (view.LayoutParameters != null)
                {
                    view.LayoutParameters.Dispose();
                    using (var newLayoutParams = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, GetItemHeight(view)))
                    {
                        view.LayoutParameters = newLayoutParams;
                    }
                }
            }

            if (item.Selected)
            {
                using (var drawable = Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.border_today_indicator)) 
                { 
                    view.Background = drawable;
                }
            }
            else
            {
                using (var drawable = Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.border_indicator)) 
                { 
                view.Background = drawable; 
                }
            }

            using (var editedCircle = view.FindViewById<ImageView>(Resource.Id.editedCircle))
            {
                if (item.IsEdited)
                {
                    editedCircle.Alpha = 1;
                }
                else
                {
                    editedCircle.Alpha = 0;
                }
            }

            using (var viewControl = view.FindViewById<TextView>(Resource.Id.weekDay))
            {
                using (var content = new Java.Lang.String(item.WeekDay))
                {
                    viewControl.Text = content.ToUpperCase();
                }

                if (item.Selected)
                {
                    viewControl.SetTextAppearance(context, Resource.Style.monthToday);
                }
                else
                {
                    viewControl.SetTextAppearance(context, Resource.Style.weekDay);
                }
            }

            using (var viewControl = view.FindViewById<TextView>(Resource.Id.day))
            {
                viewControl.Text = item.Day;
                if (item.Selected)
                {
                    viewControl.SetTextAppearance(context, Resource.Style.monthToday);
                }
                else
                {
                    viewControl.SetTextAppearance(context, Resource.Style.day);
                }
            }

            using (var viewControl = view.FindViewById<TextView>(Resource.Id.month))
            {
                viewControl.Text = item.Month;
                if (item.Selected)
                {
                    viewControl.SetTextAppearance(context, Resource.Style.monthToday);
                }
                else
                {
                    viewControl.SetTextAppearance(context, Resource.Style.month);
                }
            }

            // Active events come first. LINQ ordering is stable, so the database order is kept
            // within each group.
            IList<EventModel> events = new List<EventModel>();
            Session.Instance.SQL.LoadEventList(item.Date, events);
            events = events.OrderByDescending(x => x.Activated).ToList();

            using (var detailsLayout = view.FindViewById<LinearLayout>(Resource.Id.layoutDetails))
            {
                // The old event lines are removed first, because recycled rows still hold the
                // previous day's lines.
                detailsLayout.RemoveAllViews();
                if (events.Count > 0)
                {
                    for (int i = 0; i < events.Count; i++)
                    {
                        var ev = events[i];
                        using (var detail = new LinearLayout(context))
                        {
                            detail.Orientation = Orientation.Horizontal;

                            using (var timeView = new TextView(context))
                            {
                                timeView.SetTextAppearance(context, Resource.Style.eventTime);
                                timeView.Text = string.Format("{0}", ev.Time);
                                TextStyleApply(item, ev, timeView);
                                detail.AddView(timeView);
                            }

                            using (var titleView = new TextView(context))
                            {
                                titleView.SetTextAppearance(context, Resource.Style.eventTitle);
                                titleView.Text = string.Format(" {0}", ev.TitleForCalendar);
                                titleView.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                                titleView.SetMaxLines(1);
                                titleView.SetHorizontallyScrolling(true);
                                TextStyleApply(item, ev, titleView);
                                detail.AddView(titleView);
                            }

                            detailsLayout.AddView(detail);
                        }

                        // The limit is checked after each added line, so a day shows at most
                        // MAX_EVENTS lines and the rest are dropped.
                        if (detailsLayout.ChildCount >= MAX_EVENTS)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A day without events gets one centered placeholder line instead.
                    using (var empty = new TextView(context))
                    {
                        empty.SetTextAppearance(context, Resource.Style.eventEmpty);
                        empty.Text = context.Resources.GetString(Resource.String.no_events);
                        empty.Gravity = GravityFlags.Center;
                        detailsLayout.AddView(empty);
                    }
                }
            }

            // The same view object can come back through convertView, so it is tracked only once.
            if (!views.Contains(view))
            {
                views.Add(view);
            }

            return view;
        }
        public override int Count
        {
            get { return items.Count; }
        }

        public override CalendarItemModel this[int index]
        {
            get { return items[index]; }
        }
    }
}
