/*
 * Exposes an activity's fragment helper, panel helper and Google Drive API object as read-only
 * properties.
 */
using Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI;

namespace Org.Fenvivel.JwPlanner
{
    public interface IActivityHelper
    {
        FragmentHelper FenvivelFragment { get; }
        PanelHelper FenvivelPanel { get; }
        GoogleDriveApi GoogleDriveApi { get; }
    }
}
