using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Forms;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Cloud.StorageClient
{
    /// <summary>
    /// The layout of the cloud dialogs: rows of a label and a control above the dialog's buttons.
    /// </summary>
    public class CloudForm : BaseDialogForm
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel();

        /// <summary>Creates the dialog with the caption and a text field for each of the labels (Res names).</summary>
        protected CloudForm(string caption, params string[] labels)
        {
            Text = Res.Get(caption);
            ClientSize = new Size(440, 72);
            Padding = new Padding(7, 7, 7, 36);
            layout.ColumnCount = 2;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.Dock = DockStyle.Fill;
            Controls.Add(layout);
            Fields = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
                Fields[i] = AddRow(labels[i], new TextBox());
        }

        /// <summary>The text fields, in the order of the labels.</summary>
        protected TextBox[] Fields { get; private set; }

        /// <summary>Adds a row with the label (a Res name, or none) and the control.</summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            control.Dock = DockStyle.Fill;
            if (label == null)
                layout.SetColumnSpan(control, 2);
            else
                layout.Controls.Add(new Label { Text = Res.Get(label), AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            layout.Controls.Add(control);
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + (label == null ? 40 : 28));
            return control;
        }
    }
}
