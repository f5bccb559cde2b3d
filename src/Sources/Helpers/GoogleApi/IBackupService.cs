/*
 * Declares asynchronous Google Drive backup operations, each taking a GoogleCredential: creating
 * or getting a folder, listing a folder's files, deleting a file, and downloading and replacing by
 * file id. It also declares two On-prefixed calls, one for saving to Drive and one for loading the
 * list.
 */
using Google.Apis.Auth.OAuth2;

using System.Threading.Tasks;

namespace Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI
{
    public interface IBackupService
    {
        Task<DriveFolder> CreateFolderAsync(GoogleCredential credential);
        Task<DriveFolder> GetFolderAsync(GoogleCredential credential);
        Task DownloadAndReplaceAsync(GoogleCredential credential, string fileId);
        Task<DriveFiles> LoadListAsync(GoogleCredential credential, DriveFolder folder);
        Task DeleteFileAsync(GoogleCredential credential, DriveFile file);
        Task OnSaveToDriveAsync(GoogleCredential credential);
        Task OnLoadListAsync(GoogleCredential credential);
    }
}
