using System.Windows.Forms;

namespace FastReport.Olap.Cloud.StorageClient.Dropbox
{
    /// <summary>
    /// Asks for the access token of the user's Dropbox app.
    /// </summary>
    public class ApplicationInfoForm : CloudForm
    {
        /// <summary>Creates the dialog.</summary>
        public ApplicationInfoForm() : base("Cloud,ApplicationInfo", "Cloud,AccessToken") { }

        /// <summary>The token entered, or an empty one when the dialog was cancelled.</summary>
        public string AccessToken
        {
            get { return DialogResult == DialogResult.OK ? Fields[0].Text : ""; }
        }
    }
}
