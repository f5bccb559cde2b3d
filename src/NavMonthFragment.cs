/*
 * Shows one month as a three-page carousel of day grids, filled by MonthAdapter with day numbers,
 * today and weekend colouring, and coloured event dots. The field currentDate holds the month of
 * the centre page and is saved to and restored from the instance Bundle. When the carousel
 * recycles a page, the paging callbacks shift currentDate by one month, refill that page, and
 * rebuild the shared YearAdapter.calendarView for the new year. Taps on header controls, day cells
 * and long presses switch to the calendar, year or event fragments. OnDestroy first disposes each
 * slot's adapter, then clears the listeners that CreatePage attached.
 */
using AndroidX.Fragment.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;
using System;
using System.Collections.Generic;

namespace Org.Fenvivel.JwPlanner
{
    public class NavMonthFragment : CarouselFragment,View.IOnClickListener
    {
        /// <summary>
        /// Set as the carousel layout's tag in OnCreate.
        /// </summary>
        public const string key = "month";
        /// <summary>
        /// Month shown on the centre page; CreatePage fills the prev slot with the month before it
        /// and the next slot with the month after it.
        /// </summary>
        DateTime currentDate;

        /// <summary>
        /// Starts on today and marks the fragment modal.
        /// </summary>
        public NavMonthFragment() :base()
        {
            this.currentDate = DateTime.Today;
            this.IsModal = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor so IsModal is still set, then overrides the
        /// starting month.
        /// </summary>
        public NavMonthFragment(DateTime currentDate) :this()
        {
            this.currentDate = currentDate;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            // Runs after base.OnCreate, because carouselLayout is only used once the base call has
            // run.
            carouselLayout.Tag = key;
        }

        /// <summary>
        /// Restores the saved month only when a bundle exists; on a fresh start the value from the
        /// constructor stays.
        /// </summary>
        public override void OnCreateStorageValue(Bundle savedInstanceState)
        {
            if(savedInstanceState != null)
            {
                // ToBinary and FromBinary round-trip the DateTime together with its Kind, so the
                // restored value equals the saved one.
                currentDate = DateTime.FromBinary(savedInstanceState.GetLong("currentDate"));
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutLong("currentDate", currentDate.ToBinary());
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Disposes the grid's adapter and unhooks both item handlers that CreatePage attached; it
        /// does nothing when the page has no grid or the grid has no adapter yet.
        /// </summary>
        private void DestroyListView(ViewGroup view)
        {
            using (var listView = view.FindViewById<GridView>(Resource.Id.frameMonthGridView))
            {
                if (listView != null && listView.Adapter != null)
                {
                    listView.Adapter.Dispose();
                    listView.Adapter = null;

                    listView.ItemClick -= OnListItemClick;
                    listView.ItemLongClick -= OnItemLongClick;
                }
            }
        }

        /// <summary>
        /// Clears the click and touch listeners CreatePage set on the four header controls, so
        /// these views stop calling back into this fragment; each lookup is null-checked in case a
        /// control is absent.
        /// </summary>
        private void NotificationsRemove(View view)
        {
            using (var prevPageView = view.FindViewById(Resource.Id.frameMonthBtnPrev))
            {
                if (prevPageView != null)
                {
                    prevPageView.SetOnClickListener(null);
                }
            }

            using (var nextPageView = view.FindViewById(Resource.Id.frameMonthBtnNxet))
            {
                if (nextPageView != null)
                {
                    nextPageView.SetOnClickListener(null);
                }
            }

            using (var pickDateView = view.FindViewById(Resource.Id.frameMonthPickDate))
            {
                if (pickDateView != null)
                {
                    pickDateView.SetOnClickListener(null);
                    pickDateView.SetOnTouchListener(null);
                }
            }

            using (var pickYearView = view.FindViewById(Resource.Id.frameMonthPickYear))
            {
                if (pickYearView != null)
                {
                    pickYearView.SetOnClickListener(null);
                    pickYearView.SetOnTouchListener(null);
                }
            }
        }

        /// <summary>
        /// Walks the three carousel slots twice, first releasing grid adapters and item handlers,
        /// then header listeners, and calls base.OnDestroy only after both passes.
        /// </summary>
        public override void OnDestroy()
        {
            using (var prevView = carouselLayout.FindViewById(CarouselFragment.prevViewID) as ViewGroup)
            {
                DestroyListView(prevView);
            }

            using (var currView = carouselLayout.FindViewById(CarouselFragment.currViewID) as ViewGroup)
            {
                DestroyListView(currView);
            }

            using (var nextView = carouselLayout.FindViewById(CarouselFragment.nextViewID) as ViewGroup)
            {
                DestroyListView(nextView);
            }

            using (var prevView = carouselLayout.FindViewById(CarouselFragment.prevViewID))
            {
                NotificationsRemove(prevView);
            }

            using (var currView = carouselLayout.FindViewById(CarouselFragment.currViewID))
            {
                NotificationsRemove(currView);
            }

            using (var nextView = carouselLayout.FindViewById(CarouselFragment.nextViewID))
            {
                NotificationsRemove(nextView);
            }

            base.OnDestroy();
        }


        /// <summary>
        /// Builds a horizontal row of seven labels, one per entry 0–6 of
        /// Session.CalendarWeekDaysNames, upper-cased; each label gets weight 1, so the seven share
        /// the row width evenly.
        /// </summary>
        private View CreateFooterView()
        {
            ViewGroup footerView = new LinearLayout(Android.App.Application.Context);

            (footerView as LinearLayout).Orientation = Orientation.Horizontal;
            using (var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)) //width, height
            {
                footerView.LayoutParameters = layoutParams;
            }

            for (int i = 0; i < 7; i++)
            {
                using (var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1f))
                {
                    using (var textView = new TextView(Android.App.Application.Context))
                    {
                        // Session.CalendarWeekDaysNames must hold at least seven entries, or this
                        // index goes out of range.
                        textView.Text = Session.CalendarWeekDaysNames[i].ToUpper();
                        textView.SetTextAppearance(Android.App.Application.Context, Resource.Style.ListItemText_Button);
                        textView.Gravity = GravityFlags.Center;
                        textView.LayoutParameters = layoutParams;

                        footerView.AddView(textView);
                    }
                }
            }

            return footerView;
        }

        /// <summary>
        /// Writes the month's full name for the current culture, passed through
        /// Session.ToCapitalize, followed by the year.
        /// </summary>
        private void UpdateMonth(View view,DateTime dt)
        {
            using (var label = view.FindViewById<TextView>(Resource.Id.frameMonthDate))
            {
                label.Text = string.Format("{0} {1}",Session.ToCapitalize(dt.ToString("MMMM")),dt.Year) ;
            }
        }

        private void UpdateYear(View view,DateTime dt)
        {
            using (var label = view.FindViewById<TextView>(Resource.Id.frameMonthPickYear))
            {
                label.Text = dt.ToString("yyyy");
            }
        }

        /// <summary>
        /// On the first fill the helper creates the grid's adapter for the month; on later fills
        /// the existing adapter is updated in place and notified, which also disposes its tracked
        /// cell views. The month and year labels are refreshed in both cases.
        /// </summary>
        private void UpdateAdapter(View view,DateTime dt)
        {
            using (var gridView = view.FindViewById<GridView>(Resource.Id.frameMonthGridView)) 
	        {
                if (gridView.Adapter == null)
                {
                    MonthAdapterHelper.CreateMonthAdapter(gridView, Activity, dt);
                }
                else
                {
                    var adapter = MonthAdapterHelper.ToMonthAdapter(gridView.Adapter);
                    MonthAdapterHelper.Update(adapter, dt);
                    adapter.NotifyDataSetChanged();
                }           
	        }

            UpdateMonth(view, dt);
            UpdateYear(view, dt);
        }

        /// <summary>
        /// Moves one month back in time. The recycled page is filled with the month before the new
        /// current one. For example, if the current month is March, currentDate becomes February
        /// and the page shows January. The shared calendar is then rebuilt for currentDate's year.
        /// </summary>
        protected override void OnGetNextPage(object sender, ViewGroup view)
        {
            this.currentDate = this.currentDate.AddMonths(-1);
            
            UpdateAdapter(view, this.currentDate.AddMonths(-1));
            YearAdapter.calendarView.CreateCalendar(currentDate.Year);
        }

        /// <summary>
        /// Mirror of OnGetNextPage going forward. For example, from March currentDate becomes April
        /// and the recycled page shows May.
        /// </summary>
        protected override void OnGetPrevPage(object sender, ViewGroup view)
        {
            this.currentDate = this.currentDate.AddMonths(1);

            UpdateAdapter(view, this.currentDate.AddMonths(1));
            YearAdapter.calendarView.CreateCalendar(currentDate.Year);
        }

        protected override void OnCurrPageFocusExit(object sender,ViewGroup view)
        {
        }

        /// <summary>
        /// Inflates one month page and adds the weekday header row. It routes the four header
        /// controls and the grid's item events to this fragment, then fills the grid for the month
        /// that fits the slot. A page value other than prev, curr or next leaves the grid without
        /// an adapter.
        /// </summary>
        protected override View CreatePage(int page)
        {
            var view = LayoutInflater.From(this.Activity.ApplicationContext).Inflate(Resource.Layout.fragment_month, null);
            using (var layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent))
            {
                view.LayoutParameters = layoutParams;
            }           
            
            using (View footerView = CreateFooterView())
            {
                using(var footerViewGroup = view.FindViewById<LinearLayout>(Resource.Id.frameHeaderViewGroup))
                {
                    footerViewGroup.AddView(footerView);
                }
            }

            using (var prevPageView = view.FindViewById(Resource.Id.frameMonthBtnPrev))
            {
                prevPageView.SetOnClickListener(this);
            }
            using (var nextPageView = view.FindViewById(Resource.Id.frameMonthBtnNxet))
	        {
		        nextPageView.SetOnClickListener(this);
	        }
            using (var pickDateView = view.FindViewById(Resource.Id.frameMonthPickDate))
	        {
		         pickDateView.SetOnClickListener(this);
                 pickDateView.SetOnTouchListener(this);
	        }
            using (var pickYearView = view.FindViewById(Resource.Id.frameMonthPickYear))
	        {
		        pickYearView.SetOnClickListener(this);
                pickYearView.SetOnTouchListener(this);
	        }            
            using (var gridView = view.FindViewById<GridView>(Resource.Id.frameMonthGridView))
            {
                gridView.ItemClick += OnListItemClick;
                gridView.ItemLongClick += OnItemLongClick;
            }

            switch (page)
            {
                case Page.prev:
                    UpdateAdapter(view, this.currentDate.AddMonths(-1));
                    break;
                case Page.curr:
                    UpdateAdapter(view, this.currentDate);
                    break;
                case Page.next:
                    UpdateAdapter(view, this.currentDate.AddMonths(1));
                    break;
            }
                

            return view;
        }

