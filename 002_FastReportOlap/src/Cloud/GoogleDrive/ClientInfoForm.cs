using System.Windows.Forms;

namespace FastReport.Olap.Cloud.StorageClient.GoogleDrive
{
    /// <summary>
    /// Asks for the id and the secret of the application's Google OAuth client.
    /// </summary>
    public class ClientInfoForm : CloudForm
    {
        /// <summary>Creates the dialog.</summary>
        public ClientInfoForm() : base("Cloud,ClientInfo", "Cloud,ClientId", "Cloud,ClientSecret") { }

        /// <summary>The client id entered, or an empty one when the dialog was cancelled.</summary>
        public string Id
        {
            get { return DialogResult == DialogResult.OK ? Fields[0].Text : ""; }
        }

        /// <summary>The client secret entered, or an empty one when the dialog was cancelled.</summary>
        public string Secret
        {
            get { return DialogResult == DialogResult.OK ? Fields[1].Text : ""; }
        }
    }
}
