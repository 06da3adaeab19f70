using System.IO;
using System.Net;
using System.Text;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient
{
    /// <summary>
    /// A storage service that files are uploaded to. The service's settings are the
    /// "StorageSettings" item of its section in <see cref="Config.Root"/>.
    /// </summary>
    public abstract class CloudStorageClient
    {
        /// <summary>
        /// Uploads the content under the file name; a refusal throws a WebException whose message is
        /// the service's answer.
        /// </summary>
        public abstract void UploadFile(string fileName, Stream content);

        /// <summary>The "StorageSettings" item of a section of the settings.</summary>
        internal static XmlItem GetSettings(string section)
        {
            return Config.Root.FindItem(section).FindItem("StorageSettings");
        }

        /// <summary>A setting of the section, or the default when it is empty.</summary>
        protected static string GetSetting(string section, string name, string defaultValue)
        {
            string value = GetSettings(section).GetProp(name);
            return value == "" ? defaultValue : value.TrimEnd('/');
        }

        /// <summary>
        /// Posts the body to the url with the given headers (name, value pairs) and returns the
        /// answer; a refusal throws a WebException with the service's answer as its message.
        /// </summary>
        protected static string Post(string url, string contentType, byte[] body, params string[] headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            for (int i = 0; i < headers.Length; i += 2)
                request.Headers[headers[i]] = headers[i + 1];
            try
            {
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (WebResponse response = request.GetResponse())
                    return ReadText(response);
            }
            catch (WebException e) when (e.Response != null)
            {
                throw new WebException(ReadText(e.Response), e);
            }
        }

        /// <summary>The UTF-8 bytes of a text.</summary>
        protected static byte[] GetBytes(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        private static string ReadText(WebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }
}
