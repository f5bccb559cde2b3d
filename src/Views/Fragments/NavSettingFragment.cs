/*
 * Drives the settings screen. CreateView inflates the layout and stretches the list to fill the
 * height below the title. It then attaches a SettingAdapter built from stored settings and
 * subscribes OnListItemClick. A click records the row in selectedItem and dispatches on its
 * SettingId to a handler. Most handlers show a choice dialog, store the choice in Session, persist
 * the row through Session.Instance.SQL and write it back into the adapter at a fixed position
 * before notifying. Language changes, data deletion and UpdateView instead discard the adapter and
 * build a new one. OnDestroy releases the list, adapter and root view.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using Java.Text;
using Org.Fenvivel.JwPlanner.App;
using Org.Fenvivel.JwPlanner.Models;
using Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI;

namespace Org.Fenvivel.JwPlanner
{
    public class NavSettingFragment : HandleFragment
    {

        public const string key = "setting";

        /// <summary>
        /// Set by CreateView and cleared in OnDestroy; GetAdapter, OnDestroy and UpdateView find
        /// the list through it.
        /// </summary>
        private ViewGroup rootView;
        /// <summary>
        /// The model of the last clicked row, assigned before dispatch; OnActivityResult uses it
        /// because the ringtone picker result arrives without the row.
        /// </summary>
        private SettingModel selectedItem;

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflating with a null parent means the root's layout parameters are not resolved
            // against the container.
            rootView = inflater.Inflate(Resource.Layout.fragment_settings, null) as ViewGroup;

            // Whatever text the layout sets for the title is shown upper-cased.
            using (var TextTitle = rootView.FindViewById<TextView>(Resource.Id.TextTitle))
                TextTitle.Text = TextTitle.Text.ToUpper();

            UpdateAdapter(rootView);

            return rootView;
        }

        

        // Release ListView and Adapter as that holds references (will be recreated in OnResume)
        private void DisposeListView(ViewGroup view)
        {
            // The handler is removed before the adapter is disposed so that UpdateAdapter, which
            // subscribes again, leaves one subscription; clearing Adapter makes UpdateAdapter's
            // null check build a fresh one.
            using (var listView = view.FindViewById<ListView>(Resource.Id.lstSetting))
            {
                if (listView != null && listView.Adapter != null)
                {
                    listView.ItemClick -= OnListItemClick;

                    listView.Adapter.Dispose();
                    listView.Adapter = null;
                }
            }
        }

        private void NotificationsRemove(View view)
        {
        }

        public override void OnDestroy()
        {
            // Must run before RemoveAllViews, because it finds the list inside rootView; after
            // this method rootView is null.
            DisposeListView(rootView);
            NotificationsRemove(rootView);
            rootView.RemoveAllViews();
            rootView.Dispose();
            rootView = null;
            base.OnDestroy();
        }



        private SettingAdapter GetAdapter()
        {
            // The list is looked up on every call rather than cached, so dialog callbacks reach
            // whichever adapter is current after a rebuild.
            using (var listView = rootView.FindViewById<ListView>(Resource.Id.lstSetting))
                return listView.Adapter.ToSettingAdapter();
        }



        private void UpdateAdapter(View view)
        {
            using (var listView = view.FindViewById<ListView>(Resource.Id.lstSetting))
            {
                // The sizing and adapter creation run only when no adapter is attached, such as
                // the first build or after DisposeListView.
                if (listView.Adapter == null)
                {

                    // Need To Resize ListView to Fill Remained Space
                    var displayHeight = this.Activity.DisplayHeight();

                    var height = 0;
                    // This is the declared layout height of linearTitle, not a measured one.
                    using (var linearTitle = view.FindViewById(Resource.Id.linearTitle))
                        height = linearTitle.LayoutParameters.Height;

                    using (var textTitle = view.FindViewById(Resource.Id.TextTitle))
                    {
                        // Measure(0, 0) passes UNSPECIFIED specs, giving the title's natural
                        // height before any layout pass.
                        textTitle.Measure(0, 0);
                        height += textTitle.MeasuredHeight;
                    }
                    using (var linearListViewMain = view.FindViewById(Resource.Id.linearListViewMain))
                    {
                        // Example: a display height of 1920 with a 120 title bar and a 60 title
                        // text leaves 1920 - 180 = 1740 for the list container.
                        height = this.Activity.DisplayHeight() - height;
                        linearListViewMain.LayoutParameters.Height = height;
                    }

                    // Create loads every stored setting and the constructor then trims four
                    // entries, so positions used by the handlers refer to the trimmed list.
                    listView.Adapter = new SettingAdapter(this.Activity, SettingAdapterHelper.Create());

                    // Subscribed only together with a new adapter, matching the removal in
                    // DisposeListView.
                    listView.ItemClick += OnListItemClick;
                }

                GoToPosition(listView);
            }
        }

        private void GoToPosition(ListView listView)
        {
            // Every call, including calls on a list that already had an adapter, scrolls back to
            // the first row.
            listView.SetSelection(0);
        }

        private void UpdateList(View view, ListView listView)
        {
            // Refills the current adapter's list from the database; no redraw is requested here.
            SettingAdapterHelper.Load(listView.Adapter.ToSettingAdapter());
        }





        // Idioma
        private void UpdateLanguage(SettingModel item)
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity))
            {
                // The current language's index is the preselected choice.
                int index = Session.Locale_code_idx;
                builder.SetTitle(item.Title);
                builder.SetNegativeButton(Resources.GetString(Resource.String.label_cancel), (sender, args) => { (sender as IDialogInterface).Cancel(); });
                builder.SetSingleChoiceItems(Session.Setting_lang_title_array, index, (sender, args) =>
                {
                    (sender as IDialogInterface).Dismiss();

                    // The newly loaded locale is applied before the list is rebuilt below, so the
                    // new adapter reloads every row from the database rather than only the clicked
                    // one.
                    Session.LoadLocale(args.Which, Activity);
                    item.Update();
                    GetAdapter().NotifyDataSetChanged();
                    // This is the fragment's current view, whereas the rebuild on the next line
                    // goes through rootView.
                    DisposeListView(View as ViewGroup);
                    UpdateAdapter(rootView);

                    using (var tv = View.FindViewById<TextView>(Resource.Id.TextTitle))
                        tv.Text = Resources.GetString(Resource.String.label_setting);
                });
                using (var alert = builder.Create())
                    alert.Show();
            }
            
        }

        //MINUTES INTERVAL
        private void SelectMinutes(SettingModel item)
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity))
            {
                var setting_minutes_intervals_array = Resources.GetIntArray(Resource.Array.setting_minutes_intervals_array);
                var minuteIntervals = setting_minutes_intervals_array.ToList();
                // IndexOf yields -1 when the stored interval is not among the values, and the
                // dialog then opens with no item checked.
                int index = minuteIntervals.IndexOf(Session.Instance.ConfigTimePickerInterval);
                builder.SetTitle(item.Title);
                builder.SetNegativeButton(Resources.GetString(Resource.String.label_cancel), (sender, args) => { (sender as IDialogInterface).Cancel(); });
                builder.SetSingleChoiceItems(Resources.GetStringArray(Resource.Array.setting_minutes_array), index, (sender, args) =>
                {
                    // args.Which indexes both setting_minutes_array and
                    // setting_minutes_intervals_array, so the two resources must have the same
                    // length and order.
                    Session.Instance.ConfigTimePickerInterval = setting_minutes_intervals_array[args.Which];
                    item.SetValue(Session.Instance.ConfigTimePickerInterval);
                    Session.Instance.SQL.UpdateSetting(item);
                    item.Update();
                    // Position 2 of the trimmed list holds this row. The same sequence recurs in
                    // the handlers below: update Session, SetValue, persist, Update, write back at
                    // a fixed position, then notify.
                    GetAdapter().items[2] = item;
                    GetAdapter().NotifyDataSetChanged();
                    (sender as IDialogInterface).Dismiss();
                });
                using (var alert = builder.Create())
                    alert.Show();
            }
        }

        //FIRST WEEK DAY
        private void SelectFirstWeekDay(SettingModel item)
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity))
            {
                // Java's weekday array is indexed by Calendar constants: slot 0 is empty, 1 is
                // Sunday and 2 is Monday, so the two choices are Sunday and Monday in the current
                // locale.
                var localeWeekDays = DateFormatSymbols.Instance.GetWeekdays();
                var weekDays = new string[] { Session.ToCapitalize(localeWeekDays[1]), Session.ToCapitalize(localeWeekDays[2]) };
                // Sunday (choice 0) corresponds to ConfigIsAmericanCalendar being true, Monday to
                // false.
                int index = Session.ConfigIsAmericanCalendar == true ? 0 : 1;
                builder.SetTitle(item.Title);
                builder.SetNegativeButton(Resources.GetString(Resource.String.label_cancel), (sender, args) => { (sender as IDialogInterface).Cancel(); });
                builder.SetSingleChoiceItems(weekDays, index, (sender, args) =>
                {
                    Session.ConfigIsAmericanCalendar = args.Which == 0 ? true : false;
                    item.SetValue(Session.ConfigIsAmericanCalendar);
                    Session.Instance.SQL.UpdateSetting(item);
                    item.Update();
                    GetAdapter().items[1] = item;
                    GetAdapter().NotifyDataSetChanged();
                    // The weekday names are refreshed and the month views are dropped so the
                    // calendar can be drawn again with the new first day.
                    Session.UpdateCalendarWeekDaysNames();
                    YearAdapter.calendarView.DestroyMonthViews();
                    (sender as IDialogInterface).Dismiss();
                });
                using (var alert = builder.Create())
                    alert.Show();
            }
        }

        //MOVING MINUTES OPTION
        private void SelectMovingMinutes(SettingModel item)
        {
            // A plain toggle with no dialog: the stored flag is inverted and copied into Session
            // before it is persisted.
            item.SetValue(!item.AsBool); ;
            Session.Instance.ConfigIsMoveMinutes = item.AsBool;
            Session.Instance.SQL.UpdateSetting(item);
            item.Update();
            // Position 3 of the trimmed list.
            GetAdapter().items[3] = item;
            GetAdapter().NotifyDataSetChanged();
        }

        //RECEPIENT DATA
        private void SelectRecepientData(SettingModel item)
        { 
            using (var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                // The callback stores the recipient handed back by the dialog and writes the row
                // to position 4.
                var recipientDialog = new SettingDlgRecipient(item.AsRecepient, (sender, args) =>
                {
                    item.SetRecepient(args.Recepient);
                    Session.Instance.SQL.UpdateSetting(item);
                    item.Update();
                    GetAdapter().items[4] = item;
                    GetAdapter().NotifyDataSetChanged();
                });
                recipientDialog.Show(fragmentTransaction, null);
            }
        }

        //ALERT RINGTONE
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {

            // selectedItem is set only by a list click, so a result arriving without one is
            // ignored before reaching the base class.
            if (selectedItem == null)
                return;

            // Only an accepted result from the ringtone picker request is handled; any other
            // result passes straight to the base implementation.
            if (resultCode == (int)Android.App.Result.Ok && requestCode == DeviceAction.RINGTONE_PICKER_RESULT)
            {
                // The key is the value of RingtoneManager.EXTRA_RINGTONE_PICKED_URI, under which
                // the picker returns the chosen sound's Uri.
                using (var uri = (Android.Net.Uri)data.GetParcelableExtra("android.intent.extra.ringtone.PICKED_URI"))
                    selectedItem.SetValue(uri);
                Session.Instance.ConfigRingtone = selectedItem.AsString;
                Session.Instance.SQL.UpdateSetting(selectedItem);
                selectedItem.Update();
                // Position 7 of the trimmed list; UpdateAlert follows, as it also does after data
                // deletion.
                GetAdapter().items[7] = selectedItem;
                GetAdapter().NotifyDataSetChanged();
                AlarmReceiver.UpdateAlert(Activity, true);
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }



        // SCREEN ORIENTATION
        private void SelectScreenOrientation(SettingModel item)
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity))
            {
                string[] setting_screen_orientation_array =
                    Application.Context.Resources.GetStringArray(Resource.Array.setting_screen_orientation_array);
                // The stored index is both the preselected choice and, after a pick, the value
                // saved in the row.
                int index = Session.Instance.ConfigScreenOrientationIndex;
                builder.SetTitle(item.Title);
                builder.SetNegativeButton(Resources.GetString(Resource.String.label_cancel), (sender, args) => { (sender as IDialogInterface).Cancel(); });
                builder.SetSingleChoiceItems(setting_screen_orientation_array, index, (sender, args) =>
                {
                    Session.Instance.ConfigScreenOrientationIndex = args.Which;
                    item.SetValue(Session.Instance.ConfigScreenOrientationIndex);
                    Session.Instance.SQL.UpdateSetting(item);
                    item.Update();
                    GetAdapter().items[5] = item;
                    GetAdapter().NotifyDataSetChanged();
                    // The orientation is applied to the activity straight away instead of waiting
                    // for a restart; position 5 above holds this row.
                    this.Activity.RequestedOrientation = (Session.Instance.ConfigScreenOrientation);
                    (sender as IDialogInterface).Dismiss();
                });
                using (var alert = builder.Create())
                    alert.Show();
            }
        }

        //FEEDBACK
        private void SendFeedback(SettingModel item)
        {
             FeedbackHelper.SendFeedback(Activity);
        }

        //REMOVE ALL DATA
        private void RemoveAllData()
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity))
            {
                builder.SetTitle(Resources.GetString(Resource.String.label_delete_database));
                builder.SetMessage(Resources.GetString(Resource.String.message_clean_database));
                builder.SetPositiveButton(Resources.GetString(Resource.String.label_confirm), (sender, args) =>
                {
                    Session.Instance.DeleteAllData();
                    // Rebuilding the list after the deletion makes the rows show what remains in
                    // the database.
                    UpdateView();
                    AlarmReceiver.UpdateAlert(Activity, true);
                    (sender as IDialogInterface).Dismiss();
                    Toast.MakeText(Activity, Resource.String.toast_delete_database, ToastLength.Long).Show();
                });
                builder.SetNegativeButton(Resources.GetString(Resource.String.label_cancel), (sender, args) => { (sender as IDialogInterface).Cancel(); });
                using (var alert = builder.Create())
                    alert.Show();
            }
        }

        // BACKUPS
        private void SetBackups(View view)
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity))
            {
                var setting_backups_values_array = Resources.GetIntArray(Resource.Array.setting_backups_values_array);
                var backupCounts = setting_backups_values_array.ToList();
                // A stored backup amount missing from the values array gives -1, leaving no item
                // checked.
                int index = backupCounts.IndexOf(Session.BackupAmount);
                builder.SetTitle(Resource.String.line_backups);
                builder.SetNegativeButton(Resources.GetString(Resource.String.label_cancel), (sender, args) => { (sender as IDialogInterface).Cancel(); });
                builder.SetSingleChoiceItems(Resources.GetStringArray(Resource.Array.setting_backups_array), index, (sender, args) =>
                {
                    // As with the minute intervals, setting_backups_array and
                    // setting_backups_values_array are read in parallel by args.Which.
                    Session.BackupAmount = setting_backups_values_array[args.Which];
                    // Only the description text of the passed row changes; nothing is persisted
                    // here.
                    UpdateBackups(view);
                    (sender as IDialogInterface).Dismiss();
                });
                using (var alert = builder.Create())
                    alert.Show();
            }
            
        }

        private void UpdateImgChk(View view)
        {
            using (var imgChk = view.FindViewById<ImageView>(Resource.Id.imgChk))
            {
                // The check image mirrors Session.IsAutomaticallyBackup and must be called again
                // after every change to that flag.
                var imgChkId = (Session.IsAutomaticallyBackup == true) ? Resource.Drawable.checkbox_checked_green_material : Resource.Drawable.checkbox_unchecked_green_material;
                using (var drawableChk = Context.Resources.GetDrawable(imgChkId))
                    imgChk.SetImageDrawable(drawableChk);
            }
        }

        private void UpdateBackups(View view)
        {
            using (var lvCountText = view.FindViewById<TextView>(Resource.Id.textDescription))
            {
                var strNoOfBackups = Resources.GetString(Resource.String.string_number_of_backups);
                // string_number_of_backups is used as a .NET format string, so its placeholder
                // must be written as {0}.
                lvCountText.Text = string.Format(strNoOfBackups, Session.BackupAmount);
            }
               
        }

        [Obsolete]
        private void BackupSettings()
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.dialog_backup_setings, null);
            using (var lv = view.FindViewById(Resource.Id.lvBackup))
            {
                // Sets the toggle row's initial image before the click handler is attached.
                UpdateImgChk(lv);
                lv.Click += async (sender, e) =>
                {
                    if (Session.IsAutomaticallyBackup)
                    {
                        GoogleDriveApi.ShowProgress();
                        try
                        {
                            // The finally block closes the progress display even when revoking
                            // throws, in which case the flag stays on.
                            await GoogleDriveApi.RevokeAccessAsync();
                            Session.IsAutomaticallyBackup = false;
                            UpdateImgChk(view);
                        }
                        finally
                        {
                            GoogleDriveApi.CloseProgress();
                        }
                    }
                    else
                    {
                        // The callback given to CheckConnection closes the progress display and
                        // turns the flag on; when no connection is reported, progress is shown and
                        // this handler returns without changing the flag itself.
                        var isConnected = await GoogleDriveApi.CheckConnection(() =>
                        {
                            GoogleDriveApi.CloseProgress();
                            Session.IsAutomaticallyBackup = true;
                            UpdateImgChk(view);
                        });
                        if (!isConnected)
                        {
                            GoogleDriveApi.ShowProgress();
                            return;
                        }
                        Session.IsAutomaticallyBackup = true;
                        UpdateImgChk(view);
                    }
                };
            }

            var lvCount = view.FindViewById<View>(Resource.Id.lvCount);
            // The count row shows the current amount before the dialog opens, and a click on it
            // opens SetBackups.
            UpdateBackups(lvCount);
            lvCount.Click += (sender, e) =>
            {
                SetBackups(lvCount);
            };

            using(var builder = new Android.App.AlertDialog.Builder(Activity)
                .SetTitle(Resource.String.message_auotomatically_backup)
                .SetPositiveButton(Resource.String.label_ok, (sender, args) => { (sender as IDialogInterface).Dismiss(); })
                .SetView(view))
                using (var alert = builder.Create())
                    alert.Show();
        }

        [Obsolete]
        private void SynchronizeData(SettingModel item)
        {
            using (var builder = new Android.App.AlertDialog.Builder(Activity)
                .SetItems(Resource.Array.sync_options, async (sender, args) =>
                {
                    // The choice order follows the sync_options array: 0 saves to Drive, 1 loads
                    // from Drive and 2 opens the backup settings dialog.
                    switch (args.Which)
                    {
                        case 0:
                            await GoogleDriveApi.SaveToDriveAsync(null).ConfigureAwait(false);
                            break;
                        case 1:
                            await GoogleDriveApi.LoadFromDriveAsync().ConfigureAwait(false);
                            break;
                        case 2:
                            BackupSettings();
                            break;
                    }
                }))
            {
                using (var alert = builder.Create())
                    alert.Show();
            }
        }



        private SettingModel CheckSetting(AdapterView view, int Position)
        {
            var listView = view as ListView;
            var adapter = listView.Adapter.ToSettingAdapter();
            // Position counts header rows, so they are subtracted: with one header, position 3
            // maps to items[2]. An index past the last setting, such as a footer, returns null.
            var index = Position - listView.HeaderViewsCount;
            if (index >= adapter.Count)
                return null;
            return adapter.items[index];
        }

        [Obsolete]
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = CheckSetting(e.Parent, e.Position);
            // Recorded before dispatch so that OnActivityResult can find the row a later picker
            // result belongs to.
            selectedItem = item;

            // SettingId is cast straight to SettingActions, so the stored ids must match that
            // enum's values.
            switch ((SettingActions)item.SettingId)
            {
                case SettingActions.LANGUAGE:
                    UpdateLanguage(item);
                    break;
                case SettingActions.MINUTES_INTERVAL:
                    SelectMinutes(item);
                    break;
                case SettingActions.FIRST_DAY_WEEK:
                    SelectFirstWeekDay(item);
                    break;
                case SettingActions.MOVING_MINUTES:
                    SelectMovingMinutes(item);
                    break;
                case SettingActions.RECEPIENT_DATA:
                    SelectRecepientData(item);
                    break;
                case SettingActions.ALERT_RINGTONE:
                case SettingActions.ALERT_VIBRATION:
                case SettingActions.ALERT_EXPAND:
                case SettingActions.ALERT_MINUTES:
                    // These alert settings fall through to a shared break and do nothing on click.
                    break;
                case SettingActions.SCREEN_ORIENTATION:
                    SelectScreenOrientation(item);
                    break;
                case SettingActions.FEEDBACK_REPORT:
                    SendFeedback(item);
                    break;
                case SettingActions.DELETE_DB:
                    RemoveAllData();
                    break;
                case SettingActions.AUTOMATIC_BACKUP:
                    SynchronizeData(item);
                    break;
            }
        }



        // UPDATE
        public override void UpdateView()
        {
            // Dropping the adapter first makes UpdateAdapter's null check pass, so the list is
            // resized, reloaded from the database and resubscribed.
            DisposeListView(rootView);
            UpdateAdapter(rootView);
        }
    }
}
