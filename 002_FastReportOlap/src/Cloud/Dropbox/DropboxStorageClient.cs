using System.IO;
using System.Text.RegularExpressions;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient.Dropbox
{
    /// <summary>
    /// Uploads files to the root of a Dropbox app folder through the Dropbox API's files/upload
    /// call. The content server is the "ServiceUrl" setting of "DropboxCloud".
    /// </summary>
    public class DropboxStorageClient : CloudStorageClient
    {
        /// <summary>Creates a client without a token.</summary>
        public DropboxStorageClient() : this("") { }

        /// <summary>Creates a client with the access token of a Dropbox app.</summary>
        public DropboxStorageClient(string accessToken)
        {
            AccessToken = accessToken;
        }

        /// <summary>The access token of the Dropbox app.</summary>
        public string AccessToken { get; set; }

        /// <inheritdoc/>
        public override void UploadFile(string fileName, Stream content)
        {
            string url = GetSetting("DropboxCloud", "ServiceUrl", "https://content.dropboxapi.com") + "/2/files/upload";
            string arg = "{\"path\": \"/" + Converter.ToJson(fileName) + "\", \"mode\": \"overwrite\"}";
            // The argument travels in a header, so any character beyond ASCII is escaped.
            arg = Regex.Replace(arg, "[^\\x20-\\x7e]", m => "\\u" + ((int)m.Value[0]).ToString("x4"));
            MemoryStream body = new MemoryStream();
            content.CopyTo(body);
            Post(url, "application/octet-stream", body.ToArray(), "Authorization", "Bearer " + AccessToken, "Dropbox-API-Arg", arg);
        }
    }
}
