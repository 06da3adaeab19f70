namespace FastReport.Olap.Cloud.StorageClient.Dropbox
{
    /// <summary>
    /// Uploads the cube, the schema or an export of the slice to Dropbox with an access token,
    /// which is kept in the settings once an upload has gone through.
    /// </summary>
    public class DropboxStorageClientForm : CloudStorageClientForm
    {
        private readonly string token;

        /// <summary>Creates the dialog with the access token of a Dropbox app.</summary>
        public DropboxStorageClientForm(string token, FastReport.Olap.Cube.Cube cube, FastReport.Olap.Slice.Slice slice)
            : base("Cloud,Dropbox", cube, slice)
        {
            this.token = token;
        }

        /// <inheritdoc/>
        protected override CloudStorageClient GetClient()
        {
            return new DropboxStorageClient(token);
        }

        /// <inheritdoc/>
        protected override void SaveSettings()
        {
            CloudStorageClient.GetSettings("DropboxCloud").SetProp("AccessToken", token);
        }
    }
}
