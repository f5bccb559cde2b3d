// A small working replacement of the few Google Drive REST v3 calls the app makes (files: list with a query,
// create, multipart upload, download, delete), served on 127.0.0.1 and keeping the files in a folder.
// It accepts the tokens of the sign-in stand-in (SignIn.cs). It is not Google Drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.Drive.Replacement
{
    public class DriveServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private readonly object sync = new object();
        private DateTime lastCreated = DateTime.MinValue;

        public string Url { get; }

        public DriveServer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            Url = string.Format("http://127.0.0.1:{0}", port);
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private string IndexFile { get { return Path.Combine(folder, "index.json"); } }

        private List<JObject> LoadIndex()
        {
            return File.Exists(IndexFile) ? JsonConvert.DeserializeObject<List<JObject>>(File.ReadAllText(IndexFile)) : new List<JObject>();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    lock (sync)
                        Handle(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    Reply(context.Response, 500, new JObject { ["error"] = ex.Message });
                }
                context.Response.Close();
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string auth = request.Headers["Authorization"] ?? string.Empty;
            if (!auth.StartsWith("Bearer standin."))
            {
                // Errors here are a JSON object with a plain string under error, while Drive wraps
                // a code and a message inside an error object.
                Reply(response, 401, new JObject { ["error"] = "invalid credentials" });
                return;
            }

            var index = LoadIndex();
            string path = request.Url.AbsolutePath;
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }

            if (path == "/drive/v3/files" && request.HttpMethod == "GET")
            {
                // Every matching record comes back in one response with all its stored fields,
                // whereas Drive pages results with nextPageToken and returns only its default
                // fields unless a fields parameter asks for more.
                var files = index.Where(file => Matches(file, request.QueryString["q"] ?? string.Empty));
                Reply(response, 200, new JObject { ["files"] = new JArray(files) });
            }
            else if (path == "/drive/v3/files" && request.HttpMethod == "POST")
            {
                Reply(response, 200, Create(index, JObject.Parse(Encoding.UTF8.GetString(body)), new byte[0]));
            }
            else if (path == "/upload/drive/v3/files" && request.HttpMethod == "POST")
            {
                // The uploadType parameter is not read; the first part is always taken as the
                // metadata and the second as the file content.
                var parts = SplitMultipart(body, Regex.Match(request.ContentType, "boundary=\"?([^\";]+)").Groups[1].Value);
                Reply(response, 200, Create(index, JObject.Parse(Encoding.UTF8.GetString(parts[0])), parts[1]));
            }
            else if (path.StartsWith("/drive/v3/files/"))
            {
                string id = path.Substring("/drive/v3/files/".Length);
                var file = index.FirstOrDefault(x => (string)x["id"] == id);
                if (file == null)
                {
                    Reply(response, 404, new JObject { ["error"] = "file not found" });
                }
                else if (request.HttpMethod == "DELETE")
                {
                    index.Remove(file);
                    File.Delete(Path.Combine(folder, id));
                    File.WriteAllText(IndexFile, JsonConvert.SerializeObject(index));
                    response.StatusCode = 204;
                }
                else if (request.QueryString["alt"] == "media")
                {
                    byte[] data = File.ReadAllBytes(Path.Combine(folder, id));
                    response.ContentType = "application/octet-stream";
                    response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    Reply(response, 200, file);
                }
            }
            else
            {
                Reply(response, 404, new JObject { ["error"] = "not found" });
            }
        }

        private JObject Create(List<JObject> index, JObject metadata, byte[] content)
        {
            DateTime created = DateTime.UtcNow;
            // Creation times are kept strictly increasing by bumping one tick past the last one,
            // an ordering Drive itself does not promise.
            if (created <= lastCreated)
                created = lastCreated.AddTicks(1);
            lastCreated = created;

            var file = new JObject
            {
                ["id"] = Guid.NewGuid().ToString("N"),
                ["name"] = metadata["name"],
                ["mimeType"] = metadata["mimeType"] ?? "application/octet-stream",
                ["parents"] = metadata["parents"] ?? new JArray(),
                ["createdTime"] = created.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'"),
            };
            File.WriteAllBytes(Path.Combine(folder, (string)file["id"]), content);
            index.Add(file);
            File.WriteAllText(IndexFile, JsonConvert.SerializeObject(index));
            return file;
        }

        /// <summary>
        /// A Drive query: clauses joined by "and": name='x', mimeType='x', 'id' in parents, trashed=false.
        /// </summary>
        private static bool Matches(JObject file, string query)
        {
            // Clauses that fit neither pattern, including unquoted ones such as trashed=false, are
            // skipped and so match every file, while Drive evaluates them and rejects terms it
            // does not know.
            foreach (string clause in Regex.Split(query, @"\s+and\s+").Where(x => x.Trim().Length > 0))
            {
                var match = Regex.Match(clause.Trim(), @"^(\w+)\s*=\s*'(.*)'$");
                var parent = Regex.Match(clause.Trim(), @"^'(.*)'\s+in\s+parents$");
                if (match.Success && (string)file[match.Groups[1].Value] != match.Groups[2].Value)
                    return false;
                if (parent.Success && !file["parents"].Any(x => (string)x == parent.Groups[1].Value))
                    return false;
            }
            return true;
        }

        private static List<byte[]> SplitMultipart(byte[] body, string boundary)
        {
            var parts = new List<byte[]>();
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                int next = IndexOf(body, delimiter, start + delimiter.Length);
                if (headersEnd < 0 || next < 0)
                    break;
                int contentStart = headersEnd + 4;
                parts.Add(body.Skip(contentStart).Take(next - 2 - contentStart).ToArray());
                start = next;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        private static void Reply(HttpListenerResponse response, int status, JObject json)
        {
            response.StatusCode = status;
            response.ContentType = "application/json";
            byte[] data = Encoding.UTF8.GetBytes(json.ToString());
            response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
