/*
 * Shows report periods in a three-page carousel (previous, current, next), each page holding a
 * list of report rows loaded from the database and a footer row with the period's totals. Swiping
 * shifts currentPeriod one step with Dec or Inc and refills the page being recycled. currentPeriod
 * and startDate survive recreation through the saved bundle. Tapping the header, tapping a row, or
 * going back opens a NavServiceFragment for startDate or for the row's date. OnDestroy detaches
 * adapters, footers and listeners from all three pages before disposing the fragment.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public class NavReportFragment : CarouselFragment, View.IOnClickListener
    {
		/// <summary>
		/// Set as the carousel layout's Tag in OnCreate.
		/// </summary>
		public const string key = "report";
		DateTime startDate;
		/// <summary>
		/// Period shown on the current page; the neighbouring pages show currentPeriod.Dec() and
		/// currentPeriod.Inc().
		/// </summary>
		public ReportPeriod currentPeriod { get; set; }

		public CarouselLayout CarouselLayout
		{
			get { return carouselLayout; }
		}

		public NavReportFragment()
		{
			IsLockOrientation = true;
		}

		/// <summary>
		/// startDate is kept so that Back and a header tap can return to the service view for the
		/// date this report was opened from.
		/// </summary>
		public NavReportFragment(DateTime currentDate) : this()
		{
            IsModal = true;
            HasPanel = false;
			currentPeriod = new ReportPeriod(currentDate);
			startDate = currentDate;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			carouselLayout.Tag = key;
		}

		public override void OnCreateStorageValue(Bundle savedInstanceState) {
			if (savedInstanceState != null) {
				// Reverses the ToBinary encoding written in OnSaveInstanceState, so the DateTime
				// Kind is restored along with the value.
				currentPeriod = new ReportPeriod(DateTime.FromBinary(savedInstanceState.GetLong("currentDate")));
				startDate = DateTime.FromBinary(savedInstanceState.GetLong("startDate"));
			}
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			outState.PutLong("currentDate", currentPeriod.CurrentDate.ToBinary());
			outState.PutLong("startDate", startDate.ToBinary());
			base.OnSaveInstanceState (outState);
		}

		/// <summary>
		/// Acts only when the list has an adapter. UpdateAdapter adds the footer and the adapter
		/// together, so RemoveFooter can expect a footer here. Unsubscribing ItemClick keeps the
		/// list from holding this fragment's handler, and disposing the adapter releases the row
		/// views it tracked.
		/// </summary>
		void DisposeListView(ViewGroup view) {
			using (var vTimeline = view.FindViewById<ListView>(Resource.Id.timelineListview)) {
				if (vTimeline != null && vTimeline.Adapter != null) {
					vTimeline.ItemClick -= OnListItemClick;
					vTimeline.Adapter.Dispose();
					vTimeline.Adapter = null;

					RemoveFooter(vTimeline);
				}
			}
		}

		void NotificationsRemove(View view) {
			using (var vToday = view.FindViewById(Resource.Id.report_header_layout)) {
				if (vToday != null) {
					vToday.SetOnClickListener(null);
					vToday.SetOnTouchListener(null);
				}
			}
		}

		public override void OnDestroy()
		{
			// Each of the three page containers is cleaned up in two passes: first its list, then
			// its header listeners. base.Dispose follows base.OnDestroy.
			using (var prevView = carouselLayout.FindViewById(CarouselFragment.prevViewID) as ViewGroup) {
				DisposeListView(prevView);
			}
			using (var currView = carouselLayout.FindViewById(CarouselFragment.currViewID) as ViewGroup) {
				DisposeListView(currView);
			}
			using (var nextView = carouselLayout.FindViewById(CarouselFragment.nextViewID) as ViewGroup) {
				DisposeListView(nextView);
			}
			using (var prevView = carouselLayout.FindViewById(CarouselFragment.prevViewID)) {
				NotificationsRemove(prevView);
			}
			using (var currView = carouselLayout.FindViewById(CarouselFragment.currViewID)) {
				NotificationsRemove(currView);
			}
			using (var nextView = carouselLayout.FindViewById(CarouselFragment.nextViewID)) {
				NotificationsRemove(nextView);
			}
			base.OnDestroy();
			base.Dispose();
		}

		protected override void OnFragmentOpened()
		{
			AddHiddenViews();
		}

		/// <summary>
		/// Fills only the previous and next containers; a null page is not added.
		/// </summary>
		void AddHiddenViews()
		{
			using (var viewGroupPrev = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.prevViewID)) {
				using (var viewPrev = CreatePage(Page.prev)) {
					if (viewPrev != null)
						viewGroupPrev.AddView(viewPrev);
				}
			}
			using (var viewGroupNext = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.nextViewID)) {
				using (var viewNext = CreatePage(Page.next)) {
					if (viewNext != null)
						viewGroupNext.AddView(viewNext);
				}
			}
		}

		/// <summary>
		/// Moves the current period back one step, then fills the recycled view with the period a
		/// further step back. From period P, the current page becomes P.Dec() and this view shows
		/// P.Dec().Dec().
		/// </summary>
		protected override void OnGetNextPage(object sender, ViewGroup view)
		{
			currentPeriod = currentPeriod.Dec();
			UpdateAdapter(view, currentPeriod.Dec());
		}

		/// <summary>
		/// Mirror of OnGetNextPage using Inc: from period P, current becomes P.Inc() and this view
		/// shows P.Inc().Inc().
		/// </summary>
		protected override void OnGetPrevPage(object sender, ViewGroup view)
		{
			currentPeriod = currentPeriod.Inc();
			UpdateAdapter(view, currentPeriod.Inc());
		}

		void AddFooter(ListView listView) {
			using (var vItem = CreateFooter()) {
				// The footer is added as not selectable, with no divider drawn above it.
				listView.AddFooterView(vItem, null, false);
				listView.SetFooterDividersEnabled(false);
			}
		}

		void RemoveFooter(ListView listView) {
			using (var vItem = listView.FindViewWithTag("footer") as ViewGroup) {
				vItem.SetOnClickListener(null);
				vItem.RemoveAllViews();
				listView.RemoveFooterView(vItem);
			}
		}

		/// <summary>
		/// Reuses the report row layout, so the total cells line up with the row columns. Invisible
		/// rather than Gone keeps the change column's width. The Tag lets RemoveFooter find the
		/// footer, and the Id lets UpdateTotal find it.
		/// </summary>
		View CreateFooter()
		{
			// Create the height of the viewfooter
			var height = Resources.GetDimension(Resource.Dimension.report_footer_height);

			var vFooter = new LinearLayout(Activity);
			vFooter.Id = Resource.Id.footerAdLayout;
			vFooter.Tag = "footer";

			Activity.LayoutInflater.Inflate(Resource.Layout.ReportItemLayout, vFooter);

			using (var vMinutes = vFooter.FindViewById(Resource.Id.report_item_change)) {
				vMinutes.Visibility = ViewStates.Invisible;
			}
            using (var c = vFooter.FindViewById<TextView>(Resource.Id.report_item_date_t))
				c.Text = Resources.GetString(Resource.String.txt_total);
            using (var c = vFooter.FindViewById<TextView>(Resource.Id.report_item_note_t))
				c.Text = string.Empty;

			vFooter.DividerPadding = 0;

			return vFooter;
		}

		/// <summary>
		/// On a page's first fill, when the list has no adapter, the list container is sized to the
		/// display height minus the header and the optional show-all bar, and the footer, adapter
		/// and click handler are attached. Later calls only reload the existing adapter through
		/// UpdateList.
		/// </summary>
		void UpdateAdapter(View view, ReportPeriod period) {
			using (var dateView = view.FindViewById<TextView>(Resource.Id.month)) {
				dateView.Text = string.Format(Resources.GetString(Resource.String.report_date_title), period.Title).ToUpper();
			}

			using (var listView = view.FindViewById<ListView>(Resource.Id.timelineListview)) {
				if (listView.Adapter == null) {
					var height = DensityExtensions.DisplayHeight(Activity);
					var headerHeight = 0;
					using (var vHeader = view.FindViewById(Resource.Id.header)) {
						headerHeight = vHeader.LayoutParameters.Height;
					}
					using (var vShowAllLayout = view.FindViewById(Resource.Id.showAllLayout)) {
						if (vShowAllLayout != null) {
							// Measuring with unspecified specs gives the bar's natural height
							// before layout has run.
							vShowAllLayout.Measure(0, 0);
							headerHeight += vShowAllLayout.MeasuredHeight;
						}
					}
					using (var vList = view.FindViewById(Resource.Id.layout1)) {
						height -= headerHeight;
						vList.LayoutParameters.Height = height;
					}

					AddFooter(listView);
					// Rows are loaded for period, while the adapter's currentPeriod field starts
					// as the fragment's currentPeriod.
					listView.Adapter = new ReportAdapter(Activity, currentPeriod, ReportAdapterHelper.Create(period));
					listView.ItemClick += OnListItemClick;

					GoToPosition(listView);
					UpdateTotal(view, listView, period);
				}
				else {
					UpdateList(view, period);
				}
			}
		}

		void UpdateTotal(View view, ListView listView, ReportPeriod period) {
			using (var vFooter = view.FindViewById(Resource.Id.footerAdLayout)) {
				// The footer is hidden when the period has no rows.
				vFooter.Visibility = listView.Adapter.ToReportAdapter().Count > 0 ? ViewStates.Visible : ViewStates.Gone;
				var total = Session.Instance.SQL.GetReportTotal(period);
				using (var lbTotal = view.FindViewById<TextView>(Resource.Id.totalStudies)) {
					// A zero total is shown as blank. Studies use two decimals: 2.5 shows as
					// "2.50", with the current culture's separator.
					lbTotal.Text = total.Studies != 0f ? total.Studies.ToString("0.00") : null;
				}
				using (var lbTotal = view.FindViewById<TextView>(Resource.Id.totalVideo)) {
					lbTotal.Text = total.Video != 0 ? total.Video.ToString() : null;
				}
				using (var lbTotal = view.FindViewById<TextView>(Resource.Id.totalPublications)) {
					lbTotal.Text = total.Publications != 0 ? total.Publications.ToString() : null;
				}
				using (var lbTotal = view.FindViewById<TextView>(Resource.Id.totalHours)) {
					// Time is shown if either part is nonzero, so 0 hours 30 minutes still shows
					// Time.
					lbTotal.Text = total.Hours != 0 || total.Minutes != 0 ? total.Time : null;
				}
				using (var lbTotal = view.FindViewById<TextView>(Resource.Id.totalVisits)) {
					lbTotal.Text = total.Visits != 0 ? total.Visits.ToString() : null;
				}
			}
		}

		/// <summary>
		/// Selects the last row so the list opens at its end; with 12 rows, position 11.
		/// </summary>
		void GoToPosition(ListView listView) 
		{
			var total = listView.Adapter.ToReportAdapter().Count;
			if (total > 0) {
				listView.SetSelection(total - 1);
			}
		}

		/// <summary>
		/// Header listeners set here are removed again in NotificationsRemove. A page value other
		/// than prev, curr or next leaves the list unfilled.
		/// </summary>
		protected override View CreatePage(int page) {
			var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.ReportDateLayout, null);

			using (var vToday = view.FindViewById(Resource.Id.report_header_layout)) {
				vToday.SetOnTouchListener(this);
				vToday.SetOnClickListener(this);
			}

			switch (page)
			{
				case Page.prev:
                    UpdateAdapter(view, currentPeriod.Dec());
					break;
				case Page.curr:
					UpdateAdapter(view, currentPeriod);
					break;
				case Page.next:
					UpdateAdapter(view, currentPeriod.Inc());
					break;
			}

			return view;
		}

		public void OnClick(View v)
		{
			switch (v.Id)
			{
                case Resource.Id.report_header_layout:
					FenvivelFragment.Back(new NavServiceFragment(startDate));
					break;
				default:
					break;
			}
		}

		public override bool Back()
		{
			FenvivelFragment.Back(new NavServiceFragment(startDate));
			return base.Back();
		}

		void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// e.Position counts header views, so subtracting HeaderViewsCount gives the adapter
			// index. Positions at or past Count belong to the footer and are ignored.
			var listView = (e.Parent as ListView);
			var adapter = listView.Adapter.ToReportAdapter();
			var position = e.Position;
			position = position - listView.HeaderViewsCount;

			if(position >= adapter.Count)
				return;

			var item = adapter.items[position];
			FenvivelFragment.Back(new NavServiceFragment(item.Date));
		}

		void UpdateList (View view, ReportPeriod period)
		{
			using (var listView = view.FindViewById<ListView>(Resource.Id.timelineListview)) {
				var adapter = listView.Adapter.ToReportAdapter();
				adapter.Load(period);
				adapter.NotifyDataSetChanged();

				GoToPosition(listView);
				UpdateTotal(view, listView, period);
			}
		}

		/// <summary>
		/// Refreshes the current page only while currentPeriod.CurrentDate equals today.
		/// </summary>
		public override void UpdateView ()
		{
			if (currentView != null) {
                if(currentPeriod.CurrentDate == DateTime.Today)
                {
                    UpdateList(currentView, currentPeriod);
                }				
			}
		}
	}
}
