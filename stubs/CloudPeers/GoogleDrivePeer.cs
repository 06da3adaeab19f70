// Stand-in for Google's sign-in server (oauth2.googleapis.com) and the Drive upload server
// (www.googleapis.com), which can't be reached here. Sign-in follows the OAuth flow for devices:
// POST /device/code hands out a device code and a user code, POST /token trades the device code for
// an access token. The step where a user opens the verification page and signs in is skipped: every
// device code counts as approved at once. Only the client id and secret it was started with are let
// in (401 invalid_client otherwise). POST /upload/drive/v3/files?uploadType=multipart takes a token
// it handed out, reads the file name from the JSON part and stores the media part in its folder.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace CloudPeers
{
    public class GoogleDrivePeer : Peer
    {
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly HashSet<string> deviceCodes = new HashSet<string>();
        private readonly HashSet<string> tokens = new HashSet<string>();

        public GoogleDrivePeer(string folder, int port, string clientId, string clientSecret) : base(folder, port)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
        }

        protected override (int, string) Handle(HttpListenerRequest request, byte[] body)
        {
            string path = request.HttpMethod + " " + request.Url.AbsolutePath;
            const string refused = "{\"error\": \"invalid_client\", \"error_description\": \"The OAuth client was not found.\"}";
            if (path == "POST /device/code")
            {
                if (Form(body, "client_id") != clientId)
                    return (401, refused);
                string code = Guid.NewGuid().ToString("N");
                deviceCodes.Add(code);
                return (200, "{\"device_code\": \"" + code + "\", \"user_code\": \"" + code.Substring(0, 4).ToUpper() + "-" +
                    code.Substring(4, 4).ToUpper() + "\", \"verification_url\": \"" + Url + "/device\", \"expires_in\": 1800, \"interval\": 1}");
            }
            if (path == "POST /token")
            {
                if (Form(body, "client_id") != clientId || Form(body, "client_secret") != clientSecret)
                    return (401, refused);
                if (!deviceCodes.Remove(Form(body, "device_code") ?? ""))
                    return (400, "{\"error\": \"invalid_grant\"}");
                string token = Guid.NewGuid().ToString("N");
                tokens.Add(token);
                return (200, "{\"access_token\": \"" + token + "\", \"expires_in\": 3599, \"token_type\": \"Bearer\"}");
            }
            if (path != "POST /upload/drive/v3/files" || request.QueryString["uploadType"] != "multipart")
                return (404, "{\"error\": {\"code\": 404, \"message\": \"unknown call\"}}");
            string auth = request.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !tokens.Contains(auth.Substring(7)))
                return (401, "{\"error\": {\"code\": 401, \"message\": \"Request had invalid authentication credentials.\"}}");
            // Bytes as Latin-1 characters, one each, so the parts can be cut as text and turned back.
            Encoding latin1 = Encoding.GetEncoding(28591);
            string text = latin1.GetString(body);
            string boundary = "--" + request.ContentType.Substring(request.ContentType.IndexOf("boundary=") + 9).Trim('"');
            string[] parts = text.Split(new[] { boundary }, StringSplitOptions.None);
            if (parts.Length < 4)
                return (400, "{\"error\": {\"code\": 400, \"message\": \"multipart body expected\"}}");
            string name = Json(Encoding.UTF8.GetString(latin1.GetBytes(parts[1])), "name");
            string media = parts[2].Substring(parts[2].IndexOf("\r\n\r\n") + 4);
            Store(name, latin1.GetBytes(media.Substring(0, media.Length - 2)));
            return (200, "{\"kind\": \"drive#file\", \"id\": \"" + Guid.NewGuid().ToString("N") + "\", \"name\": \"" + name + "\"}");
        }
    }
}
