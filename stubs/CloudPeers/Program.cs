// Starts the cloud stand-ins (DropboxPeer, GoogleDrivePeer) for a run of the example:
//   dotnet run --project stubs/CloudPeers -- [folder] [dropbox-token] [google-id] [google-secret] [dropbox-port] [google-port]
// and prints the settings that point the library's cloud clients at them.
using System;
using System.Threading;

namespace CloudPeers
{
    static class Program
    {
        static void Main(string[] args)
        {
            string Arg(int i, string value) => args.Length > i ? args[i] : value;
            string folder = Arg(0, "cloud-uploads");
            DropboxPeer dropbox = new DropboxPeer(folder, int.Parse(Arg(4, "8401")), Arg(1, "dropbox-token"));
            GoogleDrivePeer google = new GoogleDrivePeer(folder, int.Parse(Arg(5, "8402")), Arg(2, "google-id"), Arg(3, "google-secret"));
            Console.WriteLine("Uploads go to " + System.IO.Path.GetFullPath(folder) + ". Settings for FastReport.Olap.config:");
            Console.WriteLine("<Config>");
            Console.WriteLine("  <DropboxCloud><StorageSettings ServiceUrl=\"" + dropbox.Url + "\"/></DropboxCloud>");
            Console.WriteLine("  <GoogleDriveCloud><StorageSettings ServiceUrl=\"" + google.Url + "\" SignInUrl=\"" + google.Url + "\"/></GoogleDriveCloud>");
            Console.WriteLine("</Config>");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
