/*
 * Shows a year as a three-page carousel, where each page is a grid of month cells filled by
 * YearAdapter and drawn through the static YearAdapter.calendarView. The field currentDate tracks
 * the centre page's year, is saved and restored through the instance Bundle, and shifts by one
 * year when the carousel recycles a page. Tapping a month opens the month fragment at that month's
 * first day, and the date picker returns to the calendar. OnDestroy releases each slot's adapter
 * and header listeners before the base cleanup.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;
using System;
using System.Collections.Generic;

namespace Org.Fenvivel.JwPlanner
{
    public class NavYearFragment :CarouselFragment,View.IOnClickListener
    {
        /// <summary>
        /// Identifier string for this fragment.
        /// </summary>
        public const string key = "year";
        /// <summary>
        /// Date whose year is shown on the centre page; the prev and next slots show the year
        /// before and after it.
        /// </summary>
        DateTime currentDate;

        public NavYearFragment()
            : base()
        {
            this.currentDate = DateTime.Today;
            this.IsModal = true;
        }

        public NavYearFragment(DateTime currentDate)
            : this()
        {
            this.currentDate = currentDate;
        }

        /// <summary>
        /// Replaces currentDate and rebuilds the shared calendar only when the year differs, so a
        /// date in the same year changes nothing, not even the stored month.
        /// </summary>
        public void UpdateMonthView(DateTime currentDate)        
        {
            if (this.currentDate.Year != currentDate.Year)
            {
                this.currentDate = currentDate;
                YearAdapter.calendarView.CreateCalendar(currentDate.Year);                
            }          
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Restores the saved date only when a bundle exists; otherwise the constructor's value is
        /// kept.
        /// </summary>
        public override void OnCreateStorageValue(Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                currentDate = DateTime.FromBinary(savedInstanceState.GetLong("currentDate"));
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutLong("currentDate", currentDate.ToBinary());
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Only ItemClick is unhooked, because CreatePage attaches only that grid handler here;
        /// nothing happens when the grid or its adapter is missing.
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
                }
            }
        }

        /// <summary>
        /// Clears the listeners on the three header controls this page wires up; the year layout
        /// has no year picker to reset.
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
        }

        /// <summary>
        /// Disposes the adapters in all three slots first, then clears header listeners, and only
        /// then runs base cleanup.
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
        /// Sets the page's year label to the four-digit year.
        /// </summary>
        private void UpdateYear(View view, DateTime dt)
        {
            using (var label = view.FindViewById<TextView>(Resource.Id.frameYearDate))
            {
                label.Text = dt.ToString("yyyy");
            }
        }

        /// <summary>
        /// Creates the grid's adapter on the first fill, otherwise updates and notifies the
        /// existing one. Unlike the month fragment, a page without a grid is skipped entirely,
        /// including its year label.
        /// </summary>
        private void UpdateAdapter(View view, DateTime dt)
        {
            using (var gridView = view.FindViewById<GridView>(Resource.Id.frameMonthGridView))
            {
                if (gridView != null)
                {
                    if (gridView.Adapter == null)
                    {                        
                        YearAdapterHelper.CreateYearAdapter(gridView, Activity, dt);
                    }
                    else
                    {
                        var adapter = YearAdapterHelper.ToYearAdapter(gridView.Adapter);
                        YearAdapterHelper.Update(adapter, dt);
                        (gridView.Adapter as YearAdapter).NotifyDataSetChanged();
                    }
                    UpdateYear(view, dt);
                }
            }
        }

        /// <summary>
        /// Moves one year back and fills the recycled page with the year before the new current
        /// one; from year Y, currentDate becomes Y-1 and the page shows Y-2.
        /// </summary>
        protected override void OnGetNextPage(object sender,ViewGroup view)
        {
            this.currentDate = this.currentDate.AddYears(-1);
            UpdateAdapter(view, this.currentDate.AddYears(-1));
        }

        /// <summary>
        /// Mirror of OnGetNextPage; from year Y, currentDate becomes Y+1 and the page shows Y+2.
        /// </summary>
        protected override void OnGetPrevPage(object sender,ViewGroup view)
        {
            this.currentDate = this.currentDate.AddYears(1);
            UpdateAdapter(view, this.currentDate.AddYears(1));
        }

        protected override void OnCurrPageFocusExit(object sender,ViewGroup view)
        {
        }

        /// <summary>
        /// Inflates one year page, routes the three header controls and month taps to this
        /// fragment, and fills the grid for the slot's year; any other page value leaves the grid
        /// unfilled.
        /// </summary>
        protected override View CreatePage(int page)
        {
            var view = LayoutInflater.From(this.Activity.ApplicationContext).Inflate(Resource.Layout.fragment_year, null);
            using (var layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent))
            {
                view.LayoutParameters = layoutParams;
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
            using (var gridView = view.FindViewById<GridView>(Resource.Id.frameMonthGridView))
            {
                gridView.ItemClick += OnListItemClick;                
            }

            switch (page)
            {
                case Page.prev:
                    UpdateAdapter(view, this.currentDate.AddYears(-1));
                    break;
                case Page.curr:
                    UpdateAdapter(view, this.currentDate);
                    break;
                case Page.next:
                    UpdateAdapter(view, this.currentDate.AddYears(1));
                    break;
            }


            return view;
        }

        /// <summary>
        /// Builds the prev and next pages on the calling thread and posts only the AddView calls to
        /// the UI thread. Unlike the month fragment, it does not rebuild the shared calendar here.
        /// </summary>
        private void CreateHiddenViews()
        {
            using (View viewPrev = CreatePage(Page.prev))
            {
                if (viewPrev != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        using (ViewGroup viewGroupPrev = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.prevViewID))
                        {
                            viewGroupPrev.AddView(viewPrev);
                        }
                    });                  
                }
            }

            using (View viewNext = CreatePage(Page.next))
            {
                if (viewNext != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        using (ViewGroup viewGroupNext = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.nextViewID))
                        {
                            viewGroupNext.AddView(viewNext);
                        }
                    });                  
                }
            }            
        }


        protected override void OnFragmentOpened()
        {
            CreateHiddenViews();
        }

        /// <summary>
        /// Same inverted mapping as the month view: frameMonthBtnNxet opens the carousel's prev
        /// page and frameMonthBtnPrev its next page; the date picker returns to the calendar.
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
            if (v.Id == Resource.Id.frameMonthPickDate)
            {
                FenvivelFragment.Back(new NavCalendarFragment(true));
                return;
            }            
        }

        /// <summary>
        /// Truncates the tapped month's date to its first day and moves forward to that month's
        /// view through Apply.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var adapter = (e.Parent as GridView).Adapter as YearAdapter;

            YearItemModel item = adapter.items[e.Position];
            DateTime date = new DateTime(item.Date.Year, item.Date.Month, 1);        

            FenvivelFragment.Apply(new NavMonthFragment(date));
        }
        
        public override bool Back()
        {
            FenvivelFragment.Back(new NavCalendarFragment(true));

            return base.Back();
        }
    }

    /// <summary>
    /// Supplies one cell per month of a year grid. Each cell has a weekday header, the month name
    /// and a mini-calendar drawn by the static calendarView, and the adapter tracks the views it
    /// hands out for disposal.
    /// </summary>
    public class YearAdapter : BaseAdapter<YearItemModel>
    {
        private readonly AndroidX.Fragment.App.FragmentActivity context;        
        /// <summary>
        /// Cell views handed out so far, one entry per distinct view.
        /// </summary>
        private IList<View> views = new List<View>();
        public readonly IList<YearItemModel> items;

        public YearAdapter(AndroidX.Fragment.App.FragmentActivity context, IList<YearItemModel> items)
            : base()
        {
            this.context = context;
            this.items = items;

            views = new List<View>(12);
        }

        void DisposeViews()
        {
            foreach (var v in views)
                v.Dispose();

            views.Clear();
        }

        /// <summary>
        /// Disposes the tracked views and drops the list before the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposeViews();
            views = null;

            base.Dispose(disposing);
        }

        public override void NotifyDataSetChanged()
        {
            DisposeViews();

            base.NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Shared by every YearAdapter and by both fragments, which call CreateCalendar on it for a
        /// year; its content follows whichever year was built last.
        /// </summary>
        public static CalendarView calendarView = new CalendarView();
        /// <summary>
        /// Same seven-label weekday row as the month page, but styled with ListItemText_Tag.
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
                using (var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1f))//width, height
                {
                    using (var textView = new TextView(Android.App.Application.Context))
                    {
                        textView.Text = Session.CalendarWeekDaysNames[i].ToUpper();
                        textView.SetTextAppearance(Android.App.Application.Context, Resource.Style.ListItemText_Tag);
                        textView.Gravity = GravityFlags.Center;
                        textView.LayoutParameters = layoutParams;

                        footerView.AddView(textView);
                    }
                }
            }

            return footerView;
        }
        /// <summary>
        /// Reuses or inflates a month cell, sets its upper-cased month name, and redraws the
        /// mini-calendar through the shared calendarView.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            YearItemModel item = items[position];
            View view = convertView;

            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.gridview_year_item, parent, false);
            }

            using (var footerViewGroup = view.FindViewById<LinearLayout>(Resource.Id.frameHeaderViewGroup))
            {
                // The header is added only to an empty group, so a recycled cell does not get a
                // second weekday row.
                if (footerViewGroup.ChildCount == 0){
                    using (View footerView = CreateFooterView())
                    {
                        footerViewGroup.AddView(footerView);
                    }
                }                                
            }

            using (var label = view.FindViewById<TextView>(Resource.Id.frameMonthDate))
            {

                label.Text = item.Date.ToString("MMMM").ToUpper();
            }

            using (var content = view.FindViewById<LinearLayout>(Resource.Id.content))
            {            
                // The content is cleared before drawing, because a recycled cell still holds the
                // previous month's calendar.
                content.RemoveAllViews();
                calendarView.AddMonthView(content, item.Date);
            }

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

        public override YearItemModel this[int index]
        {
            get
            {
                return items[index];
            }
        }
    }
}
