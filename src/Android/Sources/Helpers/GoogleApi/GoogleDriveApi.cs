using System;
using System.Threading.Tasks;
using Android.App;
using Google.Apis.Auth.OAuth2;

namespace Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI
{
    /// <summary>
    /// Backup of the database to Google Drive.
    /// </summary>
    public class GoogleDriveApi : IBackupService
    {
        private readonly Activity activity;

        public GoogleDriveApi(Activity activity)
        {
            this.activity = activity;
        }

        public void ShowProgress()
        {
            throw new NotImplementedException();
        }

        public void CloseProgress()
        {
            throw new NotImplementedException();
        }

        public Task<bool> CheckConnection(Action onConnected)
        {
            throw new NotImplementedException();
        }

        public Task RevokeAccessAsync()
        {
            throw new NotImplementedException();
        }

        public Task SaveToDriveAsync(GoogleCredential credential)
        {
            throw new NotImplementedException();
        }

        public Task LoadFromDriveAsync()
        {
            throw new NotImplementedException();
        }

        public Task<DriveFolder> CreateFolderAsync(GoogleCredential credential)
        {
            throw new NotImplementedException();
        }

        public Task<DriveFolder> GetFolderAsync(GoogleCredential credential)
        {
            throw new NotImplementedException();
        }

        public Task DownloadAndReplaceAsync(GoogleCredential credential, string fileId)
        {
            throw new NotImplementedException();
        }

        public Task<DriveFiles> LoadListAsync(GoogleCredential credential, DriveFolder folder)
        {
            throw new NotImplementedException();
        }

        public Task DeleteFileAsync(GoogleCredential credential, DriveFile file)
        {
            throw new NotImplementedException();
        }

        public Task OnSaveToDriveAsync(GoogleCredential credential)
        {
            throw new NotImplementedException();
        }

        public Task OnLoadListAsync(GoogleCredential credential)
        {
            throw new NotImplementedException();
        }
    }
}
