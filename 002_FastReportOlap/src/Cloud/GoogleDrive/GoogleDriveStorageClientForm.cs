using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient.GoogleDrive
{
    /// <summary>
    /// Uploads the cube, the schema or an export of the slice to Google Drive. The first upload
    /// signs in: the dialog shows the page and the code the user enters there. The client id and
    /// secret are kept in the settings once an upload has gone through.
    /// </summary>
    public class GoogleDriveStorageClientForm : CloudStorageClientForm
    {
        private readonly ClientInfo clientInfo;
        private GoogleDriveStorageClient client;

        /// <summary>Creates the dialog for the OAuth client of the application.</summary>
        public GoogleDriveStorageClientForm(ClientInfo clientInfo, FastReport.Olap.Cube.Cube cube, FastReport.Olap.Slice.Slice slice)
            : base("Cloud,GoogleDrive", cube, slice)
        {
            this.clientInfo = clientInfo;
        }

        /// <inheritdoc/>
        protected override CloudStorageClient GetClient()
        {
            // A client that has signed in is kept, so later uploads need no new code.
            if (client == null || client.AccessToken == null)
            {
                client = new GoogleDriveStorageClient(clientInfo);
                client.RequestUserCode();
                StatusLabel.Text = string.Format(Res.Get("Cloud,SignIn"), client.VerificationUrl, client.UserCode);
            }
            return client;
        }

        /// <inheritdoc/>
        protected override void SaveSettings()
        {
            XmlItem settings = CloudStorageClient.GetSettings("GoogleDriveCloud");
            settings.SetProp("ClientId", clientInfo.Id);
            settings.SetProp("ClientSecret", clientInfo.Secret);
        }
    }
}
