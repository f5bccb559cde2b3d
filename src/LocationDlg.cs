/*
 * A dialog fragment for choosing a location: the user types a name or picks one from a list loaded
 * from the session database, and the chosen model goes to the caller's handler on Save.
 * LocationDlg owns the views and the current item. LocationAdapter draws the rows and marks
 * checked ones with a different icon. LocationAdapterHelper loads, adds, updates and marks rows,
 * writing changes through Session.Instance.SQL. The list footer and the row menu's edit entry open
 * LocationDlgItemEdit, whose callback stores the location and re-marks rows against the text
 * field; a location id of "-1" marks a model not yet stored.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Event data carrying the location model that the dialog hands to its caller's handler on
    /// Save.
    /// </summary>
    [System.Serializable]
    public class LocationArgs : System.EventArgs
    {
        private Models.LocationModel location;

        public Models.LocationModel Location { get { return location; } }

        public LocationArgs(Models.LocationModel location) : base()
        {
            this.location = location;
        }
    }

    public class LocationDlg : DialogLockFragment, View.IOnClickListener, PopupMenu.IOnMenuItemClickListener
    {
        private ViewGroup rootView = null;
        /// <summary>
        /// The location being picked. It starts as an unsaved model holding the constructor's name
        /// and is replaced by a stored match or a row the user picks. It is null after Clear or
        /// Remove, and SetItemFromText rebuilds it before Save.
        /// </summary>
        private Models.LocationModel item = null;
        /// <summary>
        /// Caller's handler, invoked with the final item just before the dialog dismisses itself on
        /// Save.
        /// </summary>
        private System.EventHandler<LocationArgs> eventPositive = null;

        /// <summary>
        /// List index of the row whose popup menu is open, or -1 when none is open; set on row
        /// click, read and reset by OnMenuItemClick.
        /// </summary>
        private int currentPosition = -1;

        /// <summary>
        /// The id "-1" marks the item as not stored; UpdateAdapter swaps it for a loaded location
        /// with exactly the same name, if one exists.
        /// </summary>
        public LocationDlg(string location, System.EventHandler<LocationArgs> eventPositive) : base()
        {
            this.eventPositive = eventPositive;

            this.item = new Models.LocationModel((-1).ToString());
            this.item.LocationName = location;
        }

        /// <summary>
        /// Unhooks the row click handler, detaches the footer and disposes the adapter; skipped
        /// when the list has no adapter.
        /// </summary>
        private void DisposeListView(ViewGroup view)
        {
            using (var listView = view.FindViewById<ListView>(Resource.Id.dialog_list_view))
            {
                if (null != listView && null != listView.Adapter)
                {
                    listView.ItemClick -= OnListItemClick;
                    RemoveFooter(listView);
                    listView.Adapter.Dispose();
                    listView.Adapter = null;
                }
            }
        }

        /// <summary>
        /// Teardown still looks views up through rootView, so DisposeListView and the listener
        /// removals must run before rootView is disposed and nulled; base.OnDestroy runs last.
        /// </summary>
        public override void OnDestroy()
        {
            DisposeListView(rootView);

            using (var addButton = rootView.FindViewById(Resource.Id.dialog_add))
            {
                addButton.SetOnClickListener(null);
            }

            using (var saveButton = rootView.FindViewById(Resource.Id.dialog_save))
            {
                saveButton.SetOnClickListener(null);
            }

            using (var clearButton = rootView.FindViewById(Resource.Id.dialog_clear))
            {
                clearButton.SetOnClickListener(null);
            }

            rootView.RemoveAllViews();
            rootView.Dispose();

            rootView = null;

            base.OnDestroy();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Builds a bare dialog; its content comes from OnCreateView.
            Dialog dialog = new Dialog(Activity, Resource.Style.alert_dialog);

            dialog.SetCanceledOnTouchOutside(true);

            dialog.Window.SetGravity(GravityFlags.Center);

            // Android requires window features to be requested before content is set, and the
            // content is set only after this dialog is returned.
            dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            // Keeps the soft keyboard hidden when the dialog opens, although the dialog has a text
            // field.
            dialog.Window.SetSoftInputMode(SoftInput.StateHidden);

            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment attaches the view itself.
            rootView = inflater.Inflate(Resource.Layout.dialog_location, container, false) as ViewGroup;

            // Each using releases only the managed wrapper of the found view; the Android view
            // stays in the layout.
            using (var caption = rootView.FindViewById<TextView>(Resource.Id.dialog_caption))
            {
                caption.Text = Resources.GetString(Resource.String.dialog_caption_location);
            }

            using (var addButton = rootView.FindViewById(Resource.Id.dialog_add))
            {
                addButton.SetOnClickListener(this);
            }

            using (var saveButton = rootView.FindViewById(Resource.Id.dialog_save))
            {
                saveButton.SetOnClickListener(this);
            }

            using (var clearButton = rootView.FindViewById(Resource.Id.dialog_clear))
            {
                clearButton.SetOnClickListener(this);
            }

            // Order matters: UpdateView puts the item's name into the text field, and
            // UpdateAdapter builds the list and may swap item for a stored match. UpdateSelection
            // needs both the adapter and that text to mark the matching row.
            UpdateView(rootView);
            UpdateAdapter(rootView);
            UpdateSelection(rootView);

            return rootView;
        }

        /// <summary>
        /// Adding a footer makes ListView wrap the adapter in a HeaderViewListAdapter, which
        /// ToLocationAdapter unwraps. Passing isSelectable false keeps the footer out of ItemClick;
        /// taps on it reach OnClick through its own listener.
        /// </summary>
        private void AddFooter(ListView listView)
        {
            using (var footer = CreateFooter())
            {
                listView.AddFooterView(footer, null, false);
            }
        }

        /// <summary>
        /// Finds the footer by the tag set in CreateFooter, clears its listener and children, then
        /// detaches it from the list.
        /// </summary>
        private void RemoveFooter(ListView listView)
        {
            using (var footer = listView.FindViewWithTag("footer") as ViewGroup)
            {
                footer.SetOnClickListener(null);
                footer.RemoveAllViews();
                listView.RemoveFooterView(footer);
            }
        }

        /// <summary>
        /// Builds the add-location footer: a full-width LinearLayout whose Id is matched in OnClick
        /// and whose Tag is matched in RemoveFooter. Its height comes from a dimension resource,
        /// and it holds one centred TextView.
        /// </summary>
        private View CreateFooter()
        {
            int footerHeight = (int)Resources.GetDimension(Resource.Dimension.location_footer_height);
            var footer = new LinearLayout(Activity)
            {
                Id = Resource.Id.footer,
                Tag = "footer"
            };

            using (var layout = new AbsListView.LayoutParams(AbsListView.LayoutParams.MatchParent, footerHeight))
            {
                footer.LayoutParameters = layout;
            }

            using (var textview = new TextView(Activity))
            {
                textview.SetTextAppearance(Activity, Resource.Style.FooterTextView);
                textview.Text = Resources.GetString(Resource.String.dialog_add_location);

                using (ViewGroup.LayoutParams layout = new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent))
                {
                    textview.LayoutParameters = layout;

                    textview.Gravity = GravityFlags.Center;
                }
                footer.Background = Resources.GetDrawable(Resource.Drawable.list_menu_add_location);
                footer.AddView(textview);
                footer.SetOnClickListener(this);
            }

            footer.DividerPadding = 0;

            return footer;
        }

        /// <summary>
        /// The first call builds the list: the footer first, then an adapter filled from the
        /// database. Later calls only reload the items and notify.
        /// </summary>
        private void UpdateAdapter(View view)
        {
            using (var listView = view.FindViewById<ListView>(Resource.Id.dialog_list_view))
            {
                if (null == listView.Adapter)
                {
                    AddFooter(listView);

                    listView.Adapter = new LocationAdapter(Activity, LocationAdapterHelper.Create());

                    var adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);
                    adapter.NotifyDataSetChanged();

                    // Exact, case-sensitive name match; an empty name skips the lookup and keeps
                    // the unsaved item.
                    var item = string.IsNullOrEmpty(this.item.LocationName) ? null : LocationAdapterHelper.GetByLocationName(adapter, this.item.LocationName);
                    if (null != item) this.item = item;

                    int width = 0;
                    int height = 0;

                    // Measure(0, 0) passes UNSPECIFIED specs, so MeasuredHeight is the view's
                    // natural height.
                    listView.Measure(0, 0);
                    // The list's measured height times the row count, minus one, becomes the
                    // starting height; an empty list gives 0.
                    height = adapter.Count > 0 ? listView.MeasuredHeight * adapter.Count - 1 : 0;

                    // The root's own measured height is added, and the total sets the drawer width
                    // through RecalcRootViewSize.
                    rootView.Measure(0, 0);
                    height += rootView.MeasuredHeight;
                    RecalcRootViewSize(ref width, height);

                    using (var drawer = rootView.FindViewById(Resource.Id.drawer))
                    {
                        drawer.LayoutParameters.Width = width;
                    }

                    // The handler is attached only here, once per adapter; DisposeListView removes
                    // it.
                    listView.ItemClick += OnListItemClick;
                }
                else
                {
                    var locationAdapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);
                    UpdateList(locationAdapter);
                }
            }
        }

        private void UpdateList(LocationAdapter adapter)
        {
            LocationAdapterHelper.Load(adapter);
            adapter.NotifyDataSetChanged();
        }

        private void UpdateList()
        {
            using (var listView = rootView.FindViewById<ListView>(Resource.Id.dialog_list_view))
            {
                var adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);
                UpdateList(adapter);
            }
        }

        /// <summary>
        /// Picks a dialog width for a content height. Width is the largest of the root's measured
        /// width, height×displayWidth/displayHeight and height×displayHeight/displayWidth, capped
        /// at the display width. Example: on a 1080×1920 display with height 600 and a narrower
        /// root, 600×1080/1920 = 337 and 600×1920/1080 = 1066 by integer division, so the width is
        /// 1066, under the 1080 cap.
        /// </summary>
        private void RecalcRootViewSize(ref int width, int height)
        {
            rootView.Measure(0, 0);

            width = rootView.MeasuredWidth;

            int scaledWidth = height * DensityExtensions.DisplayWidth(Activity) / DensityExtensions.DisplayHeight(Activity);
            width = width > scaledWidth ? width : scaledWidth;

            scaledWidth = height * DensityExtensions.DisplayHeight(Activity) / DensityExtensions.DisplayWidth(Activity);
            width = width > scaledWidth ? width : scaledWidth;

            width = width > DensityExtensions.DisplayWidth(Activity) ? DensityExtensions.DisplayWidth(Activity) : width;
        }

        /// <summary>
        /// Reloads the adapter's items from the database in place; unlike UpdateList(adapter) it
        /// does not call NotifyDataSetChanged.
        /// </summary>
        private void UpdateList(View view, ListView listView)
        {
            var adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);
            LocationAdapterHelper.Load(adapter);
        }

        /// <summary>
        /// Scrolls to the last row, where Add has just appended the new location; does nothing on
        /// an empty list.
        /// </summary>
        private void GoToPosition(ListView listView)
        {
            int position = LocationAdapterHelper.ToLocationAdapter(listView.Adapter).Count - 1;
            if (position > -1)
            {
                listView.SetSelection(position);
            }
        }

        /// <summary>
        /// Opens the item editor in a new fragment transaction. On confirm, if the model passed in
        /// here was the checked one, the edited name goes into the text field. The location is then
        /// added or updated and the rows re-marked.
        /// </summary>
        private void ChangeItem(Models.LocationModel item)
        {
            using (AndroidX.Fragment.App.FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                LocationDlgItemEdit dlgEdit = new LocationDlgItemEdit(item, (sender, args) =>
                {
                    if (item.Checked)
                    {
                        SelectItem(rootView, args.Location);
                    }

                    UpdateLocation(args.Location);
                    UpdateSelection(rootView);

                });

                dlgEdit.Show(fragmentTransaction, null);
            }
        }

        private void AddItem()
        {
            // Id "-1" makes UpdateLocation add rather than update.
            var item = new Models.LocationModel((-1).ToString());

            ChangeItem(item);
        }

        private void EditItem(Models.LocationModel item)
        {
            if (item == null)
                return;

            ChangeItem(item);
        }

        /// <summary>
        /// Shows the model's name in the text field, or empty text for null, and makes it the
        /// current item; a null model leaves the current item unchanged.
        /// </summary>
        private void SelectItem(View view, Models.LocationModel item)
        {
            using (EditText editText = view.FindViewById<EditText>(Resource.Id.dialog_edittext))
            {
                editText.Text = item != null ? item.LocationName : string.Empty;
            }

            if (item != null) this.item = item;
        }

        /// <summary>
        /// Empties the text field and drops the current item; callers follow with UpdateSelection
        /// so that no row stays marked.
        /// </summary>
        private void ClearItem(View view)
        {
            using (EditText editText = view.FindViewById<EditText>(Resource.Id.dialog_edittext))
            {
                editText.Text = string.Empty;
            }

            item = null;
        }

        /// <summary>
        /// Chooses add or update by id. An id of "-1" stores the model, appends it, selects it and
        /// scrolls to it. Any other id updates the row with the same id, or nothing if none
        /// matches. Either way the items are then reloaded from the database.
        /// </summary>
        private void UpdateLocation(Models.LocationModel item)
        {
            using (ListView listView = rootView.FindViewById<ListView>(Resource.Id.dialog_list_view))
            {
                LocationAdapter adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);

                if (item.LocationId == (-1).ToString())
                {
                    LocationAdapterHelper.Add(adapter, item);
                    adapter.NotifyDataSetChanged();

                    SelectItem(rootView, item);

                    GoToPosition(listView);
                }
                else
                {
                    LocationAdapterHelper.Update(adapter, item);
                    adapter.NotifyDataSetChanged();
                }

                UpdateList(rootView, listView);
            }
        }

        private void UpdateView(View view)
        {
            SelectItem(view, item);
        }

        /// <summary>
        /// For an unsaved service item (id "-1"), AddServiceItem attaches it to today's service and
        /// may prompt about moved minutes; the item is then written with UpdateServiceItem.
        /// </summary>
        private void UpdateServiceItem(Models.ServiceItemModel item)
        {
            if (item.ServiceItemId == (-1).ToString())
            {
                Activity.AddServiceItem(item, System.DateTime.Today);
            }

            Session.Instance.SQL.UpdateServiceItem(item);
        }

        /// <summary>
        /// Makes item match the text field. When the text differs from the current name, a fresh
        /// unsaved model replaces item, so typed text never renames a stored location. Example:
        /// item "Hall" with a stored id and text "Hall B" gives a new model with id "-1" and name
        /// "Hall B".
        /// </summary>
        private void SetItemFromText()
        {
            using (EditText editText = rootView.FindViewById<EditText>(Resource.Id.dialog_edittext))
            {
                if (item == null) item = new Models.LocationModel((-1).ToString());

                if (item.LocationName != editText.Text)
                {
                    item = new Models.LocationModel() { LocationId = (-1).ToString(), LocationName = editText.Text };
                }
            }
        }

        /// <summary>
        /// Handles clicks from the footer and from the add, save and clear buttons. Only the footer
        /// branch returns early; the other cases are separate ifs.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.footer)
            {
                AddItem();
                return;
            }
            if (v.Id == Resource.Id.dialog_save)
            {
                SetItemFromText();

                using (ListView listView = rootView.FindViewById<ListView>(Resource.Id.dialog_list_view))
                {
                    LocationAdapter adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);

                    // A non-empty name with no exact, case-sensitive match in the list prompts
                    // whether to store it. An empty or already listed name goes straight to the
                    // handler.
                    if (!string.IsNullOrEmpty(item.LocationName) && LocationAdapterHelper.GetByLocationName(adapter, item.LocationName) == null)
                    {
                        using (var builder = new Android.App.AlertDialog.Builder(Activity))
                        {
                            builder.SetTitle(Resources.GetString(Resource.String.caption_location));
                            builder.SetMessage(Resources.GetString(Resource.String.dialog_add_location_message));
                            // Negative answer: the handler still receives the model, but it is not
                            // stored.
                            builder.SetNegativeButton(Resources.GetString(Resource.String.DialogNegative), (sender, args) =>
                            {
                                (sender as IDialogInterface).Cancel();

                                eventPositive(this, new LocationArgs(item));

                                Dismiss();
                            });
                            // Positive answer: item has id "-1" here, so UpdateLocation stores and
                            // appends it before the handler receives it.
                            builder.SetPositiveButton(Resources.GetString(Resource.String.DialogPositive), (sender, args) =>
                            {
                                UpdateLocation(item);

                                (sender as IDialogInterface).Dismiss();

                                eventPositive(this, new LocationArgs(item));

                                Dismiss();
                            });

                            using (var alert = builder.Create())
                            {
                                alert.Show();
                            }
                        }
                    }
                    else
                    {
                        eventPositive(this, new LocationArgs(item));

                        Dismiss();
                    }
                }
            }

            if (v.Id == Resource.Id.dialog_add)
            {
                // Cancels the dialog without invoking the handler.
                Dialog.Cancel();
            }

            if (v.Id == Resource.Id.dialog_clear)
            {
                ClearItem(rootView);
                UpdateSelection(rootView);
            }
        }

        /// <summary>
        /// Remembers the tapped row for OnMenuItemClick and opens its popup menu. Positions map
        /// straight onto items because the list has a footer but no header, and the footer is not
        /// selectable.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            currentPosition = e.Position;

            using (PopupMenu popup = new PopupMenu(Activity, e.View))
            {
                popup.MenuInflater.Inflate(Resource.Menu.dialog_list_item, popup.Menu);
                popup.SetOnMenuItemClickListener(this);
                popup.Show();
            }
        }

        /// <summary>
        /// Returns the row at currentPosition from the adapter's items.
        /// </summary>
        private Models.LocationModel GetCurrentItem()
        {
            using (ListView listView = rootView.FindViewById<ListView>(Resource.Id.dialog_list_view))
            {
                var adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);
                return adapter.items[currentPosition];
            }
        }

        /// <summary>
        /// Edit opens the editor, whose callback re-marks rows. Remove deletes from the database
        /// and reloads, and Select puts the row's name in the text field; both re-mark rows. Always
        /// returns true and resets currentPosition.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem menuItem)
        {
            var item = GetCurrentItem();
            if (item == null) return true;

            switch (menuItem.ItemId)
            {
                case Resource.Id.menu_edit:
                    {
                        EditItem(item);
                        break;
                    }
                case Resource.Id.menu_remove:
                    {
                        // Removal goes straight to the database before the list reloads. The text
                        // field keeps its text, so UpdateSelection re-marks rows by whatever text
                        // remains there.
                        Session.Instance.SQL.RemoveLocation(item);
                        this.item = null;

                        UpdateList();
                        UpdateSelection(rootView);
                        break;
                    }
                case Resource.Id.menu_select:
                    {
                        SelectItem(rootView, item);
                        UpdateSelection(rootView);
                        break;
                    }
            }

            currentPosition = -1;

            return true;
        }

        /// <summary>
        /// Marks rows from the text field rather than from item, so typed but unsaved text also
        /// marks a matching row.
        /// </summary>
        private void UpdateSelection(View view)
        {
            string locationName = string.Empty;
            using (var editText = view.FindViewById<EditText>(Resource.Id.dialog_edittext))
            {
                locationName = editText.Text;
            }

            using (var listView = view.FindViewById<ListView>(Resource.Id.dialog_list_view))
            {
                var adapter = LocationAdapterHelper.ToLocationAdapter(listView.Adapter);
                LocationAdapterHelper.UpdateSelection(adapter, locationName);

                adapter.NotifyDataSetChanged();
            }
        }
    }

    /// <summary>
    /// Draws each location as a row with its name and an icon chosen by Checked. It records every
    /// view it returns so they can be disposed on data change or disposal.
    /// </summary>
    public class LocationAdapter : BaseAdapter<Models.LocationModel>
    {
        private readonly FragmentActivity context;
        public readonly IList<Models.LocationModel> items;
        /// <summary>
        /// Views returned by GetView, each recorded once; emptied by DisposeViews.
        /// </summary>
        private IList<View> views = new List<View>();

        public LocationAdapter(FragmentActivity context, IList<Models.LocationModel> items)
            : base()
        {
            this.context = context;
            this.items = items;
            this.views = new List<View>(7);
        }

        private void DisposeViews()
        {
            // Releases the managed wrappers of the rows handed out so far.
            foreach (var view in views) view.Dispose();
            views.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DisposeViews();
            views = null;
        }

        /// <summary>
        /// Disposes the recorded row wrappers before the list redraws; GetView records rows again
        /// as they are rebound.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            DisposeViews();
            base.NotifyDataSetChanged();
        }

        /// <summary>
        /// Ids are positions, so they change when items are reloaded or reordered.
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
        /// Reuses convertView when given and inflates a new row otherwise, then sets the name and
        /// the icon.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            var view = convertView;

            if (null == view)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.location_item, parent, false);
            }

            using (TextView textView = view.FindViewById<TextView>(Resource.Id.textView1))
            {
                textView.Text = item.LocationName;
            }

            using (ImageView imageView = view.FindViewById<ImageView>(Resource.Id.imageView1))
            {
                if (item.Checked)
                {
                    imageView.SetImageResource(Resource.Drawable.ellipsis);
                }
                else
                {
                    imageView.SetImageResource(Resource.Drawable.location);
                }
            }

            // Contains keeps a reused view from being recorded twice.
            if (!views.Contains(view)) views.Add(view);

            return view;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override Models.LocationModel this[int index]
        {
            get
            {
                return items[index];
            }
        }
    }

    /// <summary>
    /// Extension methods that keep the adapter's items and the database in step; every write goes
    /// through Session.Instance.SQL.
    /// </summary>
    public static class LocationAdapterHelper
    {
        /// <summary>
        /// Once a footer is added, ListView wraps its adapter in a HeaderViewListAdapter, so in
        /// that case this returns the inner LocationAdapter.
        /// </summary>
        public static LocationAdapter ToLocationAdapter(this IListAdapter adapter)
        {
            return adapter is LocationAdapter ? adapter as LocationAdapter : (adapter as HeaderViewListAdapter).WrappedAdapter as LocationAdapter;
        }

        public static IList<Models.LocationModel> Create()
        {
            List<Models.LocationModel> items = new List<Models.LocationModel>();

            LoadItems(items);

            return items;
        }

        /// <summary>
        /// Clears the list first, so repeated loads replace rows rather than append them.
        /// </summary>
        private static void LoadItems(IList<Models.LocationModel> items)
        {
            items.Clear();
            Session.Instance.SQL.LoadLocationList(items);
        }

        /// <summary>
        /// Reloads in place; the caller notifies the list.
        /// </summary>
        public static void Load(this LocationAdapter adapter)
        {
            LoadItems(adapter.items);
        }

        public static Models.LocationModel GetByLocationName(this LocationAdapter adapter, string locationName)
        {
            return adapter.items.FirstOrDefault(x => x.LocationName == locationName);
        }

        /// <summary>
        /// Finds the row with the same id; if found, stores the model and puts it at that index.
        /// Returns the index, or -1 when no row matches and nothing is stored.
        /// </summary>
        public static int Update(this LocationAdapter adapter, Models.LocationModel item)
        {
            int index = adapter.items.IndexOf(adapter.items.FirstOrDefault(x => x.LocationId == item.LocationId));

            if (index >= 0)
            {
                Session.Instance.SQL.UpdateLocation(item);
                adapter.items[index] = item;
            }

            return index;
        }

        /// <summary>
        /// Stores the model and appends the object that SQL.UpdateLocation returns, not the one
        /// passed in.
        /// </summary>
        public static void Add(this LocationAdapter adapter, Models.LocationModel item)
        {
            item = Session.Instance.SQL.UpdateLocation(item);
            adapter.items.Add(item);
        }

        public static void Remove(this LocationAdapter adapter, Models.LocationModel item)
        {
            Session.Instance.SQL.RemoveLocation(item);
            adapter.items.Remove(item);
        }

        /// <summary>
        /// Compares names through ToUpper, so case is ignored. Sets Checked on every row whose name
        /// equals locationName and clears it on the rest, so several rows can be marked. Example:
        /// "hall" marks both "Hall" and "HALL".
        /// </summary>
        public static void UpdateSelection(this LocationAdapter adapter, string locationName)
        {
            foreach (var item in adapter.items)
            {
                item.Checked = item.LocationName.ToUpper() == locationName.ToUpper();
            }

            adapter.NotifyDataSetChanged();
        }
    }
}
