using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient.GoogleDrive
{
    /// <summary>
    /// Uploads files to Google Drive. The client signs in with Google's OAuth flow for devices: it
    /// gets a code that the user enters at Google's verification page, then waits for the access
    /// token. The sign-in server is the "SignInUrl" setting of "GoogleDriveCloud", the Drive server
    /// its "ServiceUrl".
    /// </summary>
    public class GoogleDriveStorageClient : CloudStorageClient
    {
        private const string FormType = "application/x-www-form-urlencoded";
        private string deviceCode;
        private int interval;

        /// <summary>Creates a client without client info.</summary>
        public GoogleDriveStorageClient() : this(new ClientInfo("", "", "")) { }

        /// <summary>Creates a client for the OAuth client of an application.</summary>
        public GoogleDriveStorageClient(ClientInfo clientInfo)
        {
            ClientInfo = clientInfo;
        }

        /// <summary>The OAuth client.</summary>
        public ClientInfo ClientInfo { get; private set; }

        /// <summary>The code the user enters at <see cref="VerificationUrl"/>.</summary>
        public string UserCode { get; private set; }

        /// <summary>The page where the user signs in and enters <see cref="UserCode"/>.</summary>
        public string VerificationUrl { get; private set; }

        /// <summary>The access token, once the user has let the client in.</summary>
        public string AccessToken { get; private set; }

        private static string SignInUrl
        {
            get { return GetSetting("GoogleDriveCloud", "SignInUrl", "https://oauth2.googleapis.com"); }
        }

        /// <summary>Asks the sign-in server for the user's code.</summary>
        public void RequestUserCode()
        {
            string answer = Post(SignInUrl + "/device/code", FormType,
                GetForm("client_id", ClientInfo.Id, "scope", "https://www.googleapis.com/auth/drive.file"));
            deviceCode = GetValue(answer, "device_code");
            UserCode = GetValue(answer, "user_code");
            VerificationUrl = GetValue(answer, "verification_url");
            interval = int.Parse(GetValue(answer, "interval"));
        }

        /// <summary>Waits until the user has entered the code, then keeps the access token.</summary>
        private void SignIn()
        {
            if (deviceCode == null)
                RequestUserCode();
            while (AccessToken == null)
            {
                try
                {
                    AccessToken = GetValue(Post(SignInUrl + "/token", FormType, GetForm("client_id", ClientInfo.Id,
                        "client_secret", ClientInfo.Secret, "device_code", deviceCode,
                        "grant_type", "urn:ietf:params:oauth:grant-type:device_code")), "access_token");
                }
                catch (WebException e) when (e.Message.Contains("authorization_pending"))
                {
                    Thread.Sleep(interval * 1000);
                }
            }
        }

        /// <inheritdoc/>
        public override void UploadFile(string fileName, Stream content)
        {
            if (AccessToken == null)
                SignIn();
            string boundary = "olap" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            Write(body, "--" + boundary + "\r\nContent-Type: application/json; charset=UTF-8\r\n\r\n{\"name\": \"" +
                Converter.ToJson(fileName) + "\"}\r\n--" + boundary + "\r\nContent-Type: application/octet-stream\r\n\r\n");
            content.CopyTo(body);
            Write(body, "\r\n--" + boundary + "--\r\n");
            Post(GetSetting("GoogleDriveCloud", "ServiceUrl", "https://www.googleapis.com") + "/upload/drive/v3/files?uploadType=multipart",
                "multipart/related; boundary=" + boundary, body.ToArray(), "Authorization", "Bearer " + AccessToken);
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] GetForm(params string[] fields)
        {
            string form = "";
            for (int i = 0; i < fields.Length; i += 2)
                form += (i == 0 ? "" : "&") + fields[i] + "=" + Uri.EscapeDataString(fields[i + 1]);
            return GetBytes(form);
        }

        private static string GetValue(string json, string name)
        {
            Match m = Regex.Match(json, "\"" + name + "\"\\s*:\\s*(\"((?:[^\"\\\\]|\\\\.)*)\"|(\\d+))");
            if (!m.Success)
                throw new WebException(json);
            return m.Groups[2].Success ? Regex.Unescape(m.Groups[2].Value) : m.Groups[3].Value;
        }
    }
}
