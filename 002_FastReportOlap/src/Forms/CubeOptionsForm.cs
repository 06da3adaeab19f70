/*
 * A dialog whose constructor lays out three rows in a panel and fills them from the slice;
 * OnFormClosed copies the control values back.
 */
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Edits the options of a slice and its cube: the cube caption, whether member filters apply at
    /// once, and whether TopNs filter the data. The slice changes only on OK.
    /// </summary>
    public class CubeOptionsForm : BaseDialogForm
    {
        private Slice.Slice slice;
        private Label lblCaption = new Label();
        private TextBox edCaption = new TextBox();
        private CheckBox cbAutoFilter = new CheckBox(), cbTopNAsFilter = new CheckBox();

        public CubeOptionsForm(Slice.Slice slice)
        {
            this.slice = slice;
            SuspendLayout();
            Panel panel = new Panel();
            panel.SetBounds(7, 7, 341, 100);
            TableLayoutPanel table = MeasureEditorForm.NewTable(panel);
            MeasureEditorForm.AddRow(table, lblCaption, edCaption);
            MeasureEditorForm.AddRow(table, cbAutoFilter, null);
            MeasureEditorForm.AddRow(table, cbTopNAsFilter, null);
            ClientSize = new Size(355, 144);
            Controls.Add(panel);
            // Localize runs once the controls exist, since it sets their texts.
            Localize();
            // Without a cube the caption box is disabled and blank, and closing never writes it
            // back.
            edCaption.Enabled = slice.Cube != null;
            edCaption.Text = slice.Cube != null ? slice.Cube.Caption : "";
            cbAutoFilter.Checked = slice.AutoUniqueValuesFilter;
            cbTopNAsFilter.Checked = slice.TopNs.AsFilter;
            ResumeLayout(true);
        }

        public override void Localize()
        {
            base.Localize();
            Text = Res.Get("Forms,CubeOptions");
            lblCaption.Text = Res.Get("Strings,sCubeCaption") + ":";
            cbAutoFilter.Text = Res.Get("Strings,sAutoUniqueValuesFilter");
            cbTopNAsFilter.Text = Res.Get("Strings,sTopNAsFilter");
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Values are applied after the base handling and only for OK; closing any other way
            // leaves slice and cube untouched.
            if (DialogResult != DialogResult.OK)
                return;
            if (slice.Cube != null)
                slice.Cube.Caption = edCaption.Text;
            slice.AutoUniqueValuesFilter = cbAutoFilter.Checked;
            slice.TopNs.AsFilter = cbTopNAsFilter.Checked;
        }
    }
}