        /// <summary>
        /// On opening, builds the prev and next pages and adds them into their carousel slots, then
        /// builds the shared calendar for the current year.
        /// </summary>
        private void CreateHiddenViews()
        {
            using (ViewGroup viewGroupPrev = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.prevViewID))
            {
                using (View viewPrev = CreatePage(Page.prev))
                {
                    if (viewPrev != null)
                    {
                        viewGroupPrev.AddView(viewPrev);
                    }
                }
            }
            using (ViewGroup viewGroupNext = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.nextViewID))
            {
                using (View viewNext = CreatePage(Page.next))
                {
                    if (viewNext != null)
                    {
                        viewGroupNext.AddView(viewNext);
                    }
                }
            }
                       
            YearAdapter.calendarView.CreateCalendar(currentDate.Year);
        }

        
        /// <summary>
        /// Called once the fragment is open; the side pages are built only at this point.
        /// </summary>
        protected override void OnFragmentOpened()
        {
            CreateHiddenViews();
        }

        /// <summary>
        /// Dispatches by view id. The button with id frameMonthBtnNxet opens the carousel's prev
        /// page and frameMonthBtnPrev opens its next page, matching the callbacks above where a
        /// "next" page is earlier in time. The date picker returns to the calendar, and the year
        /// picker goes back to the year view for currentDate.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.frameMonthBtnNxet)
            {
                carouselLayout.OpenPrev();
                return;
            }
            if (v.Id == Resource.Id.frameMonthBtnPrev)
            {
                carouselLayout.OpenNext();
                return;
            }
            if ( v.Id == Resource.Id.frameMonthPickDate)
            {
                FenvivelFragment.Back(new NavCalendarFragment(true));
                return;
            }
            if (v.Id == Resource.Id.frameMonthPickYear)
            {
                FenvivelFragment.Back(new NavYearFragment(currentDate));
                return;
            }            
        }

        /// <summary>
        /// Uses the tapped position directly as an index into the adapter's items to get that day's
        /// date, then goes back to the calendar at that date.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var adapter = (e.Parent as GridView).Adapter as MonthAdapter;
            MonthItemModel item = adapter.items[e.Position];

            FenvivelFragment.Back(new NavCalendarFragment(item.Date));
        }
              
        /// <summary>
        /// A long press opens the event fragment for the pressed day through Apply instead of Back.
        /// </summary>
        void OnItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var adapter = (e.Parent as GridView).Adapter as MonthAdapter;
            MonthItemModel item = adapter.items[e.Position];
            
            FenvivelFragment.Apply(new NavEventFragment(new CalendarItemModel(item.Date)));            
        }

        /// <summary>
        /// Goes back to the calendar fragment first and then returns whatever the base Back
        /// reports.
        /// </summary>
        public override bool Back()
        {
            FenvivelFragment.Back(new NavCalendarFragment(true));

            return base.Back();
        }
    }

    /// <summary>
    /// Supplies the day cells of one month grid from a fixed item list. It also remembers each cell
    /// view it hands out so they can be disposed when the data changes or the adapter is disposed.
    /// </summary>
    public class MonthAdapter : BaseAdapter<MonthItemModel>
    {
        private readonly AndroidX.Fragment.App.FragmentActivity context;            
        /// <summary>
        /// Every distinct cell view returned by GetView, kept once each; DisposeViews empties the
        /// list and Dispose sets it to null.
        /// </summary>
        private IList<View> views = new List<View>();
        public readonly IList<MonthItemModel> items;

        /// <summary>
        /// Day-number colour for today's cell.
        /// </summary>
        private Color markColor;
        /// <summary>
        /// Day-number colour for weekend cells.
        /// </summary>
        private Color markBackground;
        /// <summary>
        /// Upper bound on event dots per cell, read from an integer resource and shared by all
        /// three dot groups.
        /// </summary>
        private int maxEvents;

        public MonthAdapter(AndroidX.Fragment.App.FragmentActivity context, IList<MonthItemModel> items)
            : base()
        {
            this.context = context;
            this.items = items;

            this.maxEvents = this.context.Resources.GetInteger(Resource.Integer.max_events);

            views = new List<View>(35);

            this.markColor = this.context.Resources.GetColor(Resource.Color.mark_red);
            this.markBackground = this.context.Resources.GetColor(Resource.Color.mark_grey);            
        }

        void DisposeViews()
        {
            foreach (var view in views)
                view.Dispose();
            views.Clear();
        }

        /// <summary>
        /// Disposes the tracked cell views after the base dispose and then drops the list, so the
        /// adapter cannot produce views afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DisposeViews();
            views = null;

        }

        /// <summary>
        /// Disposes and forgets the tracked cell views before the grid is told to redraw, so the
        /// list only gathers views from the next pass.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            DisposeViews();
            base.NotifyDataSetChanged();
        }
                
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returns no Java object; the click handlers read the typed items list directly instead.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Adds one dot label per event in three passes, grey for expired, then planned, then
        /// completed, all counted against a single running total that stops at maxEvents. For
        /// example, with maxEvents 4 and counts 1, 2 and 3, the cell shows 1 grey, 2 planned and 1
        /// completed dot.
        /// </summary>
        private void ShowDots(ViewGroup eventsCount, MonthItemModel item)
        {
            int count = 0;
            Color color = this.context.Resources.GetColor(Resource.Color.mark_grey);
            for (int i = 0; i < item.ExpiredEventsCount && count < maxEvents; i++)
            {
                count++;
                using (var label = new TextView(this.context))
                {                    
                    label.Text = "•";                    
                    label.SetTextColor(color);
                    eventsCount.AddView(label);
                }
            }

            color = this.context.Resources.GetColor(Resource.Color.event_planned);
            for (int i = 0; i < item.PlannedEventsCount && count < maxEvents; i++)
            {
                count++;
                using (var label = new TextView(this.context))
                {
                    label.Text = "•";
                    label.SetTextColor(color);
                    eventsCount.AddView(label);
                }
            }

            color = this.context.Resources.GetColor(Resource.Color.event_completed);
            for (int i = 0; i < item.CompletedEventsCount && count < maxEvents; i++)
            {
                count++;
                using (var label = new TextView(this.context))
                {
                    label.Text = "•";
                    label.SetTextColor(color);
                    eventsCount.AddView(label);
                }
            }
        }
        /// <summary>
        /// Reuses convertView when the grid supplies one and inflates a cell otherwise. Dots are
        /// cleared first because a recycled cell still holds the previous day's dots.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MonthItemModel item = items[position];

            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.gridview_month_item, parent, false);
            }

            
            using (var eventsCount = view.FindViewById<ViewGroup>(Resource.Id.eventsCount))
            {
                eventsCount.RemoveAllViews();
                ShowDots(eventsCount, item);
            }

            using (var label = view.FindViewById<TextView>(Resource.Id.dayNumberTextView))
            {
                // Day 0 hides the whole cell, so that grid position shows nothing.
                if (item.Day == 0)
                {
                    view.Visibility = ViewStates.Gone;
                }
                else
                {
                    view.Visibility = ViewStates.Visible;

                    label.Text = item.Day.ToString();
                    // Weekend days use the weekend colour and all other days black; for today, the
                    // colour set further down replaces either one.
                    if (item.IsWeekEnd)
                    {
                        label.SetTextColor(this.markBackground);
                    }
                    else
                    {
                        label.SetTextColor(new Color(0, 0, 0));
                    }

                    using (var img = view.FindViewById<ImageView>(Resource.Id.cycle))
                    {
                        if (item.IsToday)
                        {
                            img.Visibility = ViewStates.Visible;                        
                            label.SetTextColor(this.markColor);                       
                        }
                        else
                        {
                            img.Visibility = ViewStates.Gone;                        
                        }
                    }
                }
            }

            // Contains is a linear search on the list, which keeps each recycled view recorded
            // only once.
            if (!views.Contains(view))
            {
                views.Add(view);
            }

            return view;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override MonthItemModel this[int index]
        {
            get
            {
                return items[index];
            }
        }
    }
}
