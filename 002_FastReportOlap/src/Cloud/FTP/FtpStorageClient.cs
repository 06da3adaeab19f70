using System;
using System.IO;
using System.Net;

namespace FastReport.Olap.Cloud.StorageClient.FTP
{
    /// <summary>
    /// Uploads files to a folder of an FTP server.
    /// </summary>
    public class FtpStorageClient : CloudStorageClient
    {
        /// <summary>Creates a client without a server.</summary>
        public FtpStorageClient() : this("", "", "") { }

        /// <summary>Creates a client for the server folder (ftp://host[:port]/folder) and the login.</summary>
        public FtpStorageClient(string url, string login, string password)
        {
            Url = url;
            Login = login;
            Password = password;
        }

        /// <summary>The server and folder; "ftp://" is put before a bare host name.</summary>
        public string Url { get; set; }

        /// <summary>The user name; empty logs in anonymously.</summary>
        public string Login { get; set; }

        /// <summary>The password.</summary>
        public string Password { get; set; }

        /// <inheritdoc/>
        public override void UploadFile(string fileName, Stream content)
        {
            string url = Url.Contains("://") ? Url : "ftp://" + Url;
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url.TrimEnd('/') + "/" + Uri.EscapeDataString(fileName));
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.UseBinary = true;
            if (!string.IsNullOrEmpty(Login))
                request.Credentials = new NetworkCredential(Login, Password);
            try
            {
                using (Stream stream = request.GetRequestStream())
                    content.CopyTo(stream);
                request.GetResponse().Close();
            }
            catch (WebException e) when (e.Response is FtpWebResponse)
            {
                throw new WebException(((FtpWebResponse)e.Response).StatusDescription, e);
            }
        }
    }
}
