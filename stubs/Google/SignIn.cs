// Stand-in for Google sign-in (Google Play services Auth): the device's account signs in at once, and its token is
// one that the Drive replacement (DriveServer.cs) accepts. No real Google account or network is involved.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Accounts
{
    public class Account
    {
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public string Type { get; }
    }
}

namespace Android.Gms.Common.Apis
{
    public class Scope
    {
        public Scope(string scopeUri)
        {
            ScopeUri = scopeUri;
        }

        public string ScopeUri { get; }
    }
}

namespace Android.Gms.Auth
{
    public static class GoogleAuthUtil
    {
        public const string TokenPrefix = "standin.";

        public static string GetToken(Context context, Android.Accounts.Account account, string scope)
        {
            // Builds the token locally from the account name and ignores context and scope, while
            // the Play services call blocks to fetch an OAuth token and can throw.
            return TokenPrefix + Convert.ToBase64String(Encoding.UTF8.GetBytes(account.Name));
        }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions
    {
        public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions();

        public class Builder
        {
            public Builder(GoogleSignInOptions options)
            {
            }

            public Builder RequestEmail()
            {
                return this;
            }

            public Builder RequestScopes(Android.Gms.Common.Apis.Scope scope, params Android.Gms.Common.Apis.Scope[] scopes)
            {
                return this;
            }

            public GoogleSignInOptions Build()
            {
                return new GoogleSignInOptions();
            }
        }
    }

    public class GoogleSignInAccount
    {
        internal GoogleSignInAccount(string email)
        {
            Email = email;
            Account = new Android.Accounts.Account(email, "com.google");
        }

        public string Email { get; }
        public Android.Accounts.Account Account { get; }
    }

    public static class GoogleSignIn
    {
        /// <summary>The device's Google account.</summary>
        public const string DeviceAccount = "publisher@example.org";

        internal static string StateFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ".google_account"); }
        }

        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options)
        {
            return new GoogleSignInClient(activity);
        }

        public static GoogleSignInAccount GetLastSignedInAccount(Context context)
        {
            return File.Exists(StateFile) ? new GoogleSignInAccount(File.ReadAllText(StateFile)) : null;
        }

        public static Task<GoogleSignInAccount> GetSignedInAccountFromIntentAsync(Intent data)
        {
            // The intent is ignored, and the result is whatever account the sign-in screen stored,
            // or null.
            return Task.FromResult(GetLastSignedInAccount(null));
        }
    }

    public class GoogleSignInClient
    {
        private readonly Activity activity;

        internal GoogleSignInClient(Activity activity)
        {
            this.activity = activity;
        }

        public Intent SignInIntent
        {
            get { return new Intent(activity, typeof(SignInHubActivity)); }
        }

        public Task RevokeAccessAsync()
        {
            File.Delete(GoogleSignIn.StateFile);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The sign-in screen: signs the device's account in and returns at once.
    /// </summary>
    [Activity]
    public class SignInHubActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Signs in at once, with no account picker or consent screen.
            File.WriteAllText(GoogleSignIn.StateFile, GoogleSignIn.DeviceAccount);
            SetResult(Result.Ok, new Intent());
            Finish();
        }
    }
}
