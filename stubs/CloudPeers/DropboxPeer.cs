// Stand-in for Dropbox's content server (content.dropboxapi.com), which can't be reached here.
// It answers the one call the Dropbox client makes, POST /2/files/upload: the access token comes in
// "Authorization: Bearer", the target path in the JSON of the "Dropbox-API-Arg" header, the file in
// the body. It accepts only the token it was started with (401 invalid_access_token otherwise) and
// stores the body under the path's file name in its folder.
using System.IO;
using System.Net;

namespace CloudPeers
{
    public class DropboxPeer : Peer
    {
        private readonly string token;

        public DropboxPeer(string folder, int port, string token) : base(folder, port)
        {
            this.token = token;
        }

        protected override (int, string) Handle(HttpListenerRequest request, byte[] body)
        {
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/2/files/upload")
                return (404, "{\"error_summary\": \"unknown call\"}");
            if (request.Headers["Authorization"] != "Bearer " + token)
                return (401, "{\"error_summary\": \"invalid_access_token/..\", \"error\": {\".tag\": \"invalid_access_token\"}}");
            string path = Json(request.Headers["Dropbox-API-Arg"], "path");
            if (string.IsNullOrEmpty(path))
                return (400, "{\"error_summary\": \"path missing in Dropbox-API-Arg\"}");
            Store(path, body);
            return (200, "{\"name\": \"" + Path.GetFileName(path) + "\", \"path_display\": \"" + path + "\", \"size\": " + body.Length + "}");
        }
    }
}
