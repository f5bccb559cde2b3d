/*
 * Shows one day's events in a carousel that keeps the previous and next days ready beside the
 * current one. From that view the user can select, add, edit, delete, activate, move and call.
 * CreatePage inflates each page, wires every control to this fragment's click and touch handlers,
 * and fills the page through UpdateAdapter, which draws the date header and creates or reloads
 * that page's EventAdapter. When the carousel base reports a page change, currentDate shifts by
 * one day and the recycled page is refilled. List taps toggle selection, and UpdatePanels then
 * swaps the action toolbar for the edit panel. Data changes come back through adapter callbacks
 * that reload the neighbour pages, and OnDestroy undoes the listener, adapter and footer wiring.
 */
using System;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Database;

using AndroidX.Fragment.App;


using Org.Fenvivel.JwPlanner.App;
using Org.Fenvivel.JwPlanner.Models;

using AlertDialog = Android.App.AlertDialog;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Modal carousel page for a single day. It implements the click, popup-menu and IEventMove
    /// callbacks itself, so every control it creates points back at this instance.
    /// </summary>
    public class NavEventFragment : CarouselFragment, View.IOnClickListener, PopupMenu.IOnMenuItemClickListener, IEventMove
    {
        #region Public Constructor

        /// <summary>
        /// Defaults to today. panelHeight is 0, which tells PanelHeight to read the dimension on
        /// first use. IsModal and HasPanel are inherited settings fixed here for this fragment.
        /// </summary>
        public NavEventFragment() : base()
        {
            this.IsModal = true;
            this.panelHeight = 0;
            this.HasPanel = false;
            this.currentDate = DateTime.Today;
            this.calendarDay = new CalendarDay(this.currentDate);
        }
        /// <summary>
        /// Opens on the given day; currentDate is taken from item.Date so the two start in step.
        /// </summary>
        public NavEventFragment(CalendarDay item) : this()
        {
            this.calendarDay = item;
            this.currentDate = item.Date;
        }

#endregion

        #region Public attributes

        /// <summary>
        /// Tag placed on the carousel layout in OnCreate.
        /// </summary>
        public const string key = "event";

        #endregion

        #region Private properties

        /// <summary>
        /// Local names for the base carousel's three container IDs: previous, current and next day.
        /// </summary>
        private const int ViewEventPrevId = CarouselFragment.prevViewID;
        private const int ViewEventId = CarouselFragment.currViewID;
        private const int ViewEventNextId = CarouselFragment.nextViewID;

        /// <summary>
        /// Typed arrays of drawable resources. The first is indexed by month (0 for January), the
        /// second by the result of getSeason. They are held from OnCreate until they are recycled
        /// in OnDestroy.
        /// </summary>
        private TypedArray monthImageArray;
        private TypedArray seasonImageArray;
        /// <summary>
        /// Cached slide distance for the toolbars in pixels; 0 means it has not been read yet.
        /// </summary>
        private int panelHeight;

#endregion

        #region Public properties

        /// <summary>
        /// Date descriptor whose WeekDay, Day and Month texts fill each page header. All pages
        /// share this one instance, and UpdateAdapter calls Update on it for whichever page it is
        /// filling. It is saved as a string with the instance state.
        /// </summary>
        public CalendarDay calendarDay
        {
            get;
            set;
        }
        /// <summary>
        /// Day shown by the current page; the neighbour pages use one day either side. It is
        /// compared with DateTime.Today using ==, so it is expected to carry no time of day.
        /// </summary>
        public DateTime currentDate
        {
            get;
            set;
        }
        /// <summary>
        /// Exposes the base class's carousel layout; UpdateHiddenViews reaches the neighbour pages'
        /// content through it.
        /// </summary>
        public CarouselLayout CarouselLayout
        {
            get
            {
                return this.carouselLayout;
            }
        }

        /// <summary>
        /// Distance the action toolbar and edit panel slide to leave view. It is read on first use
        /// rather than in the constructor, because the fragment is not attached there and Resources
        /// cannot be read yet.
        /// </summary>
        private int PanelHeight
        {
            get
            {
                if (this.panelHeight == 0) //first time
                {
                    this.panelHeight = (int)(this.Resources.GetDimension(Resource.Dimension.my_spacing_normal));
                }

                return this.panelHeight;
            }
        }

        #endregion

        #region Public Fragment override methods

        /// <summary>
        /// The image arrays are loaded ahead of the base call so they are in place for
        /// UpdateAdapter, which indexes both for every page it fills.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            monthImageArray = this.Activity.Resources.ObtainTypedArray(Resource.Array.month_images);
            seasonImageArray = this.Activity.Resources.ObtainTypedArray(Resource.Array.season_images);

            base.OnCreate(savedInstanceState);

            // Set tag on base class variable
            this.carouselLayout.Tag = key;
        }
        /// <summary>
        /// Restores the day from the bundle written by OnSaveInstanceState; with no bundle the
        /// constructor values stay. currentDate round-trips through ToBinary and FromBinary, which
        /// keeps its DateTimeKind. calendarDay round-trips through its string form.
        /// </summary>
        public override void OnCreateStorageValue(Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                this.currentDate = DateTime.FromBinary(savedInstanceState.GetLong("currentDate"));
                this.calendarDay = new CalendarDay(savedInstanceState.GetString("calendarDay"));
            }
        }
        /// <summary>
        /// These keys must match the ones read in OnCreateStorageValue.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutLong("currentDate", this.currentDate.ToBinary());
            outState.PutString("calendarDay", calendarDay.ToString());

            base.OnSaveInstanceState(outState);
        }
        /// <summary>
        /// Undoes the list setup that UpdateAdapter performs on its first call. It unhooks
        /// OnListItemClick, disposes and clears the adapter, and removes the footer, found by the
        /// tag that CreateFooter gives it. A list that never received an adapter is left alone.
        /// </summary>
        private void DisposeListView(ViewGroup view)
        {
            using (var list = view.FindViewById<ListView>(Resource.Id.eventList))
            {
                if (list != null)
                {
                    if (list.Adapter != null)
                    {
                        list.ItemClick -= OnListItemClick;
                        list.Adapter.Dispose();
                        list.Adapter = null;
                        // The footer's touch listener and children are cleared before it is taken
                        // off the list.
                        using (var footer = list.FindViewWithTag("footer"))
                        {
                            footer.SetOnTouchListener(null);
                            (footer as ViewGroup).RemoveAllViews();
                            list.RemoveFooterView(footer);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Detaches the click and touch listeners that CreatePage set on each control of a page, so
        /// no control keeps calling back into this fragment after teardown. Any control that is not
        /// found is skipped.
        /// </summary>
        private void NotificationsRemove(View view)
        {
            using (View so = view.FindViewById(Resource.Id.textNotificationSo))
            {
                if (so != null)
                {
                    so.SetOnClickListener(null);
                    so.SetOnTouchListener(null);
                }
            }
            using (View dateLink = view.FindViewById(Resource.Id.textCurrentDateLink))
            {
                if (dateLink != null)
                {
                    dateLink.SetOnClickListener(null);
                    dateLink.SetOnTouchListener(null);
                }
            }
            using (View back = view.FindViewById(Resource.Id.calendariActionItemBack))
            {
                if (back != null)
                {
                    back.SetOnClickListener(null);
                    back.SetOnTouchListener(null);
                }
            }
            using (View service = view.FindViewById(Resource.Id.calendariActionItemService))
            {
                if (service != null)
                {
                    service.SetOnClickListener(null);
                    service.SetOnTouchListener(null);
                }
            }
            using (View visit = view.FindViewById(Resource.Id.calendariActionItemVisit))
            {
                if (visit != null)
                {
                    visit.SetOnClickListener(null);
                    visit.SetOnTouchListener(null);
                }
            }
            using (View cong = view.FindViewById(Resource.Id.calendariActionItemCong))
            {
                if (cong != null)
                {
                    cong.SetOnClickListener(null);
                    cong.SetOnTouchListener(null);
                }
            }
            using (View activity = view.FindViewById(Resource.Id.calendariActionItemActivity))
            {
                if (activity != null)
                {
                    activity.SetOnClickListener(null);
                    activity.SetOnTouchListener(null);
                }
            }
            using (View delete = view.FindViewById(Resource.Id.calendariEditPanelItemDelete))
            {
                if (delete != null)
                {
                    delete.SetOnClickListener(null);
                    delete.SetOnTouchListener(null);
                }
            }
            using (View activate = view.FindViewById(Resource.Id.calendariEditPanelItemActivate))
            {
                if (activate != null)
                {
                    activate.SetOnClickListener(null);
                    activate.SetOnTouchListener(null);
                }
            }
            using (View call = view.FindViewById(Resource.Id.calendariEditPanelItemCall))
            {
                if (call != null)
                {
                    call.SetOnClickListener(null);
                    call.SetOnTouchListener(null);
                }
            }
            using (View edit = view.FindViewById(Resource.Id.calendariEditPanelItemEdit))
            {
                if (edit != null)
                {
                    edit.SetOnClickListener(null);
                    edit.SetOnTouchListener(null);
                }
            }
            using (View moment = view.FindViewById(Resource.Id.calendariEditPanelItemMoment))
            {
                if (moment != null)
                {
                    moment.SetOnClickListener(null);
                    moment.SetOnTouchListener(null);
                }
            }
        }

        /// <summary>
        /// Tears down all three carousel slots in two passes: first the lists, then the control
        /// listeners. It then recycles both typed arrays, as Android requires for TypedArray, and
        /// nulls them so no later call reads a recycled array. Dispose runs last, after the base
        /// teardown.
        /// </summary>
        public override void OnDestroy()
        {
            using (var layout = this.carouselLayout.FindViewById(ViewEventPrevId) as ViewGroup)
            {
                DisposeListView(layout);
            }
            using (var layout = this.carouselLayout.FindViewById(ViewEventId) as ViewGroup)
            {
                DisposeListView(layout);
            }
            using (var layout = this.carouselLayout.FindViewById(ViewEventNextId) as ViewGroup)
            {
                DisposeListView(layout);
            }
            using (var view = carouselLayout.FindViewById(ViewEventPrevId))
            {
                NotificationsRemove(view);
            }
            using (var view = carouselLayout.FindViewById(ViewEventId))
            {
                NotificationsRemove(view);
            }
            using (var view = carouselLayout.FindViewById(ViewEventNextId))
            {
                NotificationsRemove(view);
            }

            monthImageArray?.Recycle();
            seasonImageArray?.Recycle();
            monthImageArray = null;
            seasonImageArray = null;

            base.OnDestroy();

            base.Dispose();
        }

#endregion

        #region Protected CarouselFragment override methods

        /// <summary>
        /// Opening the fragment builds the neighbour days so a page change finds content ready.
        /// </summary>
        protected override void OnFragmentOpened()
        {
            AddHiddenViews();
        }
        /// <summary>
        /// Builds pages for the day before and the day after currentDate and adds each one to its
        /// carousel container. The current page is not touched here.
        /// </summary>
        private void AddHiddenViews()
        {
            using (var eventPrev = carouselLayout.FindViewById<ViewGroup>(ViewEventPrevId))
            {
                using (View prevPage = CreatePage(Page.prev))
                {
                    if (prevPage != null)
                    {
                        eventPrev.AddView(prevPage);
                    }
                }
            }
            using (var eventNext = carouselLayout.FindViewById<ViewGroup>(ViewEventNextId))
            {
                using (View nextPage = CreatePage(Page.next))
                {
                    if (nextPage != null)
                    {
                        eventNext.AddView(nextPage);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads only the event lists of the neighbour pages, for currentDate minus and plus one
        /// day, and leaves their headers as they are. It serves as the completion callback after
        /// adapter changes so the neighbours reflect the latest data.
        /// </summary>
        public void UpdateHiddenViews()
        {
            UpdateList(this.CarouselLayout.ContentPrev, this.currentDate.AddDays(-1));
            UpdateList(this.CarouselLayout.ContentNext, this.currentDate.AddDays(+1));
        }

        /// <summary>
        /// Receives the page being recycled. currentDate steps back one day, and the given view is
        /// refilled for the day before the new currentDate, which is two days before the old one.
        /// Example: a current 10th becomes the 9th, and the view is filled for the 8th.
        /// </summary>
        protected override void OnGetNextPage(object sender, ViewGroup view)
        {
            this.currentDate = this.currentDate.AddDays(-1);
            UpdateAdapter(view, this.currentDate.AddDays(-1));
        }
        /// <summary>
        /// Mirror of OnGetNextPage going forward: a current 10th becomes the 11th, and the view is
        /// filled for the 12th.
        /// </summary>
        protected override void OnGetPrevPage(object sender, ViewGroup view)
        {
            this.currentDate = this.currentDate.AddDays(+1);
            UpdateAdapter(view, this.currentDate.AddDays(+1));
        }
        /// <summary>
        /// Leaving the current page drops all selections; ClearAllSelectedItems also returns the
        /// panels to the action toolbar.
        /// </summary>
        protected override void OnCurrPageFocusExit(object sender, ViewGroup view)
        {
            base.OnCurrPageFocusExit(sender, view);
            using (var list = view.FindViewById<ListView>(Resource.Id.eventList))
            {
                ClearAllSelectedItems(view, list);
            }
        }

#endregion

        #region Private Methods

        /// <summary>
        /// Empty LinearLayout used as a non-selectable last row with height my_spacing_normal. A
        /// ListView row needs AbsListView.LayoutParams, which is why that type is used. The
        /// "footer" tag is how DisposeListView finds the row again.
        /// </summary>
        private View CreateFooter()
        {
            var padding = (int)this.Resources.GetDimension(Resource.Dimension.my_spacing_normal);
            var view = new LinearLayout(this.Activity.ApplicationContext);
            view.Tag = "footer";
            using (var layoutParams = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, padding))
            {
                view.LayoutParameters = layoutParams;
            }
            view.DividerPadding = 0;
            return view;
        }
        /// <summary>
        /// Reloads an existing page's adapter for dt and redraws the list without touching the
        /// header texts or images. The list must already hold the EventAdapter that UpdateAdapter
        /// creates.
        /// </summary>
        private void UpdateList(View view, DateTime dt)
        {
            using (var list = view.FindViewById<ListView>(Resource.Id.eventList))
            {
                EventAdapter adapter = list.Adapter.ToEventAdapter();
                adapter.Load(dt);
                adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Maps a month to an index into season_images in three-month blocks. December, January and
        /// February give 0; March to May give 1; June to August give 2; September to November give
        /// 3. A date in April therefore returns 1. The -1 branch cannot be reached, because
        /// DateTime.Month is always 1 to 12.
        /// </summary>
        private int getSeason(DateTime date)
        {
            int month = date.Month;

            if ((month == 12) || ((month >= 1) && (month <= 2)))
            {
                return 0;
            }
            else if ((month >= 3) && (month <= 5))
            {
                return 1;
            }
            else if ((month >= 6) && (month <= 8))
            {
                return 2;
            }
            else if ((month >= 9) && (month <= 11))
            {
                return 3;
            }
            else
                return -1;
        }
        /// <summary>
        /// Fills one page for dt. The shared calendarDay is updated first, then the header texts,
        /// the month and season images and finally the list. The first call for a page builds the
        /// list: top bar height, footer, adapter and click handler. Later calls reuse the adapter,
        /// clear the selections and reload it.
        /// </summary>
        private void UpdateAdapter(View view, DateTime dt)
        {
            calendarDay.Update(dt);

            EventAdapter adapter;
            adapter = null;

            // The link back to today is made Invisible, keeping its space in the layout, when the
            // page shows today. The comparison includes the time of day.
            bool isCurrent = dt == DateTime.Today;
            using (var currentDateLink = view.FindViewById(Resource.Id.textCurrentDateLink))
            {
                currentDateLink.Visibility = (isCurrent) ? ViewStates.Invisible : ViewStates.Visible;
            }

            using (var l_DayLayout = view.FindViewById(Resource.Id.viewDay))
            using (var l_WeekDay = l_DayLayout.FindViewById<TextView>(Resource.Id.textDayOfWeek))
            {
                l_WeekDay.Text = calendarDay.WeekDay;
            }
            using (var l_DateLayout = view.FindViewById(Resource.Id.viewDate))
            {
                using (var l_Day = l_DateLayout.FindViewById<TextView>(Resource.Id.textDayOfMonth))
                {
                    l_Day.Text = calendarDay.Day;
                }
                using (var l_Month = l_DateLayout.FindViewById<TextView>(Resource.Id.textMonthName))
                {
                    l_Month.Text = calendarDay.Month.ToUpper();
                }
            }

            int resId = 0;
            // Month runs from 1 to 12 while the array is zero-based, so January reads index 0. The
            // second argument, 0, is returned when the entry holds no resource.
            resId = monthImageArray.GetResourceId(calendarDay.Date.Month - 1, 0);
            using (Drawable imgMonth = this.Resources.GetDrawable(resId))
            using (var l_Month = view.FindViewById<ImageView>(Resource.Id.monthImage))
            {
                l_Month.SetImageDrawable(imgMonth);
            }
            // getSeason supplies the index; a July date reads index 2.
            resId = seasonImageArray.GetResourceId(getSeason(calendarDay.Date), 0);
            using (Drawable imgSeason = this.Resources.GetDrawable(resId))
            using (var l_Season = view.FindViewById<ImageView>(Resource.Id.seasonImage))
            {
                l_Season.SetImageDrawable(imgSeason);
            }

            using (var list = view.FindViewById<ListView>(Resource.Id.eventList))
            {
                // only create adapter and add footer once
                if (list.Adapter == null)
                {
                    int topControlbarHeight = this.Activity.DisplayHeight();

                    // The top control bar is sized to the value of Activity.DisplayHeight() minus
                    // the viewDay layout height and the measured viewDate height. For example,
                    // 1920 minus 200 minus 150 gives 1570 px. Measure(0, 0) passes UNSPECIFIED
                    // specs, so the date bar reports its natural height.
                    int Height = 0;
                    using (var imgBar = view.FindViewById(Resource.Id.viewDay))
                    {
                        Height = imgBar.LayoutParameters.Height;
                    }
                    using (var bar = view.FindViewById(Resource.Id.viewDate))
                    {
                        bar.Measure(0, 0);
                        Height += bar.MeasuredHeight;
                    }
                    using (var controlbarTop = view.FindViewById(Resource.Id.viewTopControlbar))
                    {
                        Height = this.Activity.DisplayHeight() - Height;
                        controlbarTop.LayoutParameters.Height = Height;
                    }

                    // The footer is added before the adapter is assigned, because ListView on
                    // older Android versions accepts footers only before setAdapter. The false
                    // argument makes the footer row unselectable.
                    using (var controlbarDown = CreateFooter())
                    {
                        list.AddFooterView(controlbarDown, null, false);//Add the Footer to ListView 
                        list.SetFooterDividersEnabled(false);
                    }

                    // The adapter is built for calendarDay.Date after the Update(dt) call above.
                    list.Adapter = new EventAdapter(this.Activity, calendarDay.Date, EventAdapterHelper.Create(dt));

                    list.ItemClick += OnListItemClick;

                    GoToPosition(list);
                }
                else
                {
                    // With an existing adapter, selections are cleared before loading so that
                    // checked positions from the old day do not carry over to the new day's rows.
                    adapter = list.Adapter.ToEventAdapter();

                    ClearAllSelectedItems(view, list);
                    adapter.Load(dt);
                    adapter.NotifyDataSetChanged();

                    // Scrolling back to the top is skipped when the day has no events.
                    if (adapter.Count > 0)
                    {
                        GoToPosition(list);
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls the list so its first row is selected and shown.
        /// </summary>
        private void GoToPosition(ListView listView)
        {
            listView.SetSelection(0);
        }
        /// <summary>
        /// Unchecks every checked row, clears the Selected flag on the matching item, then
        /// refreshes the panels. CheckedItemPositions keys are list positions that include header
        /// rows, so HeaderViewsCount is subtracted to reach adapter.items. With one header, checked
        /// position 3 maps to items[2].
        /// </summary>
        private void ClearAllSelectedItems(View view, ListView listView)
        {
            EventAdapter adapter = listView.Adapter.ToEventAdapter();
            using (var checkeditems = listView.CheckedItemPositions)
            {
                // do a backwards loop since we're deleting
                for (int i = checkeditems.Size(); i > 0; i--)
                {
                    int rowIndex = i - 1;

                    // only do stuff to rows that are checked
                    if (checkeditems.ValueAt(rowIndex) == true)
                    {
                        int dataRowIndex = checkeditems.KeyAt(rowIndex);
                        listView.SetItemChecked(dataRowIndex, false);
                        adapter.items[dataRowIndex - listView.HeaderViewsCount].Selected = false;
                    }
                }
            }

            UpdatePanels(view, listView);
        }

        /// <summary>
        /// Inflates a page and wires each toolbar and edit-panel control to this fragment. It then
        /// parks the edit panel out of view without animation and fills the page for currentDate
        /// minus one day, currentDate itself, or plus one day, depending on page. Any other value
        /// of page leaves the page unfilled.
        /// </summary>
        protected override View CreatePage(int page)
        {
            var view = LayoutInflater
                .From(this.Activity.ApplicationContext)
                .Inflate(Resource.Layout.fragment_event, null);

            using (var event_notification_type_so = view.FindViewById(Resource.Id.textNotificationSo))
            {
                event_notification_type_so.SetOnTouchListener(this);
                event_notification_type_so.SetOnClickListener(this);
            }
            using (var event_current_date_link = view.FindViewById(Resource.Id.textCurrentDateLink))
            {
                event_current_date_link.SetOnTouchListener(this);
                event_current_date_link.SetOnClickListener(this);
            }
            using (var event_actionitem_back = view.FindViewById(Resource.Id.calendariActionItemBack))
            {
                event_actionitem_back.SetOnTouchListener(this);
                event_actionitem_back.SetOnClickListener(this);
            }
            using (var event_actionitem_service = view.FindViewById(Resource.Id.calendariActionItemService))
            {
                event_actionitem_service.SetOnTouchListener(this);
                event_actionitem_service.SetOnClickListener(this);
            }
            using (var event_actionitem_visit = view.FindViewById(Resource.Id.calendariActionItemVisit))
            {
                event_actionitem_visit.SetOnTouchListener(this);
                event_actionitem_visit.SetOnClickListener(this);
            }
            using (var event_actionitem_cong = view.FindViewById(Resource.Id.calendariActionItemCong))
            {
                event_actionitem_cong.SetOnTouchListener(this);
                event_actionitem_cong.SetOnClickListener(this);
            }
            using (var event_actionitem_activity = view.FindViewById(Resource.Id.calendariActionItemActivity))
            {
                event_actionitem_activity.SetOnTouchListener(this);
                event_actionitem_activity.SetOnClickListener(this);
            }
            using (var layout = view.FindViewById(Resource.Id.viewEditPanelContainer))
            {
                using (var event_editpanel_edit = layout.FindViewById(Resource.Id.calendariEditPanelItemEdit))
                {
                    event_editpanel_edit.SetOnTouchListener(this);
                    event_editpanel_edit.SetOnClickListener(this);
                }
                using (var event_editpanel_delete = layout.FindViewById(Resource.Id.calendariEditPanelItemDelete))
                {
                    event_editpanel_delete.SetOnTouchListener(this);
                    event_editpanel_delete.SetOnClickListener(this);
                }
                using (var event_editpanel_activate = layout.FindViewById(Resource.Id.calendariEditPanelItemActivate))
                {
                    event_editpanel_activate.SetOnTouchListener(this);
                    event_editpanel_activate.SetOnClickListener(this);
                }
                using (var event_editpanel_call = layout.FindViewById(Resource.Id.calendariEditPanelItemCall))
                {
                    // Without a contacts book the call button is removed from the layout (Gone),
                    // but it is still wired.
                    if (!Session.Instance.HasContactsBook)
                    {
                        event_editpanel_call.Visibility = ViewStates.Gone;
                    }
                    event_editpanel_call.SetOnTouchListener(this);
                    event_editpanel_call.SetOnClickListener(this);
                }
                using (var event_editpanel_moment = layout.FindViewById(Resource.Id.calendariEditPanelItemMoment))
                {
                    event_editpanel_moment.SetOnTouchListener(this);
                    event_editpanel_moment.SetOnClickListener(this);
                }
            }

            //overview visible
            HideEditPanel(view, 0);

            switch (page)
            {
                case Page.prev:
                    UpdateAdapter(view, this.currentDate.AddDays(-1));
                    break;
                case Page.curr:
                    UpdateAdapter(view, this.currentDate);
                    // Only the current page does this, and only when it shows today.
                    if (this.currentDate == DateTime.Today)
                    {
                        AlarmReceiver.RemoveNotify(Activity.Application); //Remove Old Notitie if exist
                    }
                    break;
                case Page.next:
                    UpdateAdapter(view, this.currentDate.AddDays(+1));
                    break;
            }

            return view;
        }
        /// <summary>
        /// Chooses which edit-panel buttons show for selectedCount selected items; UpdatePanels
        /// calls it only with a count above zero. Moment shows when the adapter's
        /// AllSelectedIsEventOnce holds. Activate shows for one selection or when
        /// AllSelectedActivated holds. Edit shows only for a single selection.
        /// </summary>
        private void UpdateEditPanel(View view, int selectedCount, ListView listView = null)
        {
            using (var toolbarview = view.FindViewById(Resource.Id.viewEditPanelContainer))
            {
                EventAdapter adapter = GetAdapter(view, listView);

                //Event more than once
                using (var layout = toolbarview.FindViewById(Resource.Id.calendariEditPanelItemMoment))
                {
                    layout.Visibility = adapter.AllSelectedIsEventOnce() ? ViewStates.Visible : ViewStates.Invisible;
                }
                //Activate
                using (var layout = toolbarview.FindViewById(Resource.Id.calendariEditPanelItemActivate))
                {
                    layout.Visibility = ((selectedCount == 1) || adapter.AllSelectedActivated()) ? ViewStates.Visible : ViewStates.Invisible;
                }
                using (var session_call = toolbarview.FindViewById(Resource.Id.calendariEditPanelItemCall))
                {
                    // Call shows only for a single selection whose item has a ContactId; note that
                    // the selected item is read from currentView, not from view. Without a
                    // contacts book the button stays Gone; with one it is Invisible otherwise.
                    if (selectedCount == 1 && Session.Instance.HasContactsBook)
                    {
                        bool hasContactId = GetSelectedItem(currentView).ContactId.HasValue;
                        session_call.Visibility = hasContactId ? ViewStates.Visible : ViewStates.Invisible;
                    }
                    else
                    {
                        session_call.Visibility = Session.Instance.HasContactsBook ? ViewStates.Invisible : ViewStates.Gone;
                    }
                }
                // With zero selected neither branch runs, so Edit keeps its last visibility.
                if (selectedCount == 1)
                {
                    using (var layout = toolbarview.FindViewById(Resource.Id.calendariEditPanelItemEdit))
                    {
                        layout.Visibility = ViewStates.Visible;
                    }
                }
                if (selectedCount > 1)
                {
                    using (var layout = toolbarview.FindViewById(Resource.Id.calendariEditPanelItemEdit))
                    {
                        layout.Visibility = ViewStates.Invisible;
                    }
                }
            }

        }
        /// <summary>
        /// Slides the action toolbar back to TranslationY 0 and pushes the edit panel down by
        /// PanelHeight, both over the session's short animation time.
        /// </summary>
        private void ShowMainPanel(View view, ListView listView = null)
        {
            int duration = Session.Instance.ConfigShortAnimTime;

            //Slide Up ToolBar
            using (var layout = view.FindViewById(Resource.Id.viewActionGroupLayout))
            {
                // Any running animation is cleared first, and a new one starts only when the
                // toolbar is not already in place.
                layout.ClearAnimation();
                if (layout.TranslationY != 0)
                {
                    layout.Animate()
                        .SetDuration(duration)
                        .SetInterpolator(Session.Instance.DecelerateInterpolator)
                        .TranslationY(0).Start();
                }
            }

            HideEditPanel(view, duration);
        }
        /// <summary>
        /// Opposite of ShowMainPanel: the action toolbar slides down by PanelHeight and the edit
        /// panel slides up to 0.
        /// </summary>
        private void HideMainPanel(View view, ListView listView = null)
        {
            int duration = Session.Instance.ConfigShortAnimTime;

            //Slide Down ToolBar
            using (var layout = view.FindViewById(Resource.Id.viewActionGroupLayout))
            {
                layout.ClearAnimation();
                if (layout.TranslationY != PanelHeight)
                {
                    layout.Animate()
                        .SetDuration(duration)
                        .SetInterpolator(Session.Instance.DecelerateInterpolator)
                        .TranslationY(PanelHeight).Start();
                }
            }

            ShowEditPanel(view, duration, listView);
        }
        /// <summary>
        /// Returns the page's EventAdapter, taken from listView or, when listView is null, from the
        /// list looked up in view.
        /// </summary>
        private EventAdapter GetAdapter(View view, ListView listView = null)
        {
            EventAdapter adapter;
            if (listView == null)
            {
                using (listView = view.FindViewById<ListView>(Resource.Id.eventList))
                {
                    adapter = listView.Adapter.ToEventAdapter();
                }
            }
            else
            {
                adapter = listView.Adapter.ToEventAdapter();
            }

            return adapter;
        }
        /// <summary>
        /// First selected item of the page's adapter, or null when nothing is selected.
        /// </summary>
        private EventModel GetSelectedItem(View view, ListView listView = null)
        {
            EventAdapter adapter = GetAdapter(view, listView);

            return adapter.items.FirstOrDefault(x => x.Selected);
        }
        /// <summary>
        /// Raises the edit panel to TranslationY 0; with duration 0 the move completes at once.
        /// </summary>
        private void ShowEditPanel(View view, int duration, ListView listView = null)
        {
            using (var toolbarview = view.FindViewById(Resource.Id.viewEditPanelContainer))
            {
                toolbarview.ClearAnimation();
                if (toolbarview.TranslationY != 0)
                {
                    toolbarview.Animate()
                        .SetDuration(duration)
                        .SetInterpolator(Session.Instance.DecelerateInterpolator)
                        .TranslationY(0).Start();
                }
            }
        }
        /// <summary>
        /// Drops the edit panel by PanelHeight, out of view. CreatePage uses the default duration
        /// 0, so a new page starts with the panel already hidden.
        /// </summary>
        private void HideEditPanel(View view, int duration = 0)
        {
            using (var toolbarview = view.FindViewById(Resource.Id.viewEditPanelContainer))
            {
                toolbarview.ClearAnimation();
                if (toolbarview.TranslationY != PanelHeight)
                {
                    toolbarview.Animate()
                        .SetDuration(duration)
                        .SetInterpolator(Session.Instance.DecelerateInterpolator)
                        .TranslationY(PanelHeight).Start();
                }
            }
        }
        /// <summary>
        /// Single decision point for the two toolbars. When no item is selected, the action toolbar
        /// shows. Any selection updates the edit buttons for that count and then brings up the edit
        /// panel.
        /// </summary>
        private void UpdatePanels(View view, ListView listView = null)
        {
            int selectedCount = 0;
            selectedCount = GetAdapter(view, listView).CountSelected();

            if (selectedCount == 0)
            {
                ShowMainPanel(view, listView);
            }
            else
            {
                UpdateEditPanel(view, selectedCount, listView);
                HideMainPanel(view, listView);
            }
        }

        /// <summary>
        /// Removes every checked row from the adapter, walking CheckedItemPositions from the end.
        /// With rows 2 and 5 checked, 5 is removed before 2, so the first removal cannot shift row
        /// 2. Each removal passes DoUpdateHiddenViews so the neighbour pages reload afterwards.
        /// </summary>
        private void DeleteItems(View view)
        {
            using (var list = view.FindViewById<ListView>(Resource.Id.eventList))
            {
                EventAdapter adapter = list.Adapter.ToEventAdapter();

                using (var checkeditems = list.CheckedItemPositions)
                {
                    // do a backwards loop since we're deleting
                    for (int i = checkeditems.Size(); i > 0; i--)
                    {
                        int rowIndex = i - 1;

                        // only do stuff to rows that are checked
                        if (checkeditems.ValueAt(rowIndex) == true)
                        {
                            int dataRowIndex = checkeditems.KeyAt(rowIndex);
                            EventModel item = adapter.items[dataRowIndex];

                            list.SetItemChecked(dataRowIndex, false);

                            item.Selected = false;

                            adapter.Remove(item, DoUpdateHiddenViews);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Places a call to the selected item's ContactName through DeviceAction.CallTo. Any
        /// exception is shown in an alert with its message and an OK button that dismisses it.
        /// </summary>
        private void CallTo()
        {
            EventModel item = GetSelectedItem(currentView);

            try
            {
                DeviceAction.CallTo(this, item.ContactName);
            }
            catch (Exception e)
            {
                using (var builder = new AlertDialog.Builder(this.Activity))
                {
                    builder.SetTitle(this.Resources.GetString(Resource.String.call_message_box_title)).SetMessage(e.Message)
                        .SetPositiveButton(this.Resources.GetString(Resource.String.button_text_ok), (sender, args) =>
                        {
                            (sender as IDialogInterface).Dismiss();
                        });
                    using (var dlg = builder.Create())
                    {
                        dlg.Show();
                    }
                }
            }
        }
        /// <summary>
        /// With exactly one selected item, its Activated flag is flipped whichever way it was, and
        /// the item goes to adapter.Activate. With several, each checked item is unchecked and
        /// deselected, and only those currently activated are switched off and passed on, so a
        /// multiple selection can only deactivate. prev is handed to Activate unchanged. Afterwards
        /// the list redraws and the neighbour pages reload.
        /// </summary>
        private void ActivateItems(View view, bool prev)
        {
            using (var list = view.FindViewById<ListView>(Resource.Id.eventList))
            {
                EventAdapter adapter = list.Adapter.ToEventAdapter();

                if (adapter.items.Count(x => x.Selected) == 1)
                {
                    EventModel item = adapter.items.FirstOrDefault(x => x.Selected);
                    // The item's index in adapter.items is used as the list position for
                    // unchecking.
                    int rowIndex = adapter.items.IndexOf(item);

                    list.SetItemChecked(rowIndex, false);

                    item.Selected = false;
                    item.Activated = !item.Activated;

                    adapter.Activate(item, prev);
                }
                else
                {
                    using (var checkeditems = list.CheckedItemPositions)
                    {
                        for (int i = checkeditems.Size(); i > 0; i--)
                        {
                            int rowIndex = i - 1;

                            // only do stuff to rows that are checked
                            if (checkeditems.ValueAt(rowIndex) == true)
                            {
                                int dataRowIndex = checkeditems.KeyAt(rowIndex);
                                EventModel item = adapter.items[dataRowIndex];

                                list.SetItemChecked(dataRowIndex, false);

                                item.Selected = false;

                                if (item.Activated == true)
                                {
                                    item.Activated = false;

                                    adapter.Activate(item, prev);
                                }
                            }
                        }
                    }
                }

                adapter.NotifyDataSetChanged();
            }
            UpdateHiddenViews();
        }

        /// <summary>
        /// Opens EventDlgEdit for item on currentDate. When the dialog reports back,
        /// UpdateEventItem applies the result to the same item instance, using the Recurring value
        /// the dialog supplies.
        /// </summary>
        private void ChangeItem(EventModel item)
        {
            using (FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction())
            {
                //and show the dialog.
                EventDlgEdit dialog = new EventDlgEdit(this.currentDate, item, (sender, args) => UpdateEventItem(item, args.Recurring));
                dialog.Show(ft, null);
            }
        }
        /// <summary>
        /// Creates a draft event of eventType at the next whole hour and opens it in the edit
        /// dialog. EventId -1 marks it as new, and UpdateEventItem checks that value to add the
        /// event rather than update one.
        /// </summary>
        private void AddItem(EventType eventType)
        {

            // One hour ahead with the minutes dropped: at 14:37 this gives 15:00. Seconds remain,
            // but only Hour and Minute are copied. From 23:xx it rolls over to hour 0.
            DateTime dt = DateTime.Now.AddHours(1);
            dt = dt.AddMinutes(-dt.Minute);

            EventModel item = new EventModel
            {
                EventId = (-1).ToString(),
                EventType = eventType,
                Hour = (short)dt.Hour,
                Minute = (short)dt.Minute,
                Activated = true
            };

            ChangeItem(item);
        }

        /// <summary>
        /// Edits the single selected item on the current page; it does nothing when nothing is
        /// selected.
        /// </summary>
        private void EditItem()
        {
            EventModel item = GetSelectedItem(currentView);
            if (item == null)
            {
                return;
            }

            ChangeItem(item);
        }

        /// <summary>
        /// Each move uses a fresh EventMove bound to this fragment through IEventMove and disposes
        /// it afterwards. This overload shifts by minutes; the next one moves to a given DateTime.
        /// </summary>
        private void MoveEvent(View view, int minutes)
        {
            using (EventMove mover = new EventMove(this))
            {
                mover.Apply(view, minutes);
            }
        }
        private void MoveEvent(View view, DateTime dt)
        {
            using (EventMove mover = new EventMove(this))
            {
                mover.Apply(view, dt);
            }
        }

#endregion

        #region Public methods - Override Handlers

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.calendariEditPanelItemMoment)
            {
                // Moment opens a popup of move targets, which OnMenuItemClick answers.
                using (PopupMenu menu = new PopupMenu(this.Activity, v))
                {
                    menu.MenuInflater.Inflate(Resource.Menu.menu_event_moment, (menu.Menu));
                    menu.SetOnMenuItemClickListener(this);

                    DateTime now = System.DateTime.Now;
                    // After 18:00 the "at 18:00" choice is removed. Before that, its title is
                    // formatted with 18:00 in the session's time format. The DateTime built here
                    // only supplies the time of day for formatting.
                    if (now > now.Date.AddHours(18))
                    {
                        menu.Menu.RemoveItem(Resource.Id.action_eventmomentAM6PM);
                    }
                    else
                    {
                        string text = this.Resources.GetString(Resource.String.action_eventmomentAM6PM);
                        text = String.Format(text, new DateTime(2000, 1, 1, 18, 0, 1).ToString(Session.Instance.TimeFormat));
                        menu.Menu.FindItem(Resource.Id.action_eventmomentAM6PM).SetTitle(text);
                    }

                    // The tomorrow-at-10:00 title is formatted the same way and is always offered.
                    string tomorrowText = this.Resources.GetString(Resource.String.action_eventmoment10);
                    tomorrowText = String.Format(tomorrowText, new DateTime(2000, 1, 1, 10, 0, 1).ToString(Session.Instance.TimeFormat));
                    menu.Menu.FindItem(Resource.Id.action_eventmoment10).SetTitle(tomorrowText);
                    menu.Show();
                }
            }

            if (v.Id == Resource.Id.calendariEditPanelItemDelete)
            {
                using (var builder = new AlertDialog.Builder(this.Activity))
                {
                    // Delete asks for confirmation first; only the positive button deletes the
                    // checked rows and refreshes the panels.
                    builder.SetTitle(this.Resources.GetString(Resource.String.deleting_message_box_title)).SetMessage(this.Resources.GetString(Resource.String.deleting_message_box_content))
                        .SetPositiveButton(this.Resources.GetString(Resource.String.action_edit_delete), (sender, args) =>
                        {
                            DeleteItems(currentView);
                            UpdatePanels(currentView);

                            (sender as IDialogInterface).Dismiss();
                        }).SetNegativeButton(this.Resources.GetString(Resource.String.button_text_cancel),
                        (sender, args) =>
                        {
                            (sender as IDialogInterface).Cancel();
                        });
                    using (var dlg = builder.Create())
                    {
                        dlg.Show();
                    }
                }
            }
            if (v.Id == Resource.Id.calendariEditPanelItemActivate)
            {
                // If no selected item is both recurring (any type other than EventOnce) and
                // activated, the change applies at once with prev false. Otherwise the user picks
                // from message_activate_choose_items: choice 0 calls ActivateItems with prev false
                // and choice 1 with prev true. Cancel changes nothing.
                if (!GetAdapter(currentView).items.Any(x => x.Selected && x.RecurringType != RecurringType.EventOnce && x.Activated))
                {
                    ActivateItems(currentView, false);
                    UpdatePanels(currentView);
                    return;
                }

                using (var builder = new AlertDialog.Builder(this.Activity))
                {
                    builder.SetTitle(Resource.String.message_activate_select_level)
                        .SetNegativeButton(this.Resources.GetString(Resource.String.dialog_text_cancel), (sender, args) =>
                        {
                            (sender as IDialogInterface).Cancel();
                        })
                        .SetSingleChoiceItems(Resource.Array.message_activate_choose_items, -1, (sender, args) =>
                        {
                            switch (args.Which)
                            {
                                case 0:
                                    ActivateItems(currentView, false);
                                    UpdatePanels(currentView);
                                    break;
                                case 1:
                                    ActivateItems(currentView, true);
                                    UpdatePanels(currentView);
                                    break;
                            }

                            (sender as IDialogInterface).Dismiss();
                        });
                    using (var dlg = builder.Create())
                    {
                        dlg.Show();
                    }
                }
            }
            if (v.Id == Resource.Id.calendariEditPanelItemCall)
            {
                CallTo();
            }
            if (v.Id == Resource.Id.calendariEditPanelItemEdit)
            {
                EditItem();
            }
            // Each action button starts a new event of a fixed type: Activity gives Common,
            // Service gives Stand, Visit gives Visit, and Cong gives Service.
            if (v.Id == Resource.Id.calendariActionItemActivity)
            {
                AddItem(EventType.Common);
            }
            if (v.Id == Resource.Id.calendariActionItemService)
            {
                AddItem(EventType.Stand);
            }
            if (v.Id == Resource.Id.calendariActionItemVisit)
            {
                AddItem(EventType.Visit);
            }
            if (v.Id == Resource.Id.calendariActionItemCong)
            {
                AddItem(EventType.Service);
            }
            if (v.Id == Resource.Id.calendariActionItemBack)
            {
                FenvivelFragment.Back(new NavCalendarFragment(this.currentDate));
            }
            // Opens the service-item dialog for currentDate. When the database has no item, a
            // blank model is used with IDs of -1 and the day of the month. UpdateServiceItem saves
            // the dialog's result.
            if (v.Id == Resource.Id.textNotificationSo)
            {
                using (FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction())
                {
                    var serviceItem = Session.Instance.SQL.GetServiceItemModel(currentDate);
                    if (serviceItem == null)
                    {
                        serviceItem = new ServiceItemModel { ServiceId = (-1).ToString(), ServiceItemId = (-1).ToString(), Day = (short)currentDate.Day };
                    }

                    ServiceDlgItemEdit dialog = new ServiceDlgItemEdit(currentDate, serviceItem, (sender, args) => UpdateServiceItem(args.Item), null);
                    dialog.Show(ft, null);
                }
            }
            if (v.Id == Resource.Id.textCurrentDateLink)
            {
                // The jump to today goes through Back when the shown day is later than today, and
                // through Apply otherwise; both use a new fragment for today.
                if (currentDate > DateTime.Today)
                {
                    FenvivelFragment.Back(new NavEventFragment(new CalendarDay(DateTime.Today)));
                    return;
                }
                FenvivelFragment.Apply(new NavEventFragment(new CalendarDay(DateTime.Today)));
            }
        }

        /// <summary>
        /// A back press while items are selected only clears the selection and returns false.
        /// Otherwise it navigates to the calendar on currentDate and returns the base result.
        /// </summary>
        public override bool Back()
        {
            using (var list = currentView.FindViewById<ListView>(Resource.Id.eventList))
            {
                if (list.Adapter.ToEventAdapter().CountSelected() > 0)
                {
                    ClearAllSelectedItems(currentView, list);
                    return false;
                }
            }

            FenvivelFragment.Back(new NavCalendarFragment(this.currentDate));
            return base.Back();
        }

        /// <summary>
        /// Pressing one of the four action buttons fades its shadow out and shifts its image 8
        /// units right and down; releasing restores both. Returning v.OnTouchEvent lets the view's
        /// own handling run, so OnClick still fires. Touches on other controls go to the base
        /// handler.
        /// </summary>
        public override bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.calendariActionItemService ||
                v.Id == Resource.Id.calendariActionItemCong ||
                v.Id == Resource.Id.calendariActionItemVisit ||
                v.Id == Resource.Id.calendariActionItemActivity)
            {
                if (e.Action == MotionEventActions.Down)
                {
                    using (var img = v.FindViewById(Resource.Id.shadow))
                    {
                        img.Animate().SetInterpolator(Session.Instance.DecelerateInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime).Alpha(0).Start();
                    }
                    using (var img = v.FindViewById(Resource.Id.image))
                    {
                        img.Animate().SetInterpolator(Session.Instance.DecelerateInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime).TranslationX(8).TranslationY(8).Start();
                    }
                }
                if (e.Action == MotionEventActions.Up)
                {
                    using (var img = v.FindViewById(Resource.Id.shadow))
                    {
                        img.Animate().SetInterpolator(Session.Instance.AccelerateInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime).Alpha(1).Start();
                    }
                    using (var img = v.FindViewById(Resource.Id.image))
                    {
                        img.Animate().SetInterpolator(Session.Instance.AccelerateInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime).TranslationX(0).TranslationY(0).Start();
                    }
                }
                return v.OnTouchEvent(e);
            }
            else
            {
                return base.OnTouch(v, e);
            }
        }

        /// <summary>
        /// Toggles selection for the tapped row and mirrors it in the ListView's checked state.
        /// Positions count header rows, so those are subtracted. Any index at or beyond
        /// adapter.Count, such as the footer row, is ignored; with no header and three events,
        /// position 3 returns early.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var view = e.Parent as ListView;

            EventAdapter adapter = view.Adapter.ToEventAdapter();

            //Position in list minus header offset
            int index = e.Position - view.HeaderViewsCount;

            if (index >= adapter.Count)
            {
                return;
            }

            EventModel item = adapter.items[index];

            item.Selected = !item.Selected;

            // SetItemChecked takes the raw list position, while items uses the header-adjusted
            // index.
            view.SetItemChecked(e.Position, item.Selected);

            UpdatePanels(currentView, view);
        }

        //Add, Edit
        private void UpdateServiceItem(ServiceItemModel item)
        {
            //New?
            if (item.ServiceItemId == (-1).ToString())
            {
                // A new item (ServiceItemId -1) goes through MinuteMovingHelper.AddServiceItem
                // first. Every item, new or not, is then written with UpdateServiceItem.
                MinuteMovingHelper.AddServiceItem(Activity, item, this.currentDate, null);
            }
            Session.Instance.SQL.UpdateServiceItem(item);
        }

        /// <summary>
        /// Completion callback in EventHandler form, passed to adapter changes; it reloads the
        /// neighbour pages.
        /// </summary>
        private void DoUpdateHiddenViews(object sender, EventArgs args)
        {
            UpdateHiddenViews();
        }

        /// <summary>
        /// Applies the edit dialog's result on the current page. The item is deselected and set
        /// activated, then added (EventId -1) or updated in place, and DoUpdateHiddenViews reloads
        /// the neighbours. An update also unchecks the position that Update returns and refreshes
        /// the panels. In both cases the list then reloads for currentDate.
        /// </summary>
        private void UpdateEventItem(EventModel item, Recurring recurring)
        {
            using (var list = currentView.FindViewById<ListView>(Resource.Id.eventList))
            {
                EventAdapter adapter = list.Adapter.ToEventAdapter();

                item.Selected = false;

                //New?
                if (item.EventId == (-1).ToString())
                {
                    item.Activated = true;
                    adapter.Add(item, recurring, DoUpdateHiddenViews);
                    adapter.NotifyDataSetChanged();
                }
                else
                {
                    item.Activated = true;
                    int position = adapter.Update(item, recurring, DoUpdateHiddenViews);
                    list.SetItemChecked(position, item.Selected);
                    UpdatePanels(currentView, list);
                }
            }

            UpdateList(currentView, currentDate);
        }

        /// <summary>
        /// Maps popup entries to moves of the selected events. The action_eventmoment10h entry
        /// moves by 15 minutes, and the 1h to 4h entries move by 60 to 240 minutes. AM6PM moves to
        /// 18:00 today and eventmoment10 to 10:00 tomorrow. For these fixed choices, the panels and
        /// list refresh right after the move.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_eventmoment10h:
                    MoveEvent(currentView, 15);
                    break;
                case Resource.Id.action_eventmoment1h:
                    MoveEvent(currentView, 60);
                    break;
                case Resource.Id.action_eventmoment2h:
                    MoveEvent(currentView, 120);
                    break;
                case Resource.Id.action_eventmoment3h:
                    MoveEvent(currentView, 180);
                    break;
                case Resource.Id.action_eventmoment4h:
                    MoveEvent(currentView, 240);
                    break;
                case Resource.Id.action_eventmomentAM6PM:
                    MoveEvent(currentView, DateTime.Today.AddHours(18));
                    break;
                case Resource.Id.action_eventmoment10:
                    MoveEvent(currentView, DateTime.Today.AddDays(1).AddHours(10));
                    break;
                // The custom entry returns at once; the move and refresh run later in the dialog
                // callback, using the date the user chose.
                case Resource.Id.action_eventmomentCustom:
                    using (FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction())
                    {
                        EventDlgMove dialog = new EventDlgMove((sender, args) =>
                        {
                            MoveEvent(currentView, args.Date);
                            UpdatePanels(currentView);
                            UpdateList(currentView, currentDate);
                        });
                        dialog.Show(ft, null);
                    }
                    return true;
            }

            UpdatePanels(currentView);
            UpdateList(currentView, currentDate);

            return true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Refreshes the current list only when a page exists and it shows today; other days are
        /// left as they are.
        /// </summary>
        public override void UpdateView()
        {
            if (currentView != null)
            {
                if (currentDate == DateTime.Today)
                {
                    UpdateList(currentView, currentDate);
                }
            }
        }
        /// <summary>
        /// Forces a collection across all generations when the system reports low memory.
        /// </summary>
        public override void OnLowMemory()
        {
            System.GC.Collect(System.GC.MaxGeneration);
        }
#endregion
    }
}
