using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using FastReport.Olap.Export;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient
{
    /// <summary>
    /// The upload dialog of a storage client: the user chooses what to upload (the cube as .mdc, the
    /// schema as .mds, or the slice in one of the registered export formats) and the remote file
    /// name; Upload sends it and shows the result or the service's refusal. After an upload the
    /// dialog keeps its settings in <see cref="Config"/>.
    /// </summary>
    public abstract class CloudStorageClientForm : CloudForm
    {
        private readonly FastReport.Olap.Cube.Cube cube;
        private readonly FastReport.Olap.Slice.Slice slice;
        private readonly List<Type> exports = new List<Type>();
        private readonly ComboBox cbContent;
        private readonly TextBox tbFileName;

        /// <summary>Creates the dialog with the caption and the text fields of the client's settings.</summary>
        protected CloudStorageClientForm(string caption, FastReport.Olap.Cube.Cube cube, FastReport.Olap.Slice.Slice slice, params string[] labels)
            : base(caption, labels)
        {
            this.cube = cube;
            this.slice = slice;
            cbContent = AddRow("Cloud,Content", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            tbFileName = AddRow("Cloud,FileName", new TextBox { Text = string.IsNullOrEmpty(cube.Caption) ? "cube" : cube.Caption });
            StatusLabel = AddRow(null, new Label());
            cbContent.Items.Add(Res.Get("Cloud,Cube"));
            cbContent.Items.Add(Res.Get("Cloud,Schema"));
            List<ObjectInfo> infos = new List<ObjectInfo>();
            RegisteredObjects.Objects.FindOrCreate("ExportGroups").EnumItems(infos);
            foreach (ObjectInfo info in infos)
                if (info.Object != null)
                {
                    exports.Add(info.Object);
                    cbContent.Items.Add(Res.Get(info.Text));
                }
            cbContent.SelectedIndexChanged += (s, e) =>
                tbFileName.Text = Path.ChangeExtension(tbFileName.Text, Regex.Match(cbContent.Text, @"\((\.\w+)\)").Groups[1].Value);
            cbContent.SelectedIndex = 0;
            // OK uploads and leaves the dialog open; Cancel closes it.
            btnOk.Text = Res.Get("Cloud,Upload");
            btnOk.DialogResult = DialogResult.None;
            btnOk.Click += Upload;
            btnCancel.Text = Res.Get("Cloud,Close");
        }

        /// <summary>The line that shows the progress and the result.</summary>
        protected Label StatusLabel { get; private set; }

        /// <summary>The client to upload with, set up from the dialog's fields.</summary>
        protected abstract CloudStorageClient GetClient();

        /// <summary>Keeps the dialog's settings in <see cref="Config.Root"/> after an upload.</summary>
        protected abstract void SaveSettings();

        /// <summary>Writes what the user chose to the file, as Save and Export write it.</summary>
        private void WriteContent(string fileName)
        {
            int index = cbContent.SelectedIndex;
            if (index == 0)
                cube.Save(fileName);
            else if (index == 1)
                slice.Save(fileName, SliceSaveExtras.Groups | SliceSaveExtras.Filters | SliceSaveExtras.Charts);
            else
                using (ExportBase export = (ExportBase)Activator.CreateInstance(exports[index - 2]))
                using (FileStream stream = File.Create(fileName))
                {
                    export.Slice = slice;
                    export.Export(stream);
                }
        }

        private async void Upload(object sender, EventArgs e)
        {
            btnOk.Enabled = false;
            StatusLabel.Text = Res.Get("Cloud,Uploading");
            string temp = Path.GetTempFileName();
            string name = tbFileName.Text;
            try
            {
                WriteContent(temp);
                CloudStorageClient client = GetClient();
                await Task.Run(() =>
                {
                    using (FileStream stream = File.OpenRead(temp))
                        client.UploadFile(name, stream);
                });
                SaveSettings();
                Config.Save();
                StatusLabel.Text = string.Format(Res.Get("Cloud,Done"), name);
            }
            catch (Exception ex)
            {
                StatusLabel.Text = ex.Message;
            }
            finally
            {
                File.Delete(temp);
                btnOk.Enabled = true;
            }
        }
    }
}
