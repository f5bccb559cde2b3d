/*
 * Hosts the app's screen: it builds the fragment, navigation-panel and Drive helpers, registers
 * the alert notification channel, runs the first-run and alarm checks, then shows the restored
 * fragment or a start screen. The static Active and FragmentUpdater let outside code see whether
 * the activity lives and ask it to redraw, as the Drive restore does. Activity results go to
 * GoogleDriveApi to finish a sign-in, and leaving by Back can start an automatic backup or a
 * rating prompt.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Org.Fenvivel.JwPlanner.App;
using Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI;

namespace Org.Fenvivel.JwPlanner
{
    [Activity(Label = "@string/app_name", Icon = "@drawable/icon")]
    public class MainActivity : AppCompatActivity, IActivityHelper, IUpdateFragment, View.IOnClickListener
    {
        private const string LAST_FRAGMENT_ID = "lastFragmentId";
        private const string CHANNEL_ALERT = "CHANNEL_ALERT";

        public static bool Active { get; private set; }
        public static IUpdateFragment FragmentUpdater { get; private set; }

        public FragmentHelper FenvivelFragment { get; private set; }
        public PanelHelper FenvivelPanel { get; private set; }
        public GoogleDriveApi GoogleDriveApi { get; private set; }

        #region Life cycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // If no session exists yet, this first read builds it, which applies the saved locale
            // and loads the settings before the layout is inflated.
            RequestedOrientation = Session.Instance.ConfigScreenOrientation;
            SetContentView(Resource.Layout.Main);

            FenvivelFragment = new FragmentHelper(SupportFragmentManager, FindViewById<ViewGroup>(Resource.Id.content));
            FenvivelPanel = new PanelHelper(FindViewById<ViewGroup>(Resource.Id.navBar));
            GoogleDriveApi = new GoogleDriveApi(this);
            foreach (int id in new int[] { Resource.Id.navCalendar, Resource.Id.navReport, Resource.Id.navDeliveries, Resource.Id.navSettings })
            {
                FindViewById(id).SetOnClickListener(this);
            }

            // Android does not make a second channel when one with the same id exists, so this can
            // run on every start.
            using (var manager = (NotificationManager)GetSystemService(NotificationService))
            using (var channel = new NotificationChannel(CHANNEL_ALERT, Resources.GetString(Resource.String.app_name), NotificationImportance.High))
            {
                manager.CreateNotificationChannel(channel);
            }
            Session.Instance.SQL.IsFirstRun();
            AlarmReceiver.UpdateAlert(this, true);

            Active = true;
            FragmentUpdater = this;

            if (savedInstanceState != null)
            {
                // GetInt gives 0 when OnSaveInstanceState wrote no id because no fragment was
                // shown.
                FenvivelFragment.Restore(savedInstanceState.GetInt(LAST_FRAGMENT_ID));
            }
            else
            {
                OpenStartScreen(Intent);
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Only an alarm intent changes the screen of a running activity; the Intent property
            // still holds the first intent, so the new one is passed on.
            if (intent.GetBooleanExtra("alarm_owner", false))
            {
                OpenStartScreen(intent);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (FenvivelFragment.LastFragment != null)
            {
                outState.PutInt(LAST_FRAGMENT_ID, FenvivelFragment.LastFragment.Id);
            }
            base.OnSaveInstanceState(outState);
        }

        protected override void OnDestroy()
        {
            Active = false;
            // A newer instance may have registered itself before this one is destroyed; clearing
            // only our own reference keeps it.
            if (FragmentUpdater == this)
            {
                FragmentUpdater = null;
            }
            FenvivelFragment.Dispose();
            FenvivelPanel.Dispose();
            base.OnDestroy();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The returned task is not awaited; the sign-in result completes GoogleDriveApi's
            // pending task.
            GoogleDriveApi.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnBackPressed()
        {
            if (FragmentHelper.Locked)
                return;

            // A true from Back() means the fragment did not handle the key, so the activity may
            // leave; no fragment at all counts the same.
            if (FenvivelFragment.LastFragment == null || FenvivelFragment.LastFragment.Back())
            {
                // The upload is started without waiting, and it fetches a credential itself
                // because null is passed.
                if (Session.IsAutomaticallyBackup)
                    GoogleDriveApi.SaveToDriveAsync(null);
                // When a rating is due the activity stays open and CheckRating runs instead of
                // Finish.
                if (Session.Instance.SQL.NeedToRating())
                    this.CheckRating();
                else
                    Finish();
            }
        }

        #endregion

        #region Navigation

        private void OpenStartScreen(Intent intent)
        {
            if (intent != null && intent.GetBooleanExtra("alarm_owner", false))
            {
                FenvivelFragment.Apply(new NavEventFragment(new CalendarDay(DateTime.Today)));
            }
            else
            {
                FenvivelFragment.Apply(new NavCalendarFragment(true));
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.navCalendar)
                FenvivelFragment.Apply(new NavCalendarFragment(true));
            else if (v.Id == Resource.Id.navReport)
                FenvivelFragment.Apply(new NavServiceFragment());
            else if (v.Id == Resource.Id.navDeliveries)
                FenvivelFragment.Apply(new NavPersonFragment());
            else if (v.Id == Resource.Id.navSettings)
                FenvivelFragment.Apply(new NavSettingFragment());
        }

        public void UpdateFragment()
        {
            // Callers may be on any thread; the redraw is moved to the UI thread and skipped when
            // no fragment is shown.
            RunOnUiThread(() => FenvivelFragment.LastFragment?.UpdateView());
        }

        #endregion
    }
}
