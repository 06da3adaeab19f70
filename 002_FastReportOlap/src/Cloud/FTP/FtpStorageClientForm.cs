using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient.FTP
{
    /// <summary>
    /// Uploads the cube, the schema or an export of the slice to an FTP server. The server and the
    /// user name are kept in the settings; the password is not.
    /// </summary>
    public class FtpStorageClientForm : CloudStorageClientForm
    {
        /// <summary>Creates the dialog with the server folder, the login and the password.</summary>
        public FtpStorageClientForm(string url, string login, string password, FastReport.Olap.Cube.Cube cube, FastReport.Olap.Slice.Slice slice)
            : base("Cloud,Ftp", cube, slice, "Cloud,Server", "Cloud,Login", "Cloud,Password")
        {
            Fields[0].Text = url;
            Fields[1].Text = login;
            Fields[2].Text = password;
            Fields[2].UseSystemPasswordChar = true;
        }

        /// <inheritdoc/>
        protected override CloudStorageClient GetClient()
        {
            return new FtpStorageClient(Fields[0].Text, Fields[1].Text, Fields[2].Text);
        }

        /// <inheritdoc/>
        protected override void SaveSettings()
        {
            XmlItem settings = CloudStorageClient.GetSettings("FtpServer");
            settings.SetProp("FtpServer", Fields[0].Text);
            settings.SetProp("FtpUsername", Fields[1].Text);
        }
    }
}
