/*
 * Json.NET shapes for Drive replies: each file's id, name and createdTime, and the files array of
 * a list reply; DriveFolder adds no fields and only marks the folder case.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI
{
    /// <summary>
    /// Drive's replies (REST v3, files resource).
    /// </summary>
    public class DriveFile
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("createdTime")]
        public string CreatedTime { get; set; }
    }

    public class DriveFolder : DriveFile
    {
    }

    public class DriveFiles
    {
        [JsonProperty("files")]
        public List<DriveFile> Files { get; set; }
    }
}
