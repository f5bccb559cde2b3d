/*
 * Runs a month-by-month service log inside a three-slot carousel. Each page shows one month's
 * entries in a ListView with a comment header and an "add" footer, plus a totals panel and a
 * studies field that are saved through Session.Instance.SQL. currentDate is the shared state:
 * swipe callbacks shift it by a month and refill the recycled slot, while CreatePage and
 * UpdateAdapter build or refresh a page for any given month. Tapping items toggles selection,
 * which swaps the main panel for an edit panel. Clicks and popup-menu choices go through OnClick
 * and OnMenuItemClick to dialogs, database writes and report sharing, and OnDestroy detaches
 * listeners and adapters from all three slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using Android.Content;
using Android.Runtime;
using Android.Graphics;
using Android.Text;
using Android.Views.InputMethods;
using Android.Animation;
using Org.Fenvivel.JwPlanner.Models;
using Org.Fenvivel.JwPlanner.Views;
using Android.Util;
using Android.Net;
using Android.Content.PM;


namespace Org.Fenvivel.JwPlanner
{
	public class NavServiceFragment: CarouselFragment, View.IOnClickListener, ViewTreeObserver.IOnGlobalLayoutListener, PopupMenu.IOnMenuItemClickListener, TextView.IOnEditorActionListener
	{
		/// <summary>
		/// Tag given to the carousel layout in OnCreate.
		/// </summary>
		public const string key = "service";


		/// <summary>
		/// Month shown on the centre page. Only its year and month matter for lookups, except in
		/// AddItem and CreateDaysArray, which also read its day. The swipe handlers move it one
		/// month at a time.
		/// </summary>
		public DateTime currentDate { get; set; }
		/// <summary>
		/// Cached panel height in pixels. Zero means it has not been read yet, which is why the
		/// constructor resets it.
		/// </summary>
		int panelHeight;
		/// <summary>
		/// Reads the height_panel dimension on first use and reuses it afterwards. This is the
		/// distance the edit panel is pushed down to hide it, and it is also subtracted from the
		/// list height.
		/// </summary>
		int PanelHeight
		{
			get
			{
				if (panelHeight == 0)
				{
					panelHeight = (int)Resources.GetDimension (Resource.Dimension.height_panel);
				}
				return panelHeight;
			}
		}
		/// <summary>
		/// Set while the keyboard is judged visible. OnGlobalLayout uses it to notice the moment
		/// the keyboard closes, so the studies value is saved once per close rather than on every
		/// layout pass.
		/// </summary>
		bool softInputVisibled;

		public CarouselLayout CarouselLayout 
		{ 
			get
			{
				return carouselLayout;
			}
		}

		public NavServiceFragment ()
		{
			panelHeight = 0;
			currentDate = DateTime.Today;
		}
		/// <summary>
		/// Opens the carousel on a chosen month instead of today.
		/// </summary>
		public NavServiceFragment (DateTime currentDate) : this()
		{
			this.currentDate = currentDate;
		}

		public override void OnCreate (Bundle savedInstanceState) 
		{
			base.OnCreate (savedInstanceState);
			// The carousel layout is tagged here, so it has to exist by the time OnCreate runs.
			carouselLayout.Tag = key;
		}
		/// <summary>
		/// Restores the month saved by OnSaveInstanceState, using the DateTime binary round-trip. A
		/// null bundle keeps the constructor's date.
		/// </summary>
		public override void OnCreateStorageValue (Bundle savedInstanceState) 
		{
			if (savedInstanceState != null)
			{
				currentDate = DateTime.FromBinary(savedInstanceState.GetLong ("currentDate"));
			}
		}
		public override void OnSaveInstanceState (Bundle outState)
		{
			outState.PutLong ("currentDate", currentDate.ToBinary ());
			base.OnSaveInstanceState (outState);
		}
		public override void OnStart ()
		{
			// Registered here and removed in OnStop, so the keyboard-tracking callback only fires
			// while the fragment is started.
			carouselLayout?.ViewTreeObserver.AddOnGlobalLayoutListener (this);
			base.OnStart ();
		}
		public override void OnStop ()
		{
			carouselLayout?.ViewTreeObserver.RemoveOnGlobalLayoutListener (this);
			base.OnStop ();
		}
		/// <summary>
		/// Unhooks one carousel slot. The header and footer are only added together with the
		/// adapter in UpdateAdapter, so they are removed only when an adapter is present.
		/// RemoveFooter has no null check of its own and depends on this guard.
		/// </summary>
		void DisposeListView (ViewGroup view)
		{
			using (EditText monthStudyEditText = view.FindViewById<EditText> (Resource.Id.monthStudyEditText))
			{
				if (monthStudyEditText != null) 
				{
					monthStudyEditText.SetOnEditorActionListener (null);
				}
			}
			using (ListView listView = view.FindViewById<ListView> (Resource.Id.listView))
			{
				if (listView != null && listView.Adapter != null) 
				{
					listView.ItemClick -= OnListItemClick;
					listView.Adapter.Dispose ();
					listView.Adapter = null;
					RemoveFooter (listView);
					RemoveHeader (listView);
				}
			}
		}
		/// <summary>
		/// Clears the click and touch listeners that CreatePage set on the page's buttons, so the
		/// views stop pointing back at this fragment. A missing button is skipped.
		/// </summary>
		void NotificationsRemove (View view)
		{
			using (View btnDonate = view.FindViewById<View>(Resource.Id.btnDonate))
			{
				if (btnDonate != null) {
					btnDonate.SetOnClickListener (null);
				}
			}
			using (View btnDelete = view.FindViewById<View>(Resource.Id.btnDelete))
			{
				if (btnDelete != null) {
					btnDelete.SetOnClickListener (null);
					btnDelete.SetOnTouchListener (null);
				}
			}
			using (View btnEdit = view.FindViewById<View>(Resource.Id.btnEdit))
			{
				if (btnEdit != null) {
					btnEdit.SetOnClickListener (null);
					btnEdit.SetOnTouchListener (null);
				}
			}
			using (View btnOptions = view.FindViewById<View>(Resource.Id.btnOptions))
			{
				if (btnOptions != null) {
					btnOptions.SetOnClickListener (null);
					btnOptions.SetOnTouchListener (null);
				}
			}
			using (View btnReports = view.FindViewById<View>(Resource.Id.btnReports))
			{
				if (btnReports != null) {
					btnReports.SetOnClickListener (null);
					btnReports.SetOnTouchListener (null);
				}
			}
			using (View btnCalendar = view.FindViewById<View>(Resource.Id.btnCalendar))
			{
				if (btnCalendar != null) {
					btnCalendar.SetOnClickListener (null);
					btnCalendar.SetOnTouchListener (null);
				}
			}
		}

		/// <summary>
		/// Runs the list cleanup and then the button cleanup for the previous, current and next
		/// slots, and only then calls base.OnDestroy and disposes the fragment.
		/// </summary>
		public override void OnDestroy ()
		{
			using (ViewGroup prevView = carouselLayout.FindViewById (CarouselFragment.prevViewID) as ViewGroup)
			{
				DisposeListView (prevView);
			}
			using (ViewGroup currView = carouselLayout.FindViewById (CarouselFragment.currViewID) as ViewGroup)
			{
				DisposeListView (currView);
			}
			using (ViewGroup nextView = carouselLayout.FindViewById (CarouselFragment.nextViewID) as ViewGroup)
			{
				DisposeListView (nextView);
			}
			using (View prevView = carouselLayout.FindViewById (CarouselFragment.prevViewID))
			{
				NotificationsRemove(prevView);
			}
			using (View currView = carouselLayout.FindViewById (CarouselFragment.currViewID))
			{
				NotificationsRemove(currView);
			}
			using (View nextView = carouselLayout.FindViewById (CarouselFragment.nextViewID))
			{
				NotificationsRemove(nextView);
			}
			base.OnDestroy ();
			Dispose ();
		}

		protected override void OnFragmentOpened ()
		{
			AddHiddenViews();
		}

		/// <summary>
		/// Fills the previous and next slots after the fragment opens. Each slot gets a page built
		/// from currentDate, one month earlier and one month later.
		/// </summary>
		void AddHiddenViews()
		{
			using (ViewGroup viewGroupPrev = carouselLayout.FindViewById<ViewGroup> (CarouselFragment.prevViewID))
			{
				using (View prevPage = CreatePage (Page.prev))
				{
					if (prevPage != null) 
					{
						viewGroupPrev.AddView (prevPage);
					}
				}
			}
			using (ViewGroup viewGroupNext = carouselLayout.FindViewById<ViewGroup> (CarouselFragment.nextViewID))
			{
				using (View nextPage = CreatePage (Page.next)) 
				{
					if (nextPage != null) 
					{
						viewGroupNext.AddView (nextPage);
					}
				}
			}
		}

		/// <summary>
		/// Swiping to the "next" page moves currentDate one month back and refills the recycled
		/// view with the month before that. For example, March becomes February and the view is
		/// loaded with January.
		/// </summary>
		protected override void OnGetNextPage (object sender, ViewGroup view)
		{
			currentDate = currentDate.AddMonths (-1);
			UpdateAdapter (view, currentDate.AddMonths (-1));
		}
		/// <summary>
		/// Mirror of OnGetNextPage: currentDate moves one month forward and the recycled view gets
		/// the month after it. For example, March becomes April and the view gets May.
		/// </summary>
		protected override void OnGetPrevPage (object sender, ViewGroup view)
		{
			currentDate = currentDate.AddMonths (+1);
			UpdateAdapter (view, currentDate.AddMonths (+1));
		}

		/// <summary>
		/// Before the current page is left, it saves the typed studies count, lets the base class
		/// react, clears the item selection and hides a visible keyboard. Each step has its own try
		/// block, so a failure (such as a non-numeric text in Convert.ToInt32) does not stop the
		/// later steps.
		/// </summary>
		protected override void OnCurrPageFocusExit (object sender, ViewGroup view)
		{
			try 
			{ 
				using (EditText monthStudyEditText = currentView.FindViewById <EditText> (Resource.Id.monthStudyEditText))
				{
					if (monthStudyEditText != null) 
					{
						// Empty text is stored as zero studies.
						SaveStudies (monthStudyEditText.Text.Length > 0 ? Convert.ToInt32 (monthStudyEditText.Text) : 0);
					}
				}
			}
			catch
			{
			}
			try 
			{ 
				base.OnCurrPageFocusExit (sender, view);
				using (ListView listView = view.FindViewById<ListView>(Resource.Id.listView))
				{
					ClearAllSelectedItems (view, listView);
				}
			}
			catch
			{
			}
			try 
			{ 
				if (IsSoftInputVisibled())
				{
					using (Handler h = new Handler (Looper.MainLooper)) 
					{
						// The keyboard is hidden after a 500 ms delay on the main looper. Any
						// failure, such as no focused view, is swallowed inside the posted action.
						h.PostDelayed (new Action (() => 
							{
								try
								{
									using (InputMethodManager imm = (InputMethodManager)Activity.GetSystemService (Android.Content.Context.InputMethodService))
									{
										imm.HideSoftInputFromWindow (Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways); 
									}
								}
								catch
								{
								}
							}), 500);
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Saves studies when the keyboard's Done action fires. Returning false leaves the default
		/// handling of the action in place.
		/// </summary>
		public bool OnEditorAction (TextView v, ImeAction actionId, KeyEvent e)
		{
			if (actionId == ImeAction.Done) 
			{
				SaveStudies (v.Text.Length > 0 ? Convert.ToInt32 (v.Text) : 0);
			}
			return false;
		}

		/// <summary>
		/// Inflates one service page and wires every button, the studies field and the edit panel
		/// to this fragment. The page starts with the edit panel hidden and is then loaded with the
		/// month picked by page: prev is one month before currentDate, curr is currentDate, next is
		/// one month after.
		/// </summary>
		protected override View CreatePage (int page)
		{
			View view = LayoutInflater.From (Activity).Inflate (Resource.Layout.service, null);
			DonateEnable (view, false, true);
			using (View btnDonate = view.FindViewById<View>(Resource.Id.btnDonate))
			{
				btnDonate.SetOnClickListener (this);
			}
			using (EditText monthStudyEditText = view.FindViewById <EditText> (Resource.Id.monthStudyEditText))
			{
				monthStudyEditText.SetOnEditorActionListener (this);
			}
			using (View panelEdit = view.FindViewById (Resource.Id.panelEdit))
			{
				using (View btnDelete = panelEdit.FindViewById (Resource.Id.btnDelete))
				{
					btnDelete.SetOnTouchListener (this);
					btnDelete.SetOnClickListener (this);
				}
				using (View btnEdit = panelEdit.FindViewById (Resource.Id.btnEdit))
				{
					btnEdit.SetOnTouchListener (this);
					btnEdit.SetOnClickListener (this);
				}
			}
			using (View btnOptions = view.FindViewById (Resource.Id.btnOptions))
			{
				btnOptions.SetOnTouchListener (this);
				btnOptions.SetOnClickListener (this);
			}
			using (View btnReports = view.FindViewById (Resource.Id.btnReports))
			{
				btnReports.SetOnTouchListener (this);
				btnReports.SetOnClickListener (this);
			}
			using (View btnCalendar = view.FindViewById (Resource.Id.btnCalendar))
			{
				btnCalendar.SetOnTouchListener (this);
				btnCalendar.SetOnClickListener (this);
			}
			HideEditPanel (view);
			switch (page) 
			{
				case Page.prev: UpdateAdapter (view, currentDate.AddMonths (-1));break;
				case Page.curr: UpdateAdapter (view, currentDate);break;
				case Page.next: UpdateAdapter (view, currentDate.AddMonths (+1));break;
			}
			return view;
		}

		/// <summary>
		/// Shows the service comment in the list header, or collapses the header text with Gone
		/// when there is no service or the comment is empty. Finds the header by the "header" tag
		/// that CreateHeader sets.
		/// </summary>
		void UpdateHeader (ListView listView, ServiceModel service)
		{
			using (ViewGroup headerView = listView.FindViewWithTag ("header") as ViewGroup)
			{
				using (TextView txtHeader = headerView.FindViewById<TextView> (Resource.Id.txtHeader))
				{
					if (service != null && !string.IsNullOrEmpty (service.Comment)) 
					{
						txtHeader.Text = service.Comment;
						txtHeader.Visibility = ViewStates.Visible;
					}
					else 
					{
						txtHeader.Text = string.Empty;
						txtHeader.Visibility = ViewStates.Gone;
					}
				}
			}
		}
		/// <summary>
		/// The reports button stays in the layout but is Invisible when the month has no service
		/// record. OnClick also returns early in that case.
		/// </summary>
		void UpdateButtons (View view, ServiceModel service)
		{
			using (View btnReports = view.FindViewById (Resource.Id.btnReports))
			{
				btnReports.Visibility = (service == null ? ViewStates.Invisible : ViewStates.Visible);
			}
		}

		/// <summary>
		/// Undoes AddHeader: it detaches the click listener, empties the header and removes it from
		/// the list. Nothing is done if no view tagged "header" exists.
		/// </summary>
		void RemoveHeader (ListView listView)
		{
			using (ViewGroup headerView = listView.FindViewWithTag ("header") as ViewGroup)
			{
				if (headerView != null) 
				{
					headerView.SetOnClickListener (null);
					headerView.RemoveAllViews ();
					listView.RemoveHeaderView (headerView);
				}
			}
		}
		/// <summary>
		/// The header is added as non-selectable, so taps reach its own click listener, which opens
		/// the comment menu in OnClick, instead of ListView's item click.
		/// </summary>
		void AddHeader (ListView listView, ServiceModel service)
		{
			using (View header = CreateHeader (service != null ? service.Comment : string.Empty))
			{
				listView.AddHeaderView (header, null, false);
			}
		}
		/// <summary>
		/// Builds the comment header in code. The Id headerView routes its clicks in OnClick, and
		/// the "header" tag lets UpdateHeader and RemoveHeader find it again.
		/// </summary>
		View CreateHeader (string comment)
		{
			int dropdownPaddingTop = (int)(Resources.GetDimension (Resource.Dimension.height_panel));
			int dropdownPaddingLeft = (int)(Resources.GetDimension (Resource.Dimension.dropdown_padding_left));
			LinearLayout view = new LinearLayout (Activity);
			view.Id = Resource.Id.headerView;
			view.Tag = "header";
			view.SetPadding (dropdownPaddingLeft, 0, dropdownPaddingLeft, 0);
			using (AbsListView.LayoutParams headerParams = new AbsListView.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)) 
			{
				view.LayoutParameters = headerParams;
			}
			using (TextView txtHeader = new TextView (Activity)) 
			{
				txtHeader.Id = Resource.Id.txtHeader;
				txtHeader.SetTextAppearance (Activity, Resource.Style.FenvivelPanelYellow);
				txtHeader.Text = comment;
				using (ViewGroup.LayoutParams lp = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent))
				{
					txtHeader.LayoutParameters = lp;
					txtHeader.Gravity = GravityFlags.Center;
				}
				view.Background = Resources.GetDrawable (Resource.Drawable.BtnYellowSelector);
				view.AddView (txtHeader);
				view.SetOnClickListener (this);
			}
			view.DividerPadding = 0;
			return view;
		}
		/// <summary>
		/// Like the header, the footer is added as non-selectable and handles clicks itself.
		/// </summary>
		void AddFooter (ListView listView)
		{
			using (View footer = CreateFooter ())
			{
				listView.AddFooterView (footer, null, false);
			}
		}
		/// <summary>
		/// Removes the footer found by its "footer" tag. Callers must only call it when the footer
		/// exists, because the lookup result is not null-checked.
		/// </summary>
		void RemoveFooter (ListView listView)
		{
			using (ViewGroup footerView = listView.FindViewWithTag ("footer") as ViewGroup)
			{
				footerView.SetOnClickListener (null);
				footerView.RemoveAllViews ();
				listView.RemoveFooterView (footerView);
			}
		}
		/// <summary>
		/// Builds the "add" footer row with a fixed height of height_panel. Its Id footerView makes
		/// OnClick call AddItem.
		/// </summary>
		View CreateFooter ()
		{
			int footerHeight = (int)(Resources.GetDimension (Resource.Dimension.height_panel));
			LinearLayout view = new LinearLayout (Activity);
			view.Id = Resource.Id.footerView;
			view.Tag = "footer";
			using (AbsListView.LayoutParams footerParams = new AbsListView.LayoutParams (ViewGroup.LayoutParams.MatchParent, footerHeight)) 
			{
				view.LayoutParameters = footerParams;
			}
			using (TextView txtFooter = new TextView (Activity)) 
			{
				txtFooter.SetTextAppearance (Activity, Resource.Style.FenvivelPanelBoldYellow); 
				txtFooter.Text = Resources.GetString (Resource.String.add);
				using (ViewGroup.LayoutParams lp = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent))
				{
					txtFooter.LayoutParameters = lp;
					txtFooter.Gravity = GravityFlags.Center;
				}
				view.Background = Resources.GetDrawable (Resource.Drawable.BtnYellowFooterSelector);
				view.AddView (txtFooter);
				view.SetOnClickListener (this);
			}
			view.DividerPadding = 0;
			return view;
		}
		/// <summary>
		/// Writes the studies count for currentDate's month, creating the month's service record
		/// first if there is none. This means typing a value can create a service row for an
		/// otherwise empty month.
		/// </summary>
		void SaveStudies (int value)
		{
			ServiceModel service = Session.Instance.SQL.GetService (currentDate);
			if (service == null)
			{
				service = Session.Instance.SQL.CreateService (currentDate);
			}
			service.Studies = value;
			Session.Instance.SQL.UpdateService (service);
		}

		/// <summary>
		/// Returns the height of the window's visible frame. This shrinks when the soft keyboard
		/// covers part of the window.
		/// </summary>
		int ComputeUsableHeight ()
		{
			int usableHeight = 0;
			using (Rect rect = new Rect()) 
			{
				carouselLayout.GetWindowVisibleDisplayFrame(rect);
				usableHeight = (rect.Bottom - rect.Top);
			}
			return usableHeight;
		}
		/// <summary>
		/// Treats any difference between the display height and the visible frame height as the
		/// keyboard being shown. For example, 1920 minus 1920 is 0, so the keyboard is judged
		/// hidden.
		/// </summary>
		bool IsSoftInputVisibled () 
		{
			int usableHeight = ComputeUsableHeight ();
			return (DensityExtensions.DisplayHeight (Activity) - usableHeight) != 0;	
		}
		/// <summary>
		/// Runs on every layout pass of the carousel. When the keyboard goes from visible to hidden
		/// while the studies field has focus, it clears the focus and saves the typed value once;
		/// the flag is reset so later passes do not save again.
		/// </summary>
		public void OnGlobalLayout ()
		{
			if (!IsSoftInputVisibled ()) 
			{
				using (EditText monthStudyEditText = currentView.FindViewById <EditText> (Resource.Id.monthStudyEditText))
				{
					if (monthStudyEditText.IsFocused && softInputVisibled) 
					{
						monthStudyEditText.ClearFocus ();
						if (softInputVisibled)
						{
							softInputVisibled = false;
							SaveStudies (monthStudyEditText.Text.Length > 0 ? Convert.ToInt32(monthStudyEditText.Text) : 0);
						}
					}
				}
			}
			else 
			{
				softInputVisibled = true;
			}
		}

		/// <summary>
		/// Loads a page for month dt. The first call on a page adds the header and footer, creates
		/// the adapter and hooks item clicks. Later calls reuse the adapter: they clear the
		/// selection and then either reload the items from the database or empty the list when the
		/// month has no service. Both paths end in UpdateTotal.
		/// </summary>
		void UpdateAdapter (View view, DateTime dt)
		{
			using (TextView txtMonth = view.FindViewById<TextView> (Resource.Id.txtMonth))
			{
				// The five-M pattern gives the full month name, which is then upper-cased with the
				// year.
				txtMonth.Text = dt.ToString ("MMMMM yyyy").ToUpper ();
			}
			using (EditText monthStudyEditText = view.FindViewById <EditText> (Resource.Id.monthStudyEditText))
			{
				// Installs a filter built with bounds 0 and 100 on the studies field. Focus is
				// cleared so a reused page does not keep the cursor from another month.
				monthStudyEditText.SetFilters (new MinMaxInputFilter [] {new MinMaxInputFilter (0, 100)});
				monthStudyEditText.ClearFocus ();
			}
			using (ListView listView = view.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceModel service = Session.Instance.SQL.GetService (dt);
				if (listView.Adapter == null)
				{
					// The header and footer are added before the adapter is assigned, which older
					// ListView versions expect.
					AddHeader (listView, service);
					AddFooter (listView);
					listView.Adapter = new ServiceAdapter (Activity, dt, ServiceAdapterHelper.Create(service));
					listView.ItemClick += OnListItemClick;
					GoToPosition (listView);
				}
				else 
				{
					ServiceAdapter adapter = listView.Adapter.ToServiceAdapter ();
					ClearAllSelectedItems (view, listView);
					if (service != null)
					{
						ServiceAdapterHelper.Load (adapter, service);
						GoToPosition (listView);
					}
					else
					{
						adapter.items.Clear ();
						adapter.NotifyDataSetChanged ();
					}
				}
				UpdateTotal (view, listView, service);
			}
		}
		/// <summary>
		/// Scrolls using the adapter's item count. An empty adapter gives -1 and nothing is
		/// scrolled.
		/// </summary>
		void GoToPosition (ListView listView)
		{
			int lastPosition = listView.Adapter.ToServiceAdapter().Count - 1;
			if (lastPosition > -1)
			{
				listView.SetSelection (lastPosition);
			}
		}

		/// <summary>
		/// Unchecks every checked list row and clears the matching item's Selected flag, then
		/// refreshes the panels. Checked positions include the header rows, so HeaderViewsCount is
		/// subtracted. For example, with one header, list position 3 maps to items[2].
		/// </summary>
		void ClearAllSelectedItems (View view, ListView listView)
		{
			ServiceAdapter adapter = listView.Adapter.ToServiceAdapter();
			using (SparseBooleanArray checkedItemPositions = listView.CheckedItemPositions)
			{
				for (int i = checkedItemPositions.Size(); i > 0; --i)
				{
					int index = (i - 1);
					if (checkedItemPositions.ValueAt(index) == true)
					{
						int listItemPosition = checkedItemPositions.KeyAt(index);
						listView.SetItemChecked(listItemPosition, false);
						adapter.items[listItemPosition - listView.HeaderViewsCount].Selected = false;
					}
				}
			}
			UpdatePanels (view, listView);
		}
		/// <summary>
		/// Reloads the list and totals from the database only when the month has a service.
		/// Otherwise the page is left as it is.
		/// </summary>
		void UpdateList (View view, DateTime dt)
		{
			using (ListView listView = view.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceModel service = Session.Instance.SQL.GetService (dt);
				if (service != null)
				{
					ServiceAdapterHelper.Load (listView.Adapter.ToServiceAdapter(), service);
					UpdateTotal (view, listView, service);
				}
			}
		}
		/// <summary>
		/// The moved-minutes badge shows only when moving minutes is enabled and the count is
		/// positive. Its text is only touched while the option is enabled.
		/// </summary>
		void UpdateIncreasedMinutes (View view, int MinutesMoved)
		{
			using (View containerMoveMinutes = view.FindViewById (Resource.Id.containerMoveMinutes))
			{
				containerMoveMinutes.Visibility = Session.Instance.ConfigIsMoveMinutes && MinutesMoved > 0 ? ViewStates.Visible : ViewStates.Gone;
			}
			if (Session.Instance.ConfigIsMoveMinutes)
			{
				using (TextView txtMoveMinutes = view.FindViewById<TextView> (Resource.Id.txtMoveMinutes))
				{
					txtMoveMinutes.Text = (MinutesMoved > 0 ? string.Format("{0}", MinutesMoved) : string.Empty);
				}
			}
		}
		/// <summary>
		/// Same rule as UpdateIncreasedMinutes, applied to the reduced-minutes badge. Callers pass
		/// the previous month's page here.
		/// </summary>
		void UpdateReducedMinutes (View view, int MinutesMoved)
		{
			using (View containerReducedMinutes = view.FindViewById (Resource.Id.containerReducedMinutes))
			{
				containerReducedMinutes.Visibility = Session.Instance.ConfigIsMoveMinutes && MinutesMoved > 0 ? ViewStates.Visible : ViewStates.Gone;
			}
			if (Session.Instance.ConfigIsMoveMinutes)
			{
				using (TextView txtReducedMinutes = view.FindViewById<TextView> (Resource.Id.txtReducedMinutes))
				{
					txtReducedMinutes.Text = (MinutesMoved > 0 ? string.Format("{0}", MinutesMoved) : string.Empty);
				}
			}
		}
		/// <summary>
		/// Shows the formatted time only when hours or minutes are positive. A zero total clears
		/// the field.
		/// </summary>
		void UpdateTime (View view, ITime time)
		{
			using (TextView txtTime = view.FindViewById<TextView> (Resource.Id.txtTime))
			{
				txtTime.Text = 0 < time.Hours || 0 < time.Minutes ? time.Time : null; 
			}
		}
		/// <summary>
		/// Refreshes the header, the reports button and the totals panel. When a service exists,
		/// the values come from GetServiceTotal, and zero counts are shown as empty fields; without
		/// a service the panel is hidden and every field is cleared. Finally the list is resized to
		/// fill the space left over.
		/// </summary>
		void UpdateTotal (View view, ListView listView, ServiceModel service)
		{
			UpdateHeader (listView, service);
			UpdateButtons (view, service);
			if (service != null)
			{
				using (View totalPanel = view.FindViewById (Resource.Id.totalPanel))
				{
					totalPanel.Visibility = ViewStates.Visible;
				}
				ServiceTotalModel total = Session.Instance.SQL.GetServiceTotal (service);
				UpdateIncreasedMinutes (view, total.MinutesIncreased);
				UpdateReducedMinutes (view, total.MinutesReduced);
				using (TextView monthStudyEditText = view.FindViewById <EditText> (Resource.Id.monthStudyEditText))
				{
					monthStudyEditText.Text = service.Studies == 0 ? null : service.Studies.ToString();
				}
				using (TextView txtvideos = view.FindViewById<TextView> (Resource.Id.txtvideos))
				{
					txtvideos.Text = total.Video == 0 ? null : total.Video.ToString();
				}
				using (TextView txtpublications = view.FindViewById<TextView> (Resource.Id.txtpublications))
				{
					txtpublications.Text = total.Publications == 0 ? null : total.Publications.ToString();
				}
				UpdateTime (view, total);
				using (TextView txtvisits = view.FindViewById<TextView> (Resource.Id.txtvisits))
				{
					txtvisits.Text = total.Visits == 0 ? null : total.Visits.ToString();
				}
			}
			else
			{
				using (View totalPanel = view.FindViewById (Resource.Id.totalPanel))
				{
					totalPanel.Visibility = ViewStates.Gone;
				}
				using (TextView monthStudyEditText = view.FindViewById <EditText> (Resource.Id.monthStudyEditText))
				{
					monthStudyEditText.Text = null;
				}
				using (TextView txtvideos = view.FindViewById<TextView> (Resource.Id.txtvideos))
				{
					txtvideos.Text = null;
				}
				using (TextView txtpublications = view.FindViewById<TextView> (Resource.Id.txtpublications))
				{
					txtpublications.Text = null;
				}
				using (TextView txtTime = view.FindViewById<TextView> (Resource.Id.txtTime))
				{
					txtTime.Text = null;
				}
				using (TextView txtvisits = view.FindViewById<TextView> (Resource.Id.txtvisits))
				{
					txtvisits.Text = null;
				}
			}
			// List height = display height − (dropdown_padding_top + measured totals height) −
			// panel height. For example, 1920 − (40 + 200) − 120 = 1560 pixels.
			int dropdownPaddingTop = (int)(Resources.GetDimension (Resource.Dimension.dropdown_padding_top));
			using (View totalview = view.FindViewById (Resource.Id.totalview))
			{
				totalview.Measure (0, 0);
				dropdownPaddingTop += totalview.MeasuredHeight;
			}
			int height = DensityExtensions.DisplayHeight (Activity);
			listView.LayoutParameters.Height = height - dropdownPaddingTop - PanelHeight;
			listView.RequestLayout ();
		}

		/// <summary>
		/// The Edit button only applies to a single item: it is visible for one selected item and
		/// Invisible for several. With zero selected, nothing changes here because UpdatePanels
		/// shows the main panel instead.
		/// </summary>
		void UpdateEditPanel (View view, int selectedCount)
		{
			if (selectedCount == 1)
			{
				using (View panelEdit = view.FindViewById (Resource.Id.panelEdit))
				{
					using (View btnEdit = panelEdit.FindViewById (Resource.Id.btnEdit))
					{
						btnEdit.Visibility = ViewStates.Visible;
					}
				}
			}
			if (selectedCount > 1)
			{
				using (View panelEdit = view.FindViewById (Resource.Id.panelEdit))
				{
					using (View btnEdit = panelEdit.FindViewById (Resource.Id.btnEdit))
					{
						btnEdit.Visibility = ViewStates.Invisible;
					}
				}
			}
		}
		/// <summary>
		/// Brings the main panel back with the class-wide duration and delay. The end action
		/// disposes itself and then slides the edit panel away, so the edit panel hides only after
		/// the main panel is shown.
		/// </summary>
		void ShowMainPanel(View view)
		{
			Java.Lang.IRunnable endAction = null;
			endAction = new Java.Lang.Runnable(() => 
				{
					if (endAction != null) 
					{
						endAction.Dispose();
						endAction = null;
					}
					HideEditPanel(view);
				});
			FenvivelPanel.Show(duration : duration, delay : delay, endAction : endAction);
		}
		/// <summary>
		/// The edit panel is put in place instantly, using the default zero duration, before the
		/// main panel animates out.
		/// </summary>
		void HideMainPanel(View view)
		{
			ShowEditPanel (view);
			FenvivelPanel.Hide(duration : duration, delay : delay);
		}
		/// <summary>
		/// A TranslationY of 0 is the shown position. The animation is skipped when the panel is
		/// already there, so repeated calls do not restart it.
		/// </summary>
		void ShowEditPanel (View view, int duration = 0, int delay = 0)
		{
			using (View panelEdit = view.FindViewById (Resource.Id.panelEdit))
			{
				panelEdit.ClearAnimation ();
				if (panelEdit.TranslationY != 0)
					panelEdit.Animate ().
						SetDuration (duration).
						SetInterpolator (Session.Instance.DecelerateInterpolator).
						SetStartDelay (delay).
						TranslationY (0);
			}
		}
		/// <summary>
		/// Pushes the edit panel down by PanelHeight to hide it, and does nothing if it is already
		/// at that offset.
		/// </summary>
		void HideEditPanel (View view, int duration = 0, int delay = 0)
		{
			using (View panelEdit = view.FindViewById (Resource.Id.panelEdit))
			{
				panelEdit.ClearAnimation ();
				if (panelEdit.TranslationY != PanelHeight)
					panelEdit.Animate ().
						SetDuration (duration).
						SetInterpolator (Session.Instance.DecelerateInterpolator).
						SetStartDelay (delay).
						TranslationY (PanelHeight);
			}
		}
		/// <summary>
		/// Chooses the panel from the selection count: zero selected shows the main panel, one or
		/// more shows the edit panel with the Edit button set for that count. The list is looked up
		/// from view when none is passed.
		/// </summary>
		void UpdatePanels (View view, ListView listView = null)
		{
			int selectedCount = 0;
			if (listView == null)
			{
				using (ListView listView1 = view.FindViewById<ListView>(Resource.Id.listView))
				{
					selectedCount = ServiceAdapterHelper.CountSelected (listView1.Adapter.ToServiceAdapter ());
				}
			}
			else 
			{
				selectedCount = ServiceAdapterHelper.CountSelected(listView.Adapter.ToServiceAdapter());
			}	
			if (selectedCount == 0)
			{
				ShowMainPanel(view);
			}
			else 
			{
				UpdateEditPanel(view, selectedCount);
				HideMainPanel(view);
			}
		}

		/// <summary>
		/// Deletes every checked item. It walks the checked positions from last to first; because
		/// SparseBooleanArray keeps keys in ascending order, higher positions are removed before
		/// lower ones, so the indexes still to be used stay valid. Afterwards the totals are
		/// refreshed from the database.
		/// </summary>
		void DeleteItems (View view)
		{
			using (ListView listView = view.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceAdapter serviceAdapter =	listView.Adapter.ToServiceAdapter();
				using (SparseBooleanArray checkedItemPositions = listView.CheckedItemPositions)
				{
					for (int i = checkedItemPositions.Size(); i > 0; --i)
					{
						int index = (i - 1);
						if (checkedItemPositions.ValueAt(index))
						{
							int listItemPosition = checkedItemPositions.KeyAt(index);
							ServiceItemModel item = serviceAdapter.items [listItemPosition - listView.HeaderViewsCount];
							item.Selected = false;
							listView.SetItemChecked (listItemPosition, false);
							ServiceAdapterHelper.Remove (serviceAdapter, item);
						}
					} 
				}
				// Once the month is empty while minute moving is on, the previous page's
				// reduced-minutes badge is reset to zero.
				if (Session.Instance.ConfigIsMoveMinutes && serviceAdapter.Count == 0)
				{
					UpdateReducedMinutes (carouselLayout.ContentPrev, 0);
				}
				UpdateTotal (view, listView, Session.Instance.SQL.GetService (currentDate));
			}
		}
		/// <summary>
		/// Builds the day choices for the item dialog. In edit mode it offers every free day plus
		/// the item's own day and points at that day. In add mode it offers only free days and
		/// points at the first free day on or after currentDate's day. For example, with items on
		/// days 3 and 4 and today being the 3rd, the days are 1, 2, 5, … and the index is 2.
		/// </summary>
		ArrayDays CreateDaysArray (ServiceItemModel item, bool appendCurrentDay = true)
		{
			short arrayIndex = -1;
			using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceAdapter adapter = listView.Adapter.ToServiceAdapter();
				int daysInMonth = DateTime.DaysInMonth (currentDate.Year, currentDate.Month);
				List<short> days = new List<short>(daysInMonth);
				if (appendCurrentDay)
				{
					for (short i = 1; i <= daysInMonth; ++i) 
					{
						if (!adapter.items.Any (x => (x.Day == i)) || i == item.Day) 
						{
							days.Add (i);
							if (i == item.Day) 
							{
								arrayIndex = (short)(days.Count - 1);
							}
						}
					}
				}
				else
				{
					// Here -2 marks "today has been reached". It becomes a real index at the next
					// free day. If no free day follows, -2 is returned as is.
					arrayIndex = -1;
					for (short i = 1; i <= daysInMonth; ++i) 
					{
						if (i == currentDate.Day) 
						{
							arrayIndex = -2;
						}
						if (!adapter.items.Any (x => (x.Day == i))) 
						{
							days.Add (i);
							if (arrayIndex == -2) 
							{
								arrayIndex = (short)(days.Count - 1);
							}
						}
					}
				}
				return new ArrayDays () { Days = days.ToArray (), CurrentValue = arrayIndex };
			}
		}
		/// <summary>
		/// Opens the item dialog with the prepared days. When it completes, UpdateServiceItem
		/// applies the result.
		/// </summary>
		void ChangeItem (ServiceItemModel item, bool appendCurrentDay = true)
		{
			ArrayDays arrayDays = CreateDaysArray (item, appendCurrentDay);
			using (FragmentTransaction fm = Activity.SupportFragmentManager.BeginTransaction ())
			{
				var dlg = new ServiceDlgItemEdit(currentDate, item, (sender, args) => 
					{
						UpdateServiceItem (args.Item);
					}, arrayDays);
				dlg.Show (fm, null);
			}
		}

		/// <summary>
		/// An item id of "-1" is the marker UpdateServiceItem uses to treat the dialog result as a
		/// new item. The default day is today's day of the month.
		/// </summary>
		void AddItem ()
		{
			ServiceItemModel item = new ServiceItemModel () 
			{
				ServiceId = (-1).ToString(),
				ServiceItemId = (-1).ToString(),
				Day = (short)currentDate.Day
			};
			ChangeItem (item, appendCurrentDay: false);
		}
		/// <summary>
		/// Edits the first selected item. With no selection nothing opens.
		/// </summary>
		void EditItem ()
		{
			using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceItemModel firstSelected = ServiceAdapterHelper.FirstSelected (listView.Adapter.ToServiceAdapter ());
				if (firstSelected != null)
				{
					ChangeItem (firstSelected, appendCurrentDay: true);
				}
			}
		}
		/// <summary>
		/// Dispatches clicks by view Id. The donate and options checks are separate ifs, and the
		/// rest form one else-if chain starting at the footer. Each branch opens a dialog or menu,
		/// or starts an add or edit.
		/// </summary>
		public void OnClick (View v)
		{
			if (v.Id == Resource.Id.btnDonate)
			{
				using (AlertDialog.Builder builder = new AlertDialog.Builder (Activity))
				{
					builder.SetTitle (Resources.GetString (Resource.String.app_name));
					builder.SetMessage (Resources.GetString (Resource.String.msg_donate));
					builder.SetPositiveButton (Resources.GetString (Resource.String.ok), (sender, args) => 
						{
							DoDonate ();
							(sender as IDialogInterface).Dismiss ();
						});
					builder.SetNegativeButton (Resources.GetString (Resource.String.cancel), (sender, args) => 
						{
							(sender as IDialogInterface).Cancel ();
						});
					using (AlertDialog alertDialog = builder.Create ())
					{
						alertDialog.Show ();
					}
				}
			}
			if (v.Id == Resource.Id.btnOptions)
			{
				using (PopupMenu popupMenu = new PopupMenu (Activity, v))
				{
					popupMenu.MenuInflater.Inflate (Resource.Menu.menu_service, popupMenu.Menu);
					// Menu entries are trimmed to match the month: with no service, the comment
					// and move-minutes entries are removed.
					ServiceModel service = Session.Instance.SQL.GetService (currentDate);
					if (service == null)
					{
						popupMenu.Menu.RemoveItem (Resource.Id.menu_comment);
						popupMenu.Menu.RemoveItem (Resource.Id.menu_move_minutes);
					}
					else
					{
						ServiceMovingModel serviceMoving = Session.Instance.SQL.GetMoveMinutes (service);
						ServiceModel prevService = Session.Instance.SQL.GetPrevServiceFromMoving (service);
						// Move-minutes stays only if the option is enabled, a moving record
						// exists, and the record differs from the stored state (the minutes differ
						// from MinutesIncreased, or it points to another previous service). Its
						// increase choice is then dropped when the record holds zero minutes, and
						// its reduce choice when nothing was added yet.
						if (!(Session.Instance.ConfigIsMoveMinutes && serviceMoving != null && (service.MinutesIncreased != serviceMoving.Minutes || serviceMoving.PrevService != prevService)))
						{
							popupMenu.Menu.RemoveItem (Resource.Id.menu_move_minutes);
						}
						else 
						{
							IMenuItem item = popupMenu.Menu.FindItem (Resource.Id.menu_move_minutes);
							if (serviceMoving.Minutes == 0)
							{
								item.SubMenu.RemoveItem (Resource.Id.menu_move_minutes_increased);
							}
							if (service.MinutesIncreased == 0)
							{
								item.SubMenu.RemoveItem (Resource.Id.menu_move_minutes_reduced);
							}
						}
						using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
						{
							IMenuItem item = popupMenu.Menu.FindItem (Resource.Id.menu_comment);
							// Without a comment, the edit and clear choices are removed.
							// OnMenuItemClick then opens the editor directly from the top-level
							// entry.
							if (string.IsNullOrEmpty (service.Comment))
							{
								item.SubMenu.RemoveItem (Resource.Id.menu_comment_edit);
								item.SubMenu.RemoveItem (Resource.Id.menu_comment_clear);
							}
						}
					}
					popupMenu.SetOnMenuItemClickListener (this);
					popupMenu.Show ();
				}
			}
			if (v.Id == Resource.Id.footerView) 
			{
				AddItem ();
			}
			else if (v.Id == Resource.Id.btnEdit)
			{
				EditItem ();
			}
			else if (v.Id == Resource.Id.btnDelete)
			{
				using (AlertDialog.Builder builder = new AlertDialog.Builder (Activity))
				{
					builder.SetTitle (Resources.GetString (Resource.String.service));
					builder.SetMessage (Resources.GetString (Resource.String.delete));
					builder.SetPositiveButton (Resources.GetString (Resource.String.ok), (sender, args) => 
						{
							DeleteItems (currentView);
							UpdatePanels (currentView);
							(sender as IDialogInterface).Dismiss ();
						});
					builder.SetNegativeButton (Resources.GetString (Resource.String.cancel), (sender, args) => 
						{
							(sender as IDialogInterface).Cancel ();
						});
					using (AlertDialog alertDialog = builder.Create ())
					{
						alertDialog.Show ();
					}
				}
			}
			else if (v.Id == Resource.Id.headerView) 
			{
				using (PopupMenu popupMenu = new PopupMenu (Activity, v))
				{
					popupMenu.MenuInflater.Inflate (Resource.Menu.menu_comment, popupMenu.Menu);
					popupMenu.SetOnMenuItemClickListener (this);
					popupMenu.Show ();
				}
			}
			else if (v.Id == Resource.Id.btnReports)
			{
				// Reports need a service record, so the menu does not open for an empty month.
				if (Session.Instance.SQL.GetService (currentDate) == null) 
				{
					return;
				}
				using (PopupMenu popupMenu = new PopupMenu (Activity, v))
				{
					popupMenu.MenuInflater.Inflate (Resource.Menu.menu_report, popupMenu.Menu);
					// The SMS choice is removed when no installed app handles an smsto: intent.
					var uri = Android.Net.Uri.Parse ("smsto:");
					using (Intent it = new Intent (Intent.ActionSendto, uri))
					{
						if (it.ResolveActivity (Activity.PackageManager) == null) 
						{
							IMenuItem item = popupMenu.Menu.FindItem (Resource.Id.menu_report_send);
							item.SubMenu.RemoveItem (Resource.Id.menu_report_sms);
						}
					}
					// Each messaging share choice is removed when its app package has no launch
					// intent, meaning it is not installed.
					PackageManager packageManager = Activity.PackageManager;
					if (packageManager.GetLaunchIntentForPackage ("com.whatsapp") == null) 
					{
						IMenuItem item = popupMenu.Menu.FindItem (Resource.Id.menu_report_send);
						item.SubMenu.RemoveItem (Resource.Id.menu_report_WhatsApp);
					}
					if (packageManager.GetLaunchIntentForPackage ("org.telegram.messenger") == null) 
					{
						IMenuItem item = popupMenu.Menu.FindItem (Resource.Id.menu_report_send);
						item.SubMenu.RemoveItem (Resource.Id.menu_report_Telegram);
					}
					if (packageManager.GetLaunchIntentForPackage ("com.viber.voip") == null) 
					{
						IMenuItem item = popupMenu.Menu.FindItem (Resource.Id.menu_report_send);
						item.SubMenu.RemoveItem (Resource.Id.menu_report_Viber);
					}
					popupMenu.SetOnMenuItemClickListener (this);
					popupMenu.Show ();
				}
			}
			else if (v.Id == Resource.Id.btnCalendar) 
			{
				using (AlertDialog.Builder builder = new AlertDialog.Builder (Activity))
				{
					View view = Activity.LayoutInflater.Inflate (Resource.Layout.calendar_swipe, null);
					builder.SetView (view);

					CalendarMonthView calendarView = view.FindViewById<CalendarMonthView> (Resource.Id.calendarView);
					// The calendar view is given the first day of currentDate's month, built from
					// its yyyy-MM-dd text.
					long today = CalendarHelper.StrToTime (currentDate.ToString ("yyyy-MM-dd"));
					calendarView.Date = CalendarHelper.GetFirstDayOfMonth(today);

					view.FindViewById<TextView> (Resource.Id.txtMonth).Text = currentDate.ToString ("MMMM").ToUpper ();

					AlertDialog dlg = builder.Create ();
					dlg.Show ();

					// The dialog is measured and moved up by its own height, then animated down to
					// 0 so it slides in from above.
					dlg.Window.DecorView.Measure (0, 0);
					dlg.Window.DecorView.TranslationY = -dlg.Window.DecorView.MeasuredHeight;
					View dialogView = dlg.Window.DecorView;
					dialogView.ClearAnimation();
					dialogView.Animate().SetDuration(duration).SetInterpolator(Session.Instance.DecelerateInterpolator).TranslationY(0f).SetStartDelay(delay); 

					view.FindViewById(Resource.Id.btnCancel).Click += delegate 
					{
						dlg.Cancel();
					};
				}
			}
		}
		/// <summary>
		/// A back press with items selected only clears the selection and returns false. Otherwise
		/// the base class handles it.
		/// </summary>
		public override bool Back()
		{
			using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
			{
				if (ServiceAdapterHelper.CountSelected (listView.Adapter.ToServiceAdapter ()) > 0)
				{
					ClearAllSelectedItems (currentView, listView);
					return false;
				}
			}
			return base.Back();
		}

		/// <summary>
		/// Toggles the tapped item's selection and the list's checked state together, then
		/// refreshes the panels. Positions past the last item, such as the footer, are ignored.
		/// </summary>
		void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e) 
		{
			ListView listView = e.Parent as ListView;
			ServiceAdapter serviceAdapter = listView.Adapter.ToServiceAdapter();
			int serviceItemIndex = (e.Position - listView.HeaderViewsCount);
			if (serviceItemIndex >= serviceAdapter.Count)
			{
				return;
			}
			ServiceItemModel item = serviceAdapter.items[serviceItemIndex];
			item.Selected = !item.Selected;
			listView.SetItemChecked (e.Position, item.Selected);
			UpdatePanels (currentView, listView);
		}

		/// <summary>
		/// Opens the comment dialog for the month. Its result is saved and shown through
		/// UpdateService.
		/// </summary>
		void editComment(ServiceModel service)
		{
			using (FragmentTransaction fm = Activity.SupportFragmentManager.BeginTransaction ())
			{
				var dlg = new ServiceDlgEdit (currentDate, service, (sender, args) =>
					{
						UpdateService (args.Item);
					});
				dlg.Show (fm, null);
			}
		}


		/// <summary>
		/// Builds the plain-text report body: one tab-separated line per total, then the comment
		/// and the display name. The minutes line is left out when minute moving is enabled, and
		/// the name is added only when it is non-empty.
		/// </summary>
		string GetBodyMessage (ServiceModel service)
		{
			ServiceTotalModel total = Session.Instance.SQL.GetServiceTotal (service);
			string body = string.Format("\t{0}\t\t\t{1}\n", Resources.GetString (Resource.String.publications), total.Publications); 
			body += string.Format("\t{0}\t\t\t{1}\n", Resources.GetString (Resource.String.videos), total.Video);
			body += string.Format("\t{0}\t\t\t{1}\n", Resources.GetString (Resource.String.hours), total.Hours);
			if (!Session.Instance.ConfigIsMoveMinutes)
			{
				body += string.Format("\t{0}\t\t\t{1}\n", Resources.GetString (Resource.String.minutes), total.Minutes);
			}
			body += string.Format("\t{0}\t\t\t{1}\n", Resources.GetString (Resource.String.returnVisits), total.Visits);
			body += string.Format("\t{0}\t\t\t{1}\n", Resources.GetString (Resource.String.bibleStudy), service.Studies);
			body += "\n" + service.Comment;
			if (Session.Instance.DisplayName.Length > 0)
				body += "\n" + Session.Instance.DisplayName;
			return body;
		}

		/// <summary>
		/// Handles choices from the options, comment and report menus for currentDate's month. The
		/// service is read once at the start, and true is returned in all cases.
		/// </summary>
		public bool OnMenuItemClick (IMenuItem item)
		{
			using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceModel service = Session.Instance.SQL.GetService (currentDate);
				var id = item.ItemId;
				if (id == Resource.Id.menu_comment)
				{	
					// The top-level comment entry opens the editor only when there is no comment
					// yet. Otherwise its submenu offers edit and clear.
					if (string.IsNullOrEmpty (service.Comment))
					{
						editComment(service);
					}
				} 
				else if (id == Resource.Id.menu_comment_edit) 
				{
					editComment(service);
				}
				else if (id == Resource.Id.menu_comment_clear) 
				{
					// Clearing stores an empty comment and collapses the header text at once.
					service.Comment = string.Empty;
					Session.Instance.SQL.UpdateService (service);
					UpdateHeader (listView, service);
				}
				else if (id == Resource.Id.menu_move_minutes_increased)
				{
					ServiceMovingModel moving = Session.Instance.SQL.GetMoveMinutes (service);
					MoveMinutes (moving);
				}
				else if (id == Resource.Id.menu_move_minutes_reduced)
				{
					RemoveMinutes(service);
				}
				else if (id == Resource.Id.menu_report_view)
				{
					FenvivelFragment.Apply (new NavReportFragment (currentDate));
				}
				else if (id == Resource.Id.menu_report_email)
				{
					if (service == null)
					{
						return true;
					}
					// The message/rfc822 type asks for email apps. The recipient is added only
					// when one is stored, and the subject uses the "Y" year-month pattern for
					// currentDate.
					using (Intent intent = new Intent (Intent.ActionSend))
					{
						RecepientModel recepient = RecepientModel.GetRecepient ();
						if (recepient != null)
						{
							intent.PutExtra (Intent.ExtraEmail, new string[] { recepient.Email });
						}
						intent.PutExtra (Intent.ExtraSubject, string.Format (Resources.GetString (Resource.String.service_report), currentDate.ToString ("Y")));
						intent.PutExtra (Intent.ExtraText, GetBodyMessage (service));
						intent.SetType ("message/rfc822");
						StartActivity (intent);
					}
				}
				else if (id == Resource.Id.menu_report_sms)
				{
					if (service == null)
					{
						return true;
					}
					// Builds an smsto: address with the stored phone number, or a bare smsto: when
					// no recipient exists. The text goes in the sms_body extra.
					Android.Net.Uri uri;
					RecepientModel recepient = RecepientModel.GetRecepient ();
					if (recepient != null)
					{
						uri = Android.Net.Uri.Parse (string.Format ("smsto:{0}", recepient.Phone));
					}
					else 
					{
						uri = Android.Net.Uri.Parse ("smsto:");
					}
					using (Intent intent = new Intent (Intent.ActionSendto, uri))
					{
						string body = string.Format(Resources.GetString (Resource.String.service_report), currentDate.ToString ("Y")) + "\n" + GetBodyMessage (service);
						intent.PutExtra ("sms_body", body);
						StartActivity (intent);
					}
				}
				else if (id == Resource.Id.menu_report_WhatsApp)
				{
					try
					{
						if (service == null)
						{
							return true;
						}
						// Sends the text report to one messaging app via a chooser. A missing app,
						// or any failure while starting it, shows the same toast.
						using (Intent intent = new Intent (Intent.ActionSend))
						{
							intent.SetType ("text/plain");
							using (Intent waIntent = Activity.PackageManager.GetLaunchIntentForPackage ("com.whatsapp"))
							{
								if (waIntent != null)
								{
									intent.SetPackage ("com.whatsapp");
									string body = string.Format(Resources.GetString (Resource.String.service_report), currentDate.ToString ("Y")) + "\n" + GetBodyMessage (service);
									intent.PutExtra (Intent.ExtraText, body);
									StartActivity (Intent.CreateChooser (intent, "Share with"));
								}
								else 
								{
									Toast.MakeText (Context, Resources.GetString (Resource.String.no_WhatsApp), ToastLength.Short).Show ();
								}
							}
						}
					}
					catch
					{
						Toast.MakeText (Context, Resources.GetString (Resource.String.no_WhatsApp), ToastLength.Short).Show ();
					} 
				}
				else if (id == Resource.Id.menu_report_Telegram)
				{
					try
					{
						if (service == null)
						{
							return true;
						}
						// Same flow as the previous branch for another messaging app package, with
						// that app's own toast text.
						using (Intent intent = new Intent (Intent.ActionSend))
						{
							intent.SetType ("text/plain");
							using (Intent tIntent = Activity.PackageManager.GetLaunchIntentForPackage ("org.telegram.messenger"))
							{
								if (tIntent != null)
								{
									intent.SetPackage ("org.telegram.messenger");
									string body = string.Format(Resources.GetString (Resource.String.service_report), currentDate.ToString ("Y")) + "\n" + GetBodyMessage (service);
									intent.PutExtra (Intent.ExtraText, body);
									StartActivity (Intent.CreateChooser (intent, "Share with"));
								}
								else 
								{
									Toast.MakeText (Context, Resources.GetString (Resource.String.no_Telegram), ToastLength.Short).Show ();
								}
							}
						}
					}
					catch
					{
						Toast.MakeText (Context, Resources.GetString (Resource.String.no_Telegram), ToastLength.Short).Show ();
					} 
				}
				else if (id == Resource.Id.menu_report_Viber)
				{
					try
					{
						if (service == null)
						{
							return true;
						}
						// Same flow again for a third messaging app package.
						using (Intent intent = new Intent (Intent.ActionSend))
						{
							intent.SetType ("text/plain");
							using (Intent vIntent = Activity.PackageManager.GetLaunchIntentForPackage ("com.viber.voip"))
							{
								if (vIntent != null)
								{
									intent.SetPackage ("com.viber.voip");
									string body = string.Format(Resources.GetString (Resource.String.service_report), currentDate.ToString ("Y")) + "\n" + GetBodyMessage (service);
									intent.PutExtra (Intent.ExtraText, body);
									StartActivity (Intent.CreateChooser (intent, "Share with"));
								}
								else 
								{
									Toast.MakeText (Context, Resources.GetString (Resource.String.no_Viber), ToastLength.Short).Show ();
								}
							}
						}
					}
					catch
					{
						Toast.MakeText (Context, Resources.GetString (Resource.String.no_Viber), ToastLength.Short).Show ();
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Saves the minutes moving record, then refreshes both pages it affects: the increased
		/// badge and time on the current page, and the reduced badge and time on the previous page,
		/// each recomputed from its own totals.
		/// </summary>
		void MoveMinutes (ServiceMovingModel moving)
		{
			Session.Instance.SQL.UpdateServiceMoving (moving);
			// view
			UpdateIncreasedMinutes(currentView, moving.Minutes);
			UpdateReducedMinutes (carouselLayout.ContentPrev, moving.Minutes);
			ServiceTotalModel totalPrev = Session.Instance.SQL.GetServiceTotal(moving.PrevService);
			UpdateTime (carouselLayout.ContentPrev, totalPrev); // prev
			ServiceTotalModel total = Session.Instance.SQL.GetServiceTotal(moving.Service);
			UpdateTime (currentView, total);
		}
		/// <summary>
		/// Builds a moving record for the current service and its previous service with zero
		/// minutes, and deletes it. Both badges are then reset to zero and both pages' times are
		/// recomputed.
		/// </summary>
		void RemoveMinutes(ServiceModel service)
		{
			ServiceMovingModel moving = new ServiceMovingModel()
			{
				Service = service, // current
				PrevService = Session.Instance.SQL.GetPrevService(service), // prev
				Minutes = 0
			};
			Session.Instance.SQL.RemoveServiceMoving (moving);
			// view
			UpdateIncreasedMinutes(currentView, 0);
			UpdateReducedMinutes (carouselLayout.ContentPrev, 0);
			ServiceTotalModel totalPrev = Session.Instance.SQL.GetServiceTotal(moving.PrevService);
			UpdateTime (carouselLayout.ContentPrev, totalPrev); // prev
			ServiceTotalModel total = Session.Instance.SQL.GetServiceTotal (service);
			UpdateTime (currentView, total);
		}
		void DoUpdateView (ServiceMovingModel serviceMoving)
		{
			MoveMinutes (serviceMoving);
		}
		/// <summary>
		/// Applies a finished item dialog. A "-1" id means a new item: it goes through
		/// MinuteMovingHelper, which may call back into DoUpdateView, then is added to the adapter,
		/// the selection is cleared and the list scrolls to the end. Otherwise the item is replaced
		/// in place and rechecked at its index plus the header rows. Either way the list is then
		/// reloaded from the database.
		/// </summary>
		void UpdateServiceItem (ServiceItemModel item)
		{
			using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
			{
				ServiceAdapter adapter = listView.Adapter.ToServiceAdapter();
				item.Selected = false;
				if (item.ServiceItemId == (-1).ToString()) 
				{
					MinuteMovingHelper.AddServiceItem (Activity, item, currentDate, DoUpdateView);
					ServiceAdapterHelper.Add (adapter, item);
					adapter.NotifyDataSetChanged ();
					ClearAllSelectedItems (currentView, listView);
					GoToPosition (listView);
				} 
				else 
				{
					int serviceItemIndex = ServiceAdapterHelper.Update (adapter, item);
					listView.SetItemChecked (serviceItemIndex + listView.HeaderViewsCount, item.Selected);
					UpdatePanels (currentView, listView);
				}
			}
			UpdateList (currentView, currentDate);
		}
		/// <summary>
		/// Saves the edited service, refreshes the comment header and scrolls to the top so the
		/// header is visible.
		/// </summary>
		void UpdateService (ServiceModel item)
		{
			Session.Instance.SQL.UpdateService (item);
			using (ListView listView = currentView.FindViewById<ListView>(Resource.Id.listView))
			{
				UpdateHeader (listView, item);
				listView.SetSelection (0);
			}
		}

		void DoDonate ()
		{
		}

		/// <summary>
		/// Hides both the donate button and its text on every page it is applied to.
		/// </summary>
		void DonateEnable (View view, bool enable, bool hasPurchaseDonate)
		{
			using (View btnDonate = view.FindViewById<View> (Resource.Id.btnDonate))
			{
				btnDonate.Visibility = ViewStates.Gone;
			}
			using (View textDonate = view.FindViewById<View> (Resource.Id.textDonate))
			{
				textDonate.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Reloads the current page from the database only when it shows today's date, then applies
		/// the donate visibility again.
		/// </summary>
		public override void UpdateView ()
		{
			if (currentView != null && currentDate == DateTime.Today) 
			{
				UpdateList (currentView, currentDate);
			}
			DonateEnable (currentView, false, true);
		}
	}
}
