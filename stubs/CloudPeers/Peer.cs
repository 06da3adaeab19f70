// Plumbing shared by the cloud stand-ins (DropboxPeer, GoogleDrivePeer): an HttpListener on
// 127.0.0.1 that hands each request with its body to the stand-in, writes its JSON answer and
// stores uploaded files in a folder. It replaces no service by itself.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace CloudPeers
{
    public abstract class Peer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Starts listening on the port of 127.0.0.1 (0: a free one).</summary>
        protected Peer(string folder, int port)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            if (port == 0)
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The address the clients' settings point at.</summary>
        public string Url { get; private set; }

        /// <summary>The folder that uploaded files are stored in.</summary>
        public string Folder { get; private set; }

        /// <summary>Answers a request: the status and the JSON text.</summary>
        protected abstract (int, string) Handle(HttpListenerRequest request, byte[] body);

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                MemoryStream body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                (int status, string answer) = (500, "");
                try
                {
                    (status, answer) = Handle(context.Request, body.ToArray());
                }
                catch (Exception e)
                {
                    answer = "{\"error\": \"" + e.Message.Replace("\"", "'") + "\"}";
                }
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + status);
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>Stores an uploaded file under the last part of its name.</summary>
        protected void Store(string name, byte[] data)
        {
            File.WriteAllBytes(Path.Combine(Folder, Path.GetFileName(name)), data);
            Console.WriteLine("stored " + Path.Combine(Folder, Path.GetFileName(name)) + " (" + data.Length + " bytes)");
        }

        /// <summary>A string or number value of a flat JSON text, or null.</summary>
        protected static string Json(string json, string name)
        {
            Match m = Regex.Match(json ?? "", "\"" + name + "\"\\s*:\\s*(\"((?:[^\"\\\\]|\\\\.)*)\"|(\\d+))");
            return !m.Success ? null : m.Groups[2].Success ? Regex.Unescape(m.Groups[2].Value) : m.Groups[3].Value;
        }

        /// <summary>A field of a form-encoded body, or null.</summary>
        protected static string Form(byte[] body, string name)
        {
            foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
                if (pair.StartsWith(name + "="))
                    return Uri.UnescapeDataString(pair.Substring(name.Length + 1).Replace('+', ' '));
            return null;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
