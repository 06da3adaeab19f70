using System;
using System.IO;
using FastReport.Olap.Cloud.StorageClient.Dropbox;
using FastReport.Olap.Cloud.StorageClient.FTP;
using FastReport.Olap.Cloud.StorageClient.GoogleDrive;

namespace FastReport.Olap.Utils
{
    /// <summary>
    /// The settings of the WinForms library: an XML tree kept in FastReport.Olap.config in the
    /// application folder (the cloud clients' servers and the credentials their dialogs store).
    /// </summary>
    public static class Config
    {
        private static XmlItem root;

        /// <summary>The folder of the running application.</summary>
        public static string ApplicationFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        private static string FileName
        {
            get { return Path.Combine(ApplicationFolder, "FastReport.Olap.config"); }
        }

        /// <summary>The root of the settings tree; read from the file on first use.</summary>
        public static XmlItem Root
        {
            get
            {
                Init();
                return root;
            }
        }

        /// <summary>
        /// Reads the settings file once and registers the cloud storage clients under "CloudGroup".
        /// </summary>
        public static void Init()
        {
            if (root != null)
                return;
            root = new XmlItem("Config");
            if (File.Exists(FileName))
                root.Load(FileName);
            ObjectInfo cloud = RegisteredObjects.Objects.FindOrCreate("CloudGroup");
            RegisteredObjects.Register(cloud, typeof(FtpStorageClient), "Cloud,Ftp");
            RegisteredObjects.Register(cloud, typeof(DropboxStorageClient), "Cloud,Dropbox");
            RegisteredObjects.Register(cloud, typeof(GoogleDriveStorageClient), "Cloud,GoogleDrive");
        }

        /// <summary>Writes the settings to the file.</summary>
        public static void Save()
        {
            Root.Save(FileName);
        }
    }
}
