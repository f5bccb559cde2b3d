/*
 * Copies the database file to and from Google Drive through the REST v3 files endpoints, sending
 * each request with HttpClient and a bearer token from the signed-in Google account. With no
 * account signed in, CheckConnection starts the sign-in activity, and the result, forwarded by the
 * activity to OnActivityResult, completes the signIn task that GetCredentialAsync waits on. Saving
 * finds or creates the app's folder, uploads a timestamped copy and deletes copies past
 * Session.BackupAmount; loading lists the copies in a dialog and the chosen one overwrites the
 * file, after which settings, alarms and the shown screen are refreshed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Auth;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Widget;
using Google.Apis.Auth.OAuth2;
using Newtonsoft.Json;
using Org.Fenvivel.JwPlanner.App;

namespace Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI
{
    /// <summary>
    /// Backup of the database to Google Drive (REST v3, files): one folder of the app holds the copies.
    /// </summary>
    public class GoogleDriveApi : IBackupService
    {
        #region Members

        /// <summary>
        /// MainActivity forwards every activity result; OnActivityResult keeps only those with this
        /// code.
        /// </summary>
        public const int REQUEST_CODE_SIGN_IN = 1004;
        /// <summary>
        /// With the drive.file scope the app sees only files it created or opened, so the folder
        /// search finds only the app's own folder.
        /// </summary>
        private const string DRIVE_SCOPE = "https://www.googleapis.com/auth/drive.file";
        private const string FOLDER_NAME = "JwPlanner";
        private const string FOLDER_MIME_TYPE = "application/vnd.google-apps.folder";

        /// <summary>
        /// Drive's address; the environment variable DRIVE_API_URL points it elsewhere.
        /// </summary>
        public static string DriveApiUrl
        {
            get { return (Environment.GetEnvironmentVariable("DRIVE_API_URL") ?? "https://www.googleapis.com").TrimEnd('/'); }
        }

        private readonly Activity activity;
        private readonly GoogleSignInClient signInClient;
        private ProgressDialog progress;
        /// <summary>
        /// Replaced by each sign-in that CheckConnection starts; GetCredentialAsync awaits the
        /// latest one.
        /// </summary>
        private TaskCompletionSource<bool> signIn;

        #endregion

        public GoogleDriveApi(Activity activity)
        {
            this.activity = activity;
            var options = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestEmail()
                .RequestScopes(new Scope(DRIVE_SCOPE))
                .Build();
            signInClient = GoogleSignIn.GetClient(activity, options);
        }

        #region Progress

        public void ShowProgress()
        {
            activity.RunOnUiThread(() =>
            {
                if (progress == null)
                {
                    progress = new ProgressDialog(activity);
                    progress.SetMessage(activity.Resources.GetString(Resource.String.synchronization_message));
                    progress.Show();
                }
            });
        }

        public void CloseProgress()
        {
            activity.RunOnUiThread(() =>
            {
                progress?.Dismiss();
                progress = null;
            });
        }

        private void ShowMessage(string message)
        {
            activity.RunOnUiThread(() => Toast.MakeText(activity, message, ToastLength.Long).Show());
        }

        #endregion

        #region Sign-in

        /// <summary>
        /// True when an account is signed in; otherwise starts the sign-in and calls onConnected once it succeeds.
        /// </summary>
        public Task<bool> CheckConnection(Action onConnected)
        {
            if (GoogleSignIn.GetLastSignedInAccount(activity) != null)
                return Task.FromResult(true);

            signIn = new TaskCompletionSource<bool>();
            // The continuation may run off the UI thread, so onConnected is posted back to it, and
            // only after a successful sign-in.
            signIn.Task.ContinueWith(task => { if (task.Result && onConnected != null) activity.RunOnUiThread(onConnected); });
            activity.StartActivityForResult(signInClient.SignInIntent, REQUEST_CODE_SIGN_IN);
            // False is returned at once, not after the sign-in; a caller that needs the outcome
            // must await signIn.Task.
            return Task.FromResult(false);
        }

        public async Task OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == REQUEST_CODE_SIGN_IN && signIn != null)
            {
                // The intent is read only for an Ok result, because && stops at the first false.
                bool connected = resultCode == Result.Ok && await GoogleSignIn.GetSignedInAccountFromIntentAsync(data) != null;
                if (!connected)
                    CloseProgress();
                // TrySetResult, unlike SetResult, does not throw if the task was already
                // completed.
                signIn.TrySetResult(connected);
            }
        }

        public async Task RevokeAccessAsync()
        {
            await signInClient.RevokeAccessAsync();
        }

        private async Task<GoogleCredential> GetCredentialAsync()
        {
            // When CheckConnection returns false it has just created signIn, so the second await
            // waits for the forwarded result; a failed sign-in ends here with
            // OperationCanceledException, which WithProgressAsync shows as a toast.
            if (!await CheckConnection(null) && !await signIn.Task)
                throw new OperationCanceledException();
            GoogleSignInAccount account = GoogleSignIn.GetLastSignedInAccount(activity);
            // GetToken blocks on the network, so it runs on the thread pool; the scope needs the
            // "oauth2:" prefix.
            string token = await Task.Run(() => GoogleAuthUtil.GetToken(activity, account.Account, "oauth2:" + DRIVE_SCOPE));
            return GoogleCredential.FromAccessToken(token);
        }

        #endregion

        #region Save and load

        public Task SaveToDriveAsync(GoogleCredential credential)
        {
            // A passed credential skips sign-in; null fetches one first.
            return WithProgressAsync(async () => await OnSaveToDriveAsync(credential ?? await GetCredentialAsync()), Resource.String.backup_saved);
        }

        public Task LoadFromDriveAsync()
        {
            // No success toast: the work ends once the list dialog is posted, and the chosen copy
            // gets its own message.
            return WithProgressAsync(async () => await OnLoadListAsync(await GetCredentialAsync()), 0);
        }

        /// <summary>
        /// Runs the work behind the progress dialog, then tells its message (or the error).
        /// </summary>
        private async Task WithProgressAsync(Func<Task> work, int doneMessage)
        {
            ShowProgress();
            try
            {
                await work();
                if (doneMessage != 0)
                    ShowMessage(activity.Resources.GetString(doneMessage));
            }
            catch (Exception ex)
            {
                // Every exception, a failed HTTP status or a cancelled sign-in alike, becomes a
                // toast and is not rethrown, so the returned task completes normally.
                ShowMessage(ex.Message);
            }
            finally
            {
                CloseProgress();
            }
        }

        /// <summary>
        /// Uploads the database into the app's folder, then deletes the oldest copies past Session.BackupAmount.
        /// </summary>
        public async Task OnSaveToDriveAsync(GoogleCredential credential)
        {
            DriveFolder folder = await GetFolderAsync(credential) ?? await CreateFolderAsync(credential);

            // The name is the database name plus the local time as yyyyMMdd-HHmmss; parents places
            // the file inside the folder.
            var metadata = new { name = string.Format("{0}-{1:yyyyMMdd-HHmmss}", Session.DatabaseName, DateTime.Now), parents = new[] { folder.Id } };
            // A multipart/related upload carries the JSON metadata first and the file bytes
            // second, the order Drive's multipart upload expects.
            using (var content = new MultipartContent("related"))
            {
                content.Add(new StringContent(JsonConvert.SerializeObject(metadata), Encoding.UTF8, "application/json"));
                var file = new ByteArrayContent(File.ReadAllBytes(DbHelper.DbFileName));
                file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                content.Add(file);
                await SendAsync<DriveFile>(credential, HttpMethod.Post, "/upload/drive/v3/files?uploadType=multipart", content);
            }

            // The list includes the copy just uploaded, so it counts toward the kept ones.
            DriveFiles files = await LoadListAsync(credential, folder);
            // Example: with BackupAmount 3 and five copies, the three newest by createdTime
            // (compared as text) stay and the two oldest are deleted; a value of 0 deletes every
            // copy.
            foreach (var old in files.Files.OrderByDescending(x => x.CreatedTime).Skip(Session.BackupAmount))
            {
                await DeleteFileAsync(credential, old);
            }
        }

        /// <summary>
        /// Lists the copies; the one the user picks replaces the database.
        /// </summary>
        public async Task OnLoadListAsync(GoogleCredential credential)
        {
            DriveFolder folder = await GetFolderAsync(credential);
            // Without a folder the list is empty and the backup_empty message is shown.
            var files = folder == null ? new DriveFile[0] : (await LoadListAsync(credential, folder)).Files.OrderByDescending(x => x.CreatedTime).ToArray();
            if (files.Length == 0)
            {
                ShowMessage(activity.Resources.GetString(Resource.String.backup_empty));
                return;
            }

            // The dialog is posted to the UI thread and this method returns at once, so
            // WithProgressAsync closes the progress before a copy is chosen.
            activity.RunOnUiThread(() =>
            {
                using (var builder = new AlertDialog.Builder(activity))
                {
                    builder.SetTitle(Resource.String.backup_choose);
                    // args.Which indexes files in the same order as the shown names; the download
                    // runs in its own progress run with the backup_loaded message.
                    builder.SetItems(files.Select(x => x.Name).ToArray(), async (sender, args) =>
                        await WithProgressAsync(() => DownloadAndReplaceAsync(credential, files[args.Which].Id), Resource.String.backup_loaded));
                    builder.SetNegativeButton(activity.Resources.GetString(Resource.String.cancel), (sender, args) => { });
                    using (var dialog = builder.Create())
                        dialog.Show();
                }
            });
        }

        /// <summary>
        /// Replaces the database by a copy and reopens it.
        /// </summary>
        public async Task DownloadAndReplaceAsync(GoogleCredential credential, string fileId)
        {
            byte[] data;
            using (var response = await SendAsync(credential, HttpMethod.Get, string.Format("/drive/v3/files/{0}?alt=media", fileId), null))
                data = await response.Content.ReadAsByteArrayAsync();

            var sql = Session.Instance.SQL;
            // The connection is closed before the file is overwritten; the migration then runs on
            // the restored file and LoadConfig reloads its settings.
            sql.CloseConnection();
            File.WriteAllBytes(DbHelper.DbFileName, data);
            sql.DoMigration();
            Session.Instance.LoadConfig();

            activity.RunOnUiThread(() =>
            {
                // On the UI thread, cached month views are dropped, AlarmReceiver.UpdateAlert runs
                // on the restored data and the shown fragment is redrawn if an activity is
                // registered.
                YearAdapter.calendarView.DestroyMonthViews();
                AlarmReceiver.UpdateAlert(activity, true);
                MainActivity.FragmentUpdater?.UpdateFragment();
            });
        }

        #endregion

        #region Drive files

        public async Task<DriveFolder> GetFolderAsync(GoogleCredential credential)
        {
            // Matches folders with this name and folder type that are not in the trash; the first
            // match is used.
            string query = string.Format("mimeType='{0}' and name='{1}' and trashed=false", FOLDER_MIME_TYPE, FOLDER_NAME);
            DriveFiles folders = await SendAsync<DriveFiles>(credential, HttpMethod.Get, "/drive/v3/files?fields=files(id,name,createdTime)&q=" + Uri.EscapeDataString(query), null);
            DriveFile folder = folders.Files?.FirstOrDefault();
            return folder == null ? null : new DriveFolder { Id = folder.Id, Name = folder.Name, CreatedTime = folder.CreatedTime };
        }

        public async Task<DriveFolder> CreateFolderAsync(GoogleCredential credential)
        {
            var metadata = new { name = FOLDER_NAME, mimeType = FOLDER_MIME_TYPE };
            using (var content = new StringContent(JsonConvert.SerializeObject(metadata), Encoding.UTF8, "application/json"))
                return await SendAsync<DriveFolder>(credential, HttpMethod.Post, "/drive/v3/files", content);
        }

        public async Task<DriveFiles> LoadListAsync(GoogleCredential credential, DriveFolder folder)
        {
            string query = string.Format("'{0}' in parents and trashed=false", folder.Id);
            DriveFiles files = await SendAsync<DriveFiles>(credential, HttpMethod.Get, "/drive/v3/files?fields=files(id,name,createdTime)&q=" + Uri.EscapeDataString(query), null);
            // A reply without files gives an empty list, so callers can enumerate it.
            files.Files = files.Files ?? new System.Collections.Generic.List<DriveFile>();
            return files;
        }

        public async Task DeleteFileAsync(GoogleCredential credential, DriveFile file)
        {
            using (await SendAsync(credential, HttpMethod.Delete, "/drive/v3/files/" + file.Id, null))
            {
            }
        }

        private async Task<T> SendAsync<T>(GoogleCredential credential, HttpMethod method, string path, HttpContent content)
        {
            using (var response = await SendAsync(credential, method, path, content))
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        private static async Task<HttpResponseMessage> SendAsync(GoogleCredential credential, HttpMethod method, string path, HttpContent content)
        {
            string token = await ((ITokenAccess)credential).GetAccessTokenForRequestAsync();
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(method, DriveApiUrl + path) { Content = content })
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                // SendAsync buffers the whole body by default, so callers can still read it after
                // the client and request are disposed.
                var response = await client.SendAsync(request);
                // A non-success status throws HttpRequestException, which ends the whole save or
                // load.
                response.EnsureSuccessStatusCode();
                return response;
            }
        }

        #endregion
    }
}
