/*
 * Checks the cloud storage clients by uploading bytes to local servers: CloudPeers servers act as
 * Dropbox and Google Drive, and a vsftpd process runs for FTP. Each test writes into its own
 * temporary folder, which Dispose deletes. Service URLs are pointed at the local servers by
 * writing StorageSettings into Config before any request. Each upload is checked byte for byte,
 * and a refused login must surface as a WebException carrying the server's error. The last test
 * walks the toolbar's save-to-cloud menu and records which dialogs open, and in what order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CloudPeers;
using FastReport.Olap.Controls;
using FastReport.Olap.Cloud.StorageClient.Dropbox;
using FastReport.Olap.Cloud.StorageClient.FTP;
using FastReport.Olap.Cloud.StorageClient.GoogleDrive;
using FastReport.Olap.Utils;
using Xunit;
using static FastReport.Olap.Tests.EngineCoreTests;

namespace FastReport.Olap.Tests
{
    public class CloudTests : IDisposable
    {
        // Bytes that a text transfer or a careless multipart cut would change.
        private static readonly byte[] Data = { 0, 1, 255, 13, 10, 45, 45, 13, 10 };

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, which
        /// Dispose removes afterwards.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "olap-cloud-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The delete is recursive, so uploaded files and the vsftpd config go too.
            Directory.Delete(folder, true);
        }

        private static void SetSetting(string section, string name, string value)
        {
            // Settings are stored under the named section's StorageSettings item in the config
            // root.
            Config.Root.FindItem(section).FindItem("StorageSettings").SetProp(name, value);
        }

        [Fact]
        public void DropboxUploadsWithItsTokenAndReportsTheRefusalOfAnother()
        {
            using (DropboxPeer peer = new DropboxPeer(folder, 0, "good"))
            {
                SetSetting("DropboxCloud", "ServiceUrl", peer.Url);
                // The name has a non-ASCII letter, so the file on the server must come out under
                // the same name.
                new DropboxStorageClient("good").UploadFile("Sales ä.mdc", new MemoryStream(Data));
                Assert.Equal(Data, File.ReadAllBytes(Path.Combine(peer.Folder, "Sales ä.mdc")));
                // The peer only accepts "good", so the other token is refused and the service's
                // error code ends up in the exception message.
                WebException e = Assert.Throws<WebException>(() => new DropboxStorageClient("bad").UploadFile("x", new MemoryStream(Data)));
                Assert.Contains("invalid_access_token", e.Message);
            }
        }

        [Fact]
        public void GoogleDriveSignsInWithTheClientAndUploads()
        {
            using (GoogleDrivePeer peer = new GoogleDrivePeer(folder, 0, "id", "secret"))
            {
                SetSetting("GoogleDriveCloud", "ServiceUrl", peer.Url);
                // Sign-in also goes to the peer, so the client's token request stays local and is
                // checked against the id and secret.
                SetSetting("GoogleDriveCloud", "SignInUrl", peer.Url);
                GoogleDriveStorageClient client = new GoogleDriveStorageClient(new ClientInfo("", "id", "secret"));
                client.UploadFile("Sales.xlsx", new MemoryStream(Data));
                Assert.Equal(Data, File.ReadAllBytes(Path.Combine(peer.Folder, "Sales.xlsx")));
                WebException e = Assert.Throws<WebException>(() =>
                    new GoogleDriveStorageClient(new ClientInfo("", "id", "wrong")).UploadFile("x", new MemoryStream(Data)));
                // A wrong secret is refused at sign-in with invalid_client, before any upload.
                Assert.Contains("invalid_client", e.Message);
            }
        }

        [Fact]
        public void FtpUploadsToVsftpdAndReportsItsRefusal()
        {
            // vsftpd (Debian package, installed by .ci/run) as the launching user, anonymous upload into a temp folder.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            // Binding port 0 lets the system pick a free loopback port; the listener is stopped so
            // that vsftpd can bind that port itself.
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string conf = Path.Combine(folder, "vsftpd.conf");
            // vsftpd runs as the current user and lets anonymous users upload into the test
            // folder, which is also its root, so the uploaded file lands directly in the folder.
            File.WriteAllText(conf, "listen=YES\nlisten_address=127.0.0.1\nlisten_port=" + port + "\nrun_as_launching_user=YES\n" +
                "anonymous_enable=YES\nno_anon_password=YES\nwrite_enable=YES\nanon_upload_enable=YES\nanon_other_write_enable=YES\n" +
                "anon_umask=022\nanon_root=" + folder + "\nallow_writeable_chroot=YES\nseccomp_sandbox=NO\n");
            // UseShellExecute is false so that the executable starts directly with the config path
            // as its argument.
            using (Process ftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", conf) { UseShellExecute = false }))
                try
                {
                    // The port is polled up to 50 times at 100 ms, so the server has about five
                    // seconds to start listening.
                    for (int i = 0; i < 50 && !Accepts(port); i++)
                        Thread.Sleep(100);
                    new FtpStorageClient("127.0.0.1:" + port, "anonymous", "").UploadFile("Sales.mds", new MemoryStream(Data));
                    Assert.Equal(Data, File.ReadAllBytes(Path.Combine(folder, "Sales.mds")));
                    WebException e = Assert.Throws<WebException>(() =>
                        new FtpStorageClient("ftp://127.0.0.1:" + port, "bob", "pw").UploadFile("x", new MemoryStream(Data)));
                    // 530 is the FTP reply for a refused login, and the message starts with that
                    // code.
                    Assert.StartsWith("530", e.Message);
                }
                finally
                {
                    // The server is killed even when an assert fails, so no vsftpd outlives the
                    // test.
                    ftpd.Kill();
                }
        }

        [Fact]
        public void SaveToCloudOpensTheDialogOfTheChosenServiceAskingForMissingCredentials()
        {
            SliceGridToolbar toolbar = new SliceGridToolbar() { Grid = new SliceGrid() { Slice = MakeSlice(LoadCube(), new[] { "Region" }, new string[0]) } };
            // Empty credentials make each cloud service ask for them first, which is why five
            // dialogs open for three services.
            SetSetting("DropboxCloud", "AccessToken", "");
            SetSetting("GoogleDriveCloud", "ClientId", "");
            MetaItem save = toolbar.ToolItems[0];
            List<Type> opened = new List<Type>();
            // Each dialog's type is recorded and the dialog closed; the service dialog still opens
            // after its credential dialog is closed.
            Action<Form> close = form =>
            {
                opened.Add(form.GetType());
                form.Close();
            };
            DialogTests.OnDialogs(() =>
            {
                // The last sub-item of Save holds the cloud services, and they are clicked in
                // their menu order.
                foreach (MetaItem client in save.GetSubItems().Last().GetSubItems())
                    save.DoChildClick(toolbar, client);
            }, close, close, close, close, close);
            Assert.Equal(new[] { typeof(FtpStorageClientForm), typeof(ApplicationInfoForm), typeof(DropboxStorageClientForm),
                typeof(ClientInfoForm), typeof(GoogleDriveStorageClientForm) }, opened);
        }

        /// <summary>
        /// A refused connection throws SocketException, so false means that nothing is listening on
        /// the port yet.
        /// </summary>
        private static bool Accepts(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
