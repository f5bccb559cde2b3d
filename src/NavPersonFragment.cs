/*
 * Shows the stored persons in a list with an "add new" footer row, and swaps a main panel for an
 * edit panel as rows are selected. Tapping a row toggles its selection, and the selected count
 * decides which panel shows and whether the edit and delivery buttons are visible. A long tap also
 * opens the delivery view for that person. Adding and editing go through a dialog whose callback
 * runs UpdatePerson, which writes through the adapter helpers to the database. CreateView must run
 * first because it stores rootView, which the click handlers, Back, UpdateView and OnDestroy all
 * read.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using AndroidX.Fragment.App;
using System.Linq;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public class NavPersonFragment : HandleFragment, View.IOnClickListener
    {
		public const string key = "person";
		private int panelHeight = 0;
		/// <summary>
		/// Reads docker_height from resources on first access and caches it in panelHeight, where 0
		/// means not yet read. The edit panel is hidden by translating it down by exactly this
		/// amount.
		/// </summary>
		int PanelHeight
        {
			get
			{
				if (panelHeight == 0)
				{
                    panelHeight = (int)Resources.GetDimension(Resource.Dimension.docker_height);
                }
				return panelHeight;
            }
        }
		private ViewGroup rootView;

		protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflated without a parent, so the root's layout_ attributes are not applied here;
			// every later lookup by id goes through this stored view.
			rootView = inflater.Inflate(Resource.Layout.Person, null) as ViewGroup;
			// Disposing these wrappers in using blocks releases only the managed peer; the views
			// themselves stay in the layout.
			using (TextView textView = rootView.FindViewById<TextView>(Resource.Id.NavTextViewTitle))
				textView.Text = textView.Text.ToUpper();
			// The fragment handles both touch and click for each button, and OnClick dispatches on
			// the view id.
			using (var button = rootView.FindViewById(Resource.Id.calendar_button))
            {
				button.SetOnTouchListener(this);
				button.SetOnClickListener(this);
			}
            using (View view = rootView.FindViewById(Resource.Id.personEditPanel))
            {
                using (var button = view.FindViewById(Resource.Id.edit_button))
                {
                    button.SetOnTouchListener(this);
                    button.SetOnClickListener(this);
                }
                using (var button = view.FindViewById(Resource.Id.remove_button))
                {
                    button.SetOnTouchListener(this);
                    button.SetOnClickListener(this);
                }
                using (var button = view.FindViewById(Resource.Id.delivery_button))
                {
                    button.SetOnTouchListener(this);
                    button.SetOnClickListener(this);
                }
            }
			// The edit panel starts translated down by PanelHeight, and the list is built before
			// the view is returned.
			HideEditPanel(rootView);
			UpdateAdapter(rootView);
			return rootView;
		}
		/// <summary>
		/// Detaches the item handlers, disposes the adapter and removes the footer; it does nothing
		/// if the list has no adapter.
		/// </summary>
		private void DisposeListView(ViewGroup view)
        {
			using (ListView listView = view.FindViewById<ListView>(Resource.Id.personListView))
				if (listView != null && listView.Adapter != null)
                {
					listView.ItemClick -= OnListItemClick;
					listView.ItemLongClick -= OnItemLongClick;
					listView.Adapter.Dispose();
					listView.Adapter = null;
					RemoveFooter(listView);				
				}
        }
		/// <summary>
		/// Clears the listeners set in CreateView so the buttons stop referring to this fragment;
		/// each lookup tolerates a missing view.
		/// </summary>
		private void NotificationsRemove(View view)
        {
            using (var button = view.FindViewById(Resource.Id.calendar_button))
				if (button != null)
                {
                    button.SetOnClickListener(null);
                    button.SetOnTouchListener(null);
                }
            using (var button = view.FindViewById(Resource.Id.remove_button))
				if (button != null)
				{
					button.SetOnClickListener(null);
					button.SetOnTouchListener(null);
				}
            using (var button = view.FindViewById(Resource.Id.edit_button))
				if (button != null)
				{
					button.SetOnClickListener(null);
					button.SetOnTouchListener(null);
				}
            using (var button = view.FindViewById(Resource.Id.delivery_button))
				if (button != null)
				{
					button.SetOnClickListener(null);
					button.SetOnTouchListener(null);
				}
        }
		/// <summary>
		/// The list and buttons are found by id inside rootView, so they are released before its
		/// children are removed and the root is disposed.
		/// </summary>
		public override void OnDestroy()
        {
			DisposeListView(rootView);
			NotificationsRemove(rootView);
			rootView.RemoveAllViews();
			rootView.Dispose();
			rootView = null;
			base.OnDestroy();
		}
		void AddFooter(ListView listView)
        {
			using (var view = CreateFooter())
				listView.AddFooterView(view, null, false);
		}
		/// <summary>
		/// Finds the footer by the "footer" tag that CreateFooter sets, instead of keeping a
		/// reference to it.
		/// </summary>
		void RemoveFooter(ListView listView)
        {
			using (var view = listView.FindViewWithTag("footer") as ViewGroup)
			{
				view.SetOnClickListener(null);
				view.RemoveAllViews();
				listView.RemoveFooterView(view);
			}
		}
		/// <summary>
		/// Builds the clickable "add new" row at docker_height; OnClick matches its id,
		/// addNewContainer, to start adding a person.
		/// </summary>
		View CreateFooter()
        {
			var height = (int)Resources.GetDimension(Resource.Dimension.docker_height);
			var container = new LinearLayout(Activity);
			container.Id = Resource.Id.addNewContainer;
			container.Tag = "footer";
			// AbsListView.LayoutParams is used because the footer becomes a row of the ListView.
			using (var layoutParams = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, height))
				container.LayoutParameters = layoutParams;
            using (var textView = new TextView(Activity))
            {
				textView.SetTextAppearance(Activity, Resource.Style.TextView_Small);
				textView.Text = Resources.GetString(Resource.String.addNew);
                using (var layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent))
                {
					textView.LayoutParameters = layoutParams;
					textView.Gravity = GravityFlags.Center;
				}
				container.Background = Resources.GetDrawable(Resource.Drawable.bg_person_itm);
				container.AddView(textView);
				// Footer clicks arrive through OnClick, not through the list's ItemClick.
				container.SetOnClickListener(this);
			}
			container.DividerPadding = 0;
			return container;
        }
		/// <summary>
		/// On the first call it sizes the panel and attaches the adapter; on later calls it reloads
		/// the persons from the database and refreshes the rows. Either way it then selects the
		/// last person.
		/// </summary>
		void UpdateAdapter(View view)
        {
			using (var listView = view.FindViewById<ListView>(Resource.Id.personListView))
			{
				if (listView.Adapter == null)
				{
					var displayHeight = DensityExtensions.DisplayHeight(Activity);
					var personHeight = 0;
					// Panel height is the display height minus the search container's layout
					// height and the header's measured height; for example, 1920 - (120 + 80)
					// gives 1720.
					using (var personSearchContainer = view.FindViewById(Resource.Id.personSearchContainer))
						personHeight = personSearchContainer.LayoutParameters.Height;
					using (var personHeader = view.FindViewById(Resource.Id.personHeaderContainer))
					{
						// Measure(0, 0) passes unspecified specs, so the header reports its
						// natural height before layout.
						personHeader.Measure(0, 0);
						personHeight = personHeight + personHeader.MeasuredHeight; 
					}
					using (var personPanel = view.FindViewById(Resource.Id.panel_root))
					{
						personHeight = DensityExtensions.DisplayHeight(Activity) - personHeight;
						personPanel.LayoutParameters.Height = personHeight;
					}
					// The footer is added before the adapter is set, and the ListView then wraps
					// the adapter in a HeaderViewListAdapter, which is why ToPersonAdapter unwraps
					// it.
					AddFooter(listView);
					listView.Adapter = new PersonAdapter(Activity, PersonAdapterHelper.Create());
					listView.ItemClick += OnListItemClick;
					listView.ItemLongClick += OnItemLongClick;
				}
				else
				{
					var adapter = listView.Adapter.ToPersonAdapter();
					adapter.Load();
					adapter.NotifyDataSetChanged();
				}
				GoToPosition(listView);
			}
		}
		/// <summary>
		/// Selects the last person row; with 4 persons position 3 is selected, and for an empty
		/// list Count - 1 is -1, so nothing is selected.
		/// </summary>
		void GoToPosition(ListView listView)
        {
			var adapter = listView.Adapter.ToPersonAdapter();
			var count = adapter.Count - 1;
			if (count > -1)
			listView.SetSelection(count);
		}
        /// <summary>
        /// Walks the checked positions from the end, unchecks each true entry and clears Selected
        /// on its model, then refreshes the panels.
        /// </summary>
        void ClearAllSelectedItems(View view, ListView listView)
        {
			var personAdapter = listView.Adapter.ToPersonAdapter();
			using (var checkedItems = listView.CheckedItemPositions)
				for (var i = checkedItems.Size(); i > 0; i--)
				{
					var index = i - 1;
					if (checkedItems.ValueAt(index))
					{
						var position = checkedItems.KeyAt(index);
						listView.SetItemChecked(position, false);
						// The list position minus the header rows gives the items index; with no
						// header rows, position 2 maps to items[2], and the footer follows the
						// items, so it never shifts this offset.
						personAdapter.items[position - listView.HeaderViewsCount].Selected = false;
					}
				}
			UpdatePanels(view, listView);
		}
		/// <summary>
		/// Refills the adapter's list from the database without notifying the ListView.
		/// </summary>
		void UpdateList(View view, ListView listView)
        {
			var adapter = listView.Adapter.ToPersonAdapter();
			adapter.Load();
		}
		/// <summary>
		/// Counts selected models, not checked list positions. When none are selected it shows the
		/// main panel; otherwise it sets up the edit panel and hides the main panel. A ListView
		/// that is not passed in is looked up here and its wrapper disposed, while a passed one is
		/// left to the caller.
		/// </summary>
		void UpdatePanels(View view, ListView listView = null)
        {
			var selectedPositionsCount = 0;
			if (listView == null)
				using (listView = view.FindViewById<ListView>(Resource.Id.personListView))
				{
					var personAdapter = listView.Adapter.ToPersonAdapter();
					selectedPositionsCount = personAdapter.CountSelected();
				}
			else
			{
				var personAdapter = listView.Adapter.ToPersonAdapter();
				selectedPositionsCount = personAdapter.CountSelected();
			}
			if (selectedPositionsCount == 0)
				ShowMainPanel(view);
			else
			{
				UpdateEditPanel(view, selectedPositionsCount);
				HideMainPanel(view);
			}
		}
		/// <summary>
		/// The edit panel is hidden only after the main panel's show animation ends.
		/// </summary>
		void ShowMainPanel(View view)
        {
			IRunnable endAction = null;
			// endAction is assigned before the lambda can run, so the lambda disposes its own
			// Runnable once it fires.
			endAction = new Runnable(() =>
				{
					if (endAction != null)
                    {
						endAction.Dispose();
						endAction = null;
                    }
					HideEditPanel(view);
				});
			FenvivelPanel.Show(duration: duration, delay: delay, endAction: endAction);
		}
		/// <summary>
		/// Brings the edit panel in before hiding the main panel, the reverse order of
		/// ShowMainPanel.
		/// </summary>
		void HideMainPanel(View view)
        {
			ShowEditPanel(view);
			FenvivelPanel.Hide(duration: duration, delay: delay);
        }
		/// <summary>
		/// Slides the edit panel to TranslationY 0; with the default arguments the move is
		/// immediate, and no animation starts if the panel is already there.
		/// </summary>
		void ShowEditPanel(View view, int duration = 0, int delay = 0)
        {
			using (var editPanel = view.FindViewById(Resource.Id.personEditPanel))
            {
				editPanel.ClearAnimation();
				if (editPanel.TranslationY != 0)
					editPanel.Animate().
						SetDuration(duration).
						SetInterpolator(Session.Instance.DecelerateInterpolator).
						SetStartDelay(delay).
						TranslationY(0);
			}
		}
		/// <summary>
		/// Moves the edit panel down by PanelHeight unless it is already at that offset.
		/// </summary>
		void HideEditPanel(View view, int duration = 0, int delay = 0)
        {
			using (var editPanel = view.FindViewById(Resource.Id.personEditPanel))
            {
				editPanel.ClearAnimation();
				if (editPanel.TranslationY != PanelHeight)
					editPanel.Animate().
						SetDuration(duration).
						SetInterpolator(Session.Instance.DecelerateInterpolator).
						SetStartDelay(delay).
						TranslationY(PanelHeight);
			}
        }
		/// <summary>
		/// Edit and delivery act on one person, so their buttons are made visible for exactly one
		/// selection and invisible for two or more; a count of zero changes nothing here.
		/// </summary>
		private void UpdateEditPanel(View view, int selectedCount)
        {
			if(selectedCount == 1)
				using (var editPanel = view.FindViewById(Resource.Id.personEditPanel))
				{
					using (var imageView = editPanel.FindViewById(Resource.Id.edit_button))
						imageView.Visibility = ViewStates.Visible;
					using (var imageView = editPanel.FindViewById(Resource.Id.delivery_button))
						imageView.Visibility = ViewStates.Visible;
				}
			if (selectedCount > 1)
				using (var editPanel = view.FindViewById(Resource.Id.personEditPanel))
				{
					using (var imageView = editPanel.FindViewById(Resource.Id.edit_button))
						imageView.Visibility = ViewStates.Invisible;
					using (var imageView = editPanel.FindViewById(Resource.Id.delivery_button))
						imageView.Visibility = ViewStates.Invisible;
				}
		}
		/// <summary>
		/// Opens the person dialog, whose positive callback hands the edited model to UpdatePerson,
		/// which throws on a duplicate full name.
		/// </summary>
		void ChangeItem(PersonModel item, bool appendCurrentDay = true)
		{
            using (var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction())
                new PersonDlgItemEdit(item,
                           (object sender, PersonArgs args) =>
                           {
                               UpdatePerson(args.Item);
                           }).
                       Show(fragmentTransaction, null);
		}
		/// <summary>
		/// Returns the first model with Selected set, or null when none is set.
		/// </summary>
		PersonModel GetSelectedPerson()
		{
			using (ListView listView = rootView.FindViewById<ListView>(Resource.Id.personListView))
			{
				var personAdapter = listView.Adapter.ToPersonAdapter();
				return personAdapter.FirstSelected();
			}
		}
		void AddItem()
        {
			// A PersonId of "-1" marks the model as new, and UpdatePerson uses it to add the
			// person instead of updating one.
			var item = new PersonModel((-1).ToString());
			ChangeItem(item, false);
		}
		/// <summary>
		/// Does nothing when no person is selected.
		/// </summary>
		void EditItem()
		{ 
			var item = GetSelectedPerson();
			if (item == null)
				return;
			ChangeItem(item);
		}
		/// <summary>
		/// Removes every checked person from the database and from the adapter list. Going from the
		/// highest checked position down means each removal shifts only entries already handled;
		/// with positions 1 and 3 checked, items[3] is removed before items[1].
		/// </summary>
		void DeleteItems(View view)
        {
			using (var listView = view.FindViewById<ListView>(Resource.Id.personListView))
			{
				var adapter = listView.Adapter.ToPersonAdapter();
				using (var checkedItems = listView.CheckedItemPositions)
					for (var i = checkedItems.Size(); i > 0; i--)
					{
						var index = i - 1;
						if (checkedItems.ValueAt(index))
						{
							var position = checkedItems.KeyAt(index);
							var item = adapter.items[position - listView.HeaderViewsCount];
							listView.SetItemChecked(position, false);
							item.Selected = false;
							adapter.Remove(item);
						}
					}
			}
		}
		/// <summary>
		/// Passes a delivery fragment for the given person to FenvivelFragment.Apply.
		/// </summary>
		void DoShowView(PersonModel item)
        {
			FenvivelFragment.Apply(new NavDeliveryFragment(item));
        }
		/// <summary>
		/// Toggles the model's Selected flag, mirrors it as the row's checked state and refreshes
		/// the panels. A position at or past the item count returns null with nothing changed, such
		/// as the footer at position 5 of a 5-person list with no header rows.
		/// </summary>
		PersonModel CheckPerson(AdapterView view, int listPosition)
		{
			var listView = view as ListView;
			var adapter = listView.Adapter.ToPersonAdapter();
			var position = listPosition - listView.HeaderViewsCount;
			if (position >= adapter.Count)
				return null;
			var item = adapter.items[position];
			item.Selected = !item.Selected;
			listView.SetItemChecked(listPosition, item.Selected);
			UpdatePanels(rootView, listView);
			return item;
		}
		/// <summary>
		/// A long tap toggles the selection like a tap and then opens the delivery view for the
		/// same person.
		/// </summary>
		void OnItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			var item = CheckPerson(e.Parent, e.Position);
			DoShowView(item);
		}
		void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
			CheckPerson(e.Parent, e.Position);
		}
		/// <summary>
		/// While any person is selected, Back clears the selection and returns false instead of
		/// deferring to the base handler.
		/// </summary>
		public override bool Back()
        {
			using (var listView = rootView.FindViewById<ListView>(Resource.Id.personListView))
			{
				var personAdapter = listView.Adapter.ToPersonAdapter();
				if (personAdapter.CountSelected() > 0)
				{
					ClearAllSelectedItems(rootView, listView);
					return false;
				}
			}
			return base.Back();
		}
        /// <summary>
        /// Dispatches on the clicked view's id, and each branch returns, so only one action runs.
        /// </summary>
        public void OnClick(View v)
        {
			if (v.Id == Resource.Id.addNewContainer)
			{
				AddItem();
				return;
			}
			if (v.Id == Resource.Id.edit_button)
			{
				EditItem();
				return;
			}
			if (v.Id == Resource.Id.remove_button)
            {
                // Deletion waits for confirmation; on OK the checked persons are removed and the
                // panels are refreshed from the new selection count.
                using (AlertDialog.Builder alert = new AlertDialog.Builder(Activity))
                {
					alert.SetTitle(Resources.GetString(Resource.String.remove));
					alert.SetMessage(Resources.GetString(Resource.String.ask_remove));
					alert.SetPositiveButton(Resources.GetString(Resource.String.Ok), (sender, args) =>
					{
						DeleteItems(rootView);
						UpdatePanels(rootView);
						(sender as IDialogInterface).Dismiss();
					});
					alert.SetNegativeButton(Resources.GetString(Resource.String.Cancel), (sender, args) =>
					{
						(sender as IDialogInterface).Cancel();
					});
                    using (AlertDialog dialog = alert.Create())
						dialog.Show();
                }
                return;
            }
			if (v.Id == Resource.Id.delivery_button)
			{
				var item = GetSelectedPerson();
				DoShowView(item);
				return;
			}
			if (v.Id == Resource.Id.calendar_button)
			{
				// Opens the service dialog for today, with the stored service item if there is
				// one, or else a new one marked by "-1" ids and today's day of the month.
				var day = DateTime.Today;
				var item = Session.Instance.SQL.GetServiceItemModel(day);
				if (item == null)
					item = new ServiceItemModel()
					{ 
						ServiceId = (-1).ToString(), 
						ServiceItemId = (-1).ToString(),
						Day = (short)day.Day
					};
                using (var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction())
                    new ServiceDlgItemEdit(currentDate: day, 
							   item: item,
							   eventPositive: 
							   (object sender, ServiceItemArgs args) =>
							       {
											UpdateServiceItem(args.Item);
							       }).
							    Show(fragmentTransaction, null);
			}
		}
		/// <summary>
		/// Clears Selected before saving and rejects a full name already used by another person. It
		/// then either adds a new person (PersonId "-1") and scrolls to it, or replaces the
		/// existing one in place and unchecks its row. Afterwards the list is reloaded from the
		/// database.
		/// </summary>
		void UpdatePerson(PersonModel item)
		{
			using (ListView listView = rootView.FindViewById<ListView>(Resource.Id.personListView))
			{
				var adapter = listView.Adapter.ToPersonAdapter();
				item.Selected = false;
				if (adapter.HasFullName(item))
				{
					// The exception propagates out of the dialog callback, and nothing has been
					// saved at this point.
					throw new System.Exception(Resources.GetString(Resource.String.doubleFullName) + "!");
				}
				if (item.PersonId == (-1).ToString())
				{
					adapter.Add(item);
					adapter.NotifyDataSetChanged();
					ClearAllSelectedItems(rootView, listView);
					GoToPosition(listView);
				}
				else
				{
					// Update returns the index in items, and adding HeaderViewsCount turns it into
					// the ListView position.
					var index = adapter.Update(item) + listView.HeaderViewsCount;
					listView.SetItemChecked(index, item.Selected);
					UpdatePanels(rootView, listView);
				}
				UpdateList(rootView, listView);
			}
		}
		/// <summary>
		/// A new service item (ServiceItemId "-1") first goes through
		/// MinuteMovingHelper.AddServiceItem for today, and every item is then written with
		/// UpdateServiceItem.
		/// </summary>
		void UpdateServiceItem(ServiceItemModel item)
		{
			if (item.ServiceItemId == (-1).ToString())
			    MinuteMovingHelper.AddServiceItem(Activity, item, DateTime.Today);
			Session.Instance.SQL.UpdateServiceItem(item);
		}
		void UpdateList(View view)
		{
			UpdateAdapter(view);
		}
        /// <summary>
        /// The refresh entry point rebuilds or reloads the list through UpdateAdapter.
        /// </summary>
        public override void UpdateView()
        {          
			UpdateList(rootView);
        }
    }
}
