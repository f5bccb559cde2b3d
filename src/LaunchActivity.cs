/*
 * Runs as the launcher activity with the splash theme and passes control to MainActivity. It does
 * so at once if MainActivity is already active, otherwise after a 400 ms delay posted on the main
 * thread. The alarm_owner flag from the incoming intent is copied onto the MainActivity intent.
 * NoHistory keeps this activity off the back stack.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Org.Fenvivel.JwPlanner
{
    [Activity(Label = "@string/app_name", Icon = "@drawable/icon", MainLauncher = true, NoHistory = true, Theme = "@style/Theme.Splash")]
    public class LaunchActivity : Activity
    {
        private bool fromAlarm;

        void StartMainActivity()
        {
            using (var intent = new Intent(this, typeof(MainActivity)))
            {
                // ClearTop with SingleTop brings an existing MainActivity to the front instead of
                // stacking another copy.
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                if (fromAlarm)
                {
                    intent.PutExtra("alarm_owner", true);
                }
                StartActivity(intent);
            }
        }

        protected override void OnStart()
        {
            // Read on every start, so the flag always matches the intent that launched this
            // instance.
            fromAlarm = this.Intent.GetBooleanExtra("alarm_owner", false);
            if (MainActivity.Active)
            {
                StartMainActivity();
            }
            else
            {
                // The Handler uses the main looper, so Start runs on the UI thread 400 ms later
                // while the splash theme stays visible.
                using (var h = new global::Android.OS.Handler(Looper.MainLooper))
                {
                    h.PostDelayed(() =>
                    {
                        Start();
                    }, 400);
                }
            }
            base.OnStart();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        void Start()
        {
            StartMainActivity();
        }
    }
}
